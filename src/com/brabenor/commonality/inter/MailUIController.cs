/*
 * Runs the single-mail page opened from the mailbox. SetMail stores the mail, asks the server to
 * mark an unread plain message as read at once, fills the view and sets the get button.
 * SetMailReadOVer is the completion path: it flips state to 1 and hides the get button. Back hides
 * this page and returns to the mailbox controller given in the constructor; Read sends a read
 * request for the stored mail.
 */
using com.brabenor.tool;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    class MailUIController : UIControllerM<MailUIView,UICommonality>
    {
        public MailboxUIController controller_mailbox;
        private com.brabenor.commonality.protocol.PayloadMailbox.Mail mail;

        public MailUIController(MailUIView view, UICommonality manager, MailboxUIController controller_mailbox)
            : base(view, manager)
        {
            view.SetEventDelegate<MailUIView.Event>(OnMailEvent);
            this.controller_mailbox = controller_mailbox;
        }

        private void OnMailEvent(MailUIView.Event evt, params object[] objs)
        {
            switch (evt)
            {
                case MailUIView.Event.Close:
                    Hide();
                    GetManager().GetUIUtil().Close(CommonalityAction.None);
                    break;
                case MailUIView.Event.Back:
                    this.Hide();
                    // The mailbox is shown again before the UI state is reported as open.
                    controller_mailbox.OnBack();
                    GetManager().GetUIUtil().OnUIViewState(true, CommonalityAction.None);
                    GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                    break;
                case MailUIView.Event.Read:
                    GetManager().GetRequest().RequestReadMail(this.mail);
                    break;
            }
        }
        // Update is called once per frame
        void Update()
        {

        }

        internal void SetMail(com.brabenor.commonality.protocol.PayloadMailbox.Mail mail)
        {
            this.mail = mail;
            TestTool.Log("Commonality", "Read Mail:" + mail.type + "  " + mail.state);
            // Only unread messages (type 0) are marked on open; gifts are requested only through
            // the Read event from the get button.
            if (mail.state == 0 && mail.type == 0)
            {
                TestTool.Log("Commonality", "Read Mail:" + mail.ToString());

                GetManager().GetRequest().RequestReadMail(mail);
            }
            GetView().SetMail(mail);
            UpdateMailState(mail.state == 1);
        }

        internal void SetMailReadOVer()
        {
            // Updates the local copy so later UpdateMailState calls and GetMail see the mail as
            // read.
            this.mail.state = 1;
            UpdateMailState(true);
        }

        public protocol.PayloadMailbox.Mail GetMail() { return this.mail; }

        private void UpdateMailState(bool read)
        {
            // Messages never show the get button; a gift shows it only while unread, so type 1
            // with state 0 shows it and state 1 hides it. Other types leave the button as it is.
            if (mail.type == 0)
            {
                GetView().SetButtonGet(false);
            }
            else if (mail.type == 1)
            {
                GetView().SetButtonGet(!read);
            }
        }

        internal void PlayAnim()
        {
            Show();
            GetView().PlayAnim();
            GetManager().GetUIUtil().OnUIViewState(true, CommonalityAction.None);
        }
    }
}
