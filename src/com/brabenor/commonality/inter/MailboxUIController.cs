/*
 * Controls the paged mailbox list. It keeps the current page, the total count from the server and
 * a page size of 10. Paging events change curr_page, refresh the prev/next buttons and request
 * that page's slice by offset and count. SetMailCount is the entry point once the count arrives:
 * it steps back a page if the current one is now past the end, then requests it. SetMailReadOver
 * starts that cycle again by asking for the count, and a Read event asks the server for the
 * clicked mail's content.
 */
using com.brabenor.commonality.protocol;
using com.brabenor.ui;
using UnityEngine;
using Newtonsoft.Json;

namespace com.brabenor.commonality.inter
{
    /// <summary>
    /// 邮箱ui
    /// </summary>
    /// 
    public class MailboxUIController : UIControllerM<MailboxUIView, UICommonality>
    {
        private int curr_page = 0;
        private int max_count = 0;
        private int mails_per_page = 10;

        public MailboxUIController(MailboxUIView view, UICommonality manager) : base(view, manager)
        {
            view.Init();
            view.SetEventDelegate<MailboxUIView.Event>(OnMailEvent);
        }

        private void OnMailEvent(MailboxUIView.Event evt, params object[] objs)
        {
            switch (evt)
            {
                case MailboxUIView.Event.Close:
                    Hide();
                    GetManager().GetUIUtil().Close(CommonalityAction.Mailbox);
                    GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                    break;
                case MailboxUIView.Event.NextPage:
                    this.curr_page++;
                    UpdatePage();
                    // The offset is page times page size; for example, page 2 requests offset 20
                    // with count 10, which is mails 20 to 29.
                    GetManager().GetRequest().RequestMailboxPage(curr_page * mails_per_page, mails_per_page);
                    break;
                case MailboxUIView.Event.PrevPage:
                    this.curr_page--;
                    UpdatePage();
                    GetManager().GetRequest().RequestMailboxPage(curr_page * mails_per_page, mails_per_page);
                    break;
                case MailboxUIView.Event.Read:
                    var mail = (com.brabenor.commonality.protocol.PayloadMailbox.Mail)objs[0];
                    GetManager().GetRequest().RequestMailContent(mail);
                    break;
            }
        }

        internal void SetMail(com.brabenor.commonality.protocol.PayloadMailbox mailbox)
        {
            GetView().SetMail(mailbox);
        }

        /// <summary>
        /// Resets to the first page, so the next SetMailCount requests offset 0.
        /// </summary>
        internal void ShowMailbox()
        {
            GetView().ShowMailbox();
            curr_page = 0;
        }

        private void UpdatePage()
        {
            // Page count by ceiling division: 25 mails give 24/10+1 = 3 pages, so next is enabled
            // only on pages 0 and 1. With 0 mails, -1/10 truncates to 0, which gives 1 page.
            int max_page = (max_count - 1) / mails_per_page + 1;

            GetView().UpdatePage(curr_page > 0, curr_page < max_page - 1, curr_page);
        }

        internal void SetMailCount(PayloadMailBoxCount payload)
        {
            this.max_count = payload.count;

            // After mails are removed, the current page may start past the end; for example, page
            // 2 with 20 mails has offset 20 >= 20, so it steps back to page 1. It steps back one
            // page at most and never goes below 0.
            if (curr_page * mails_per_page >= max_count)
            {
                curr_page--;
                if (curr_page < 0)
                {
                    curr_page = 0;
                }
            }
            UpdatePage();
            GetManager().GetRequest().RequestMailboxPage(curr_page * mails_per_page, mails_per_page);
        }

        internal void SetMailReadOver()
        {
            GetManager().GetRequest().RequestMailCount();
        }

        internal void PlayAnim()
        {
            Show();
            GetView().PlayAnim();

            // The UI state is reported only when a request object exists.
            if(GetManager().GetRequest() != null)
            {
                GetManager().GetUIUtil().OnUIViewState(true, CommonalityAction.Mailbox);
            }
        }

        /// <summary>
        /// Called by MailUIController when leaving a mail; shows the list again without requesting
        /// it.
        /// </summary>
        internal void OnBack()
        {
            Show();
            GetView().OnBack();
        }
    }
}
