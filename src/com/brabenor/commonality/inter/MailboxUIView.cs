/*
 * Mailbox list view. Rows are Mail prefabs drawn from an ObjectPool; they are parked under the
 * hidden root_unused when recycled and added to grid_mail when used. SetMail rebuilds the grid
 * from a page payload: it numbers each mail's index by its row, wires row clicks to raise Read,
 * attaches key navigation and focuses the first row. Update treats the gamepad back key as Close
 * and hand-wires arrow-key links between the first row and the prev/next buttons.
 * Mail.current_index, set when a row is clicked, decides which row gets hover when the list is
 * shown again.
 */
using com.brabenor.tool;
using com.brabenor.ui;
using UnityEngine;
using com.brabenor.commonality.protocol;

namespace com.brabenor.commonality.inter
{
    public class MailboxUIView : UIViewM
    {
        [SerializeField]
        private Mail prefab_mail;
        [SerializeField]
        private UIGrid grid_mail;
        [SerializeField]
        private KeyNavScrollGridView scroll;
        [SerializeField]
        private UILabel label_page;
        [SerializeField]
        private GameObject btn_next;
        [SerializeField]
        private GameObject btn_prev;
        [SerializeField]
        private GameObject btn_close;
        [SerializeField]
        private Transform root_unused;
        [SerializeField]
        private UIPlayAnimationController anim_ctl;

        private Mail[] mails;
        private ObjectPool<Mail> pool_mail;
        private IUIUtil imp;//通用界面控制权限
        private int mails_per_page = 10;

        public void Init()
        {
            // Must run before SetMail or ShowMailbox use the pool; the controller's constructor
            // calls it. The pool gets 10 and 20 along with these create, activate, deactivate and
            // destroy callbacks.
            this.pool_mail = new ObjectPool<Mail>(
                10, 20, CreateMail, ActiveMail, DeactveMail,
                DestroyMail);
        }

        private void DestroyMail(Mail t)
        {
            Object.Destroy(t.gameObject);
        }

        void Start()
        {
            // root_unused is kept inactive, so pooled rows parked under it are hidden.
            root_unused.gameObject.SetActive(false);

            UITool.RegistClickFun(btn_prev, OnPagePrev);
            UITool.RegistClickFun(btn_next, OnPageNext);
            UITool.RegistClickFun(btn_close, OnClose);
        }



        private void OnClose(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                CallEvent<Event>(Event.Close);
                // Resetting current_index makes the next opening focus the first row.
                Mail.current_index = 0;
            }
        }

        /// <summary>
        /// Unlike close and read, paging clicks are not blocked during the animation.
        /// </summary>
        private void OnPageNext(GameObject go)
        {
            CallEvent<Event>(Event.NextPage);
        }

        private void OnPagePrev(GameObject go)
        {
            CallEvent<Event>(Event.PrevPage);
        }


        private void DeactveMail(Mail t)
        {
            // Recycling only reparents the row; SetMail overwrites its contents when the row is
            // reused.
            t.transform.parent = root_unused;
        }

        private void ActiveMail(Mail t)
        {

        }

        private Mail CreateMail()
        {
            // New rows start parked under root_unused at the world origin with unit scale.
            var t = Object.Instantiate(prefab_mail);
            t.transform.parent = root_unused;
            t.transform.position = Vector3.zero;
            t.transform.localScale = Vector3.one;
            return t;
        }

        private void OnRead(com.brabenor.commonality.protocol.PayloadMailbox.Mail m)
        {
            if (!anim_ctl.Playing())
            {
                CallEvent<Event>(Event.Read, m);
            }
        }

