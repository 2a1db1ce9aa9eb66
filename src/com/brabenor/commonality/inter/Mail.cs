/*
 * One row in the mailbox list. SetMail fills the labels, the type icon and the buttons from a
 * protocol mail and stores the callback. Any click on the row or its read/get buttons calls that
 * callback with the mail. A click also records the mail's index in the static current_index and
 * the clicked object in MailUIView.lastFocusGameObject. MailboxUIView uses these to refocus the
 * same row, and MailUIView uses them to restore hover when leaving the mail page.
 */
using System;
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    public class Mail : MonoBehaviour
    {
        [SerializeField]
        private UILabel label_title;
        [SerializeField]
        private UILabel label_send_at;
        [SerializeField]
        private UILabel label_sender;
        [SerializeField]
        private UISprite sprite_type;
        [SerializeField]
        private string spname_message;
        [SerializeField]
        private string spname_gift;
        [SerializeField]
        private GameObject go_no_read;
        [SerializeField]
        private GameObject btn_read;
        [SerializeField]
        private GameObject btn_get;
        private com.brabenor.commonality.protocol.PayloadMailbox.Mail mail;
        private Action<com.brabenor.commonality.protocol.PayloadMailbox.Mail> on_read;

        /// <summary>
        /// Shared by all rows; MailboxUIView resets it to 0 when the mailbox closes.
        /// </summary>
        public static int current_index = 0;

        // Use this for initialization
        void Start()
        {
            com.brabenor.ui.UITool.RegistClickFun(btn_read, new UIEventListener.VoidDelegate(OnReadClick));
            com.brabenor.ui.UITool.RegistClickFun(btn_get, new UIEventListener.VoidDelegate(OnReadClick));
            // The row itself is clickable too, so a row whose buttons are hidden (state not 0) can
            // still be opened.
            com.brabenor.ui.UITool.RegistClickFun(gameObject, new UIEventListener.VoidDelegate(OnReadClick));
        }

        private void OnReadClick(GameObject go)
        {
            // on_read and mail come from SetMail, which must have run before the first click.
            on_read.Invoke(mail);
            current_index = this.mail.index;

            MailUIView.lastFocusGameObject = go;

        }

        // Update is called once per frame
        void Update()
        {

        }

        internal void SetMail(com.brabenor.commonality.protocol.PayloadMailbox.Mail mail, Action<com.brabenor.commonality.protocol.PayloadMailbox.Mail> on_read)
        {
            this.mail = mail;
            this.on_read = on_read;
            label_title.text = mail.title;
            label_send_at.text = mail.send_at;
            label_sender.text = mail.sender;
            // A state of 0 shows the marker; the read and get buttons appear only when state is 0.
            go_no_read.SetActive(mail.state == 0);

            // Type 0 is a message with a read button; any other type is treated as a gift with a
            // get button. For example, type 1 with state 0 shows the gift icon and the get button,
            // while state 1 hides both buttons.
            if (mail.type == 0)
            {
                sprite_type.spriteName = spname_message;
                btn_read.gameObject.SetActive(mail.state == 0);
                btn_get.gameObject.SetActive(false);
            }
            else
            {
                sprite_type.spriteName = spname_gift;
                sprite_type.spriteName = spname_gift;
                btn_read.gameObject.SetActive(false);
                btn_get.gameObject.SetActive(mail.state == 0);
            }


        }

        /// <summary>
        /// Returns the mail last passed to SetMail, or null before that.
        /// </summary>
        internal protocol.PayloadMailbox.Mail GetMail()
        {
            return this.mail;
        }
    }

}