        void Update()
        {
            if (GamePadUtils.IsBackKeyDown())
            {
                if (!anim_ctl.Playing())
                {
                    CallEvent<Event>(Event.Close);
                    Mail.current_index = 0;
                }
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                // Up from the first row jumps to the page buttons. When both buttons are shown,
                // prev gets hover; otherwise whichever one is shown does. Their
                // FocusableKeyNavigation links are rewritten so that left and right move between
                // the buttons, up stays put and down returns to the first row.
                if (grid_mail.GetChildList().Count > 0 && UICamera.hoveredObject == grid_mail.GetChild(0).gameObject)
                {
                    if (btn_next.gameObject.activeSelf)
                    {
                        FocusableKeyNavigation fkn_next = btn_next.GetComponent<FocusableKeyNavigation>();
                        fkn_next.onRight = btn_next.gameObject;
                        fkn_next.onUp = btn_next.gameObject;
                        fkn_next.onLeft = btn_next.gameObject;
                        fkn_next.onDown = grid_mail.GetChild(0).gameObject;

                        UICamera.hoveredObject = btn_next.gameObject;

                        if (btn_prev.activeSelf)
                        {
                            fkn_next.onLeft = btn_prev;

                            UICamera.hoveredObject = btn_prev.gameObject;

                            FocusableKeyNavigation fkn_prev = btn_prev.GetComponent<FocusableKeyNavigation>();
                            fkn_prev.onLeft = btn_prev;
                            fkn_prev.onRight = btn_next;
                            fkn_prev.onDown = grid_mail.GetChild(0).gameObject;
                            fkn_prev.onUp = btn_prev;
                        }
                    }
                    else if (btn_prev.gameObject.activeSelf)
                    {
                        FocusableKeyNavigation fkn_prev = btn_prev.GetComponent<FocusableKeyNavigation>();

                        fkn_prev.onRight = btn_prev.gameObject;
                        fkn_prev.onUp = btn_prev.gameObject;
                        fkn_prev.onDown = grid_mail.GetChild(0).gameObject;
                        fkn_prev.onLeft = btn_prev;
                        UICamera.hoveredObject = btn_prev.gameObject;
                    }
                }
                else
                {
                    // These checks sit inside the Up-arrow branch, so they apply only on a frame
                    // where Up is pressed and the first row is not hovered.
                    if (Input.GetKeyDown(KeyCode.LeftArrow))
                    {

                        GameObject tg_btn_next = btn_next.gameObject;

                        UICamera.hoveredObject = tg_btn_next;
                        if (tg_btn_next)
                        {
                            FocusableKeyNavigation fkn_next = btn_next.GetComponent<FocusableKeyNavigation>();
                            fkn_next.onRight = btn_next.gameObject;
                            fkn_next.onUp = btn_next.gameObject;
                            if (btn_prev.activeSelf)
                            {
                                fkn_next.onLeft = btn_prev;
                            }
                        }

                    }
                    else if (Input.GetKeyDown(KeyCode.RightArrow))
                    {
                        GameObject tg_btn_prev = btn_prev.gameObject;

                        UICamera.hoveredObject = tg_btn_prev;
                        if (tg_btn_prev)
                        {
                            FocusableKeyNavigation fkn_prev = btn_next.GetComponent<FocusableKeyNavigation>();
                            fkn_prev.onLeft = btn_next.gameObject;
                            fkn_prev.onUp = btn_prev.gameObject;
                            if (btn_prev.activeSelf)
                            {
                                fkn_prev.onRight = btn_next;
                            }
                        }
                    }
                    else if (Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        // Down from either page button returns hover to the first row, if there is
                        // one.
                        if (UICamera.hoveredObject == btn_next.gameObject || UICamera.hoveredObject == btn_prev.gameObject)
                        {
                            if (grid_mail.GetChildList().Count > 0)
                            {
                                UICamera.hoveredObject = grid_mail.GetChild(0).gameObject;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Hides the base Show with new, so it runs only when called through a MailboxUIView
        /// reference; it puts hover back on the row at Mail.current_index.
        /// </summary>
        new public void Show()
        {

            base.Show();
            if (grid_mail != null && grid_mail.GetChildList().Count > 0)
            {
                UICamera.hoveredObject = grid_mail.GetChild(Mail.current_index).gameObject;
            }
        }

        internal void SetMail(com.brabenor.commonality.protocol.PayloadMailbox mailbox)
        {
            PayloadMailbox.Mail[] mails = mailbox.mails.ToArray();
            // While the list is hidden (a mail page is open), only the row at current_index is
            // refreshed in place, and only if both arrays are long enough. Returning through
            // OnBack therefore keeps the other rows and their order; for example, after reading
            // mail 3 only row 3 gets its new state.
            if (!gameObject.activeSelf)
            {
                if (this.mails.Length > Mail.current_index && mails.Length > Mail.current_index)
                {
                    this.mails[Mail.current_index].SetMail(mails[Mail.current_index], OnRead);
                }

                return;
            }
            // A visible list is rebuilt: every pooled row is recycled and the grid children are
            // detached before one row is spawned per mail.
            pool_mail.RecycleAll();
            int nmail = mails.Length;
            if (grid_mail.GetChildList().Count > 0)
            {
                var count = grid_mail.GetChildList().Count;
                for (int i = 0; i < nmail; i++)
                {

                    // Removes whatever is currently the first child on each pass, so the grid
                    // shrinks from the front.
                    grid_mail.RemoveChild(grid_mail.GetChild(0).transform);
                }
            }
            this.mails = new Mail[nmail];
            for (int i = 0; i < nmail; i++)
            {
                var mail = pool_mail.Spawn();
                // The index is the row's position on this page, and Mail copies it into
                // current_index when the row is clicked.
                mails[i].index = i;
                mail.SetMail(mails[i], OnRead);
                // The second argument is true only for the last row.
                grid_mail.AddChild(mail.transform, (i == nmail - 1));
                this.mails[i] = mail;
            }
            grid_mail.Reposition();
            scroll.ResetPosition();

            // Key navigation is attached after Reposition, so it follows the final row order; onUp
            // and onRight are cleared first.
            var nav_info = new NavTargetInfo(null);
            nav_info.onUp = null;
            nav_info.onRight = null;
            scroll.AttachGridItemsKeyNavigation(grid_mail, 1, nav_info);

            if (grid_mail.GetChildList().Count > 0)
            {
                UICamera.hoveredObject = grid_mail.GetChild(0).gameObject;
            }
        }

        /// <summary>
        /// Drops all rows and the row array before opening, so the next visible SetMail rebuilds
        /// from scratch.
        /// </summary>
        internal void ShowMailbox()
        {
            pool_mail.RecycleAll();
            this.mails = null;
        }

        public void UpdatePage(bool has_prev, bool has_next, int curr_page)
        {
            // The page number is shown 1-based: internal page 0 displays '1'.
            label_page.text = (curr_page + 1).ToString();
            btn_prev.SetActive(has_prev);
            btn_next.SetActive(has_next);
        }

        internal void BindCommonality(IUIUtil imp)
        {
            this.imp = imp;
        }

        public enum Event
        {
            Close,
            NextPage,
            PrevPage,
            Read,
        }

        internal void PlayAnim()
        {
            Show();
            anim_ctl.Play(true, false);
        }

        /// <summary>
        /// Return path from a mail: Show refocuses the row at current_index, then the grid is laid
        /// out again.
        /// </summary>
        internal void OnBack()
        {
            Show();
            grid_mail.Reposition();
        }
    }

}
