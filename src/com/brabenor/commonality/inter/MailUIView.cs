/*
 * Single-mail page. SetMail fills the icon, title, sender, date and body. When the mail has an
 * attachment string, it shows up to three reward slots through the nested MailAward and switches
 * the scroll clip region to the gift size; otherwise it hides the rewards and uses the message
 * size. The get button raises Read; the close and back buttons and the gamepad back key raise
 * Back; all of these are ignored while the intro animation plays. Focus is steered through NGUI's
 * hoveredObject: after Read, or when the get button is hidden, it moves to the close button, and
 * Back restores the row the player clicked, which Mail stores in lastFocusGameObject.
 */
using com.brabenor.commonality.protocol;
using com.brabenor.tool;
using com.brabenor.ui;
using System;
using System.Linq;
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    //邮件界面
    class MailUIView : UIViewM
    {

        //当前物体的选中状态
        public static GameObject lastFocusGameObject;

        [SerializeField]
        private UISprite sprite_type;
        [SerializeField]
        private string spname_message;
        [SerializeField]
        private string spname_gift;
        [SerializeField]
        private UILabel label_title;
        [SerializeField]
        private UILabel label_sender;
        [SerializeField]
        private UILabel label_send_at;
        [SerializeField]
        private UILabel label_content;
        [SerializeField]
        private GameObject btn_back;
        [SerializeField]
        private GameObject btn_get;
        [SerializeField]
        private GameObject btn_close;
        [SerializeField]
        private UITable table;
        [SerializeField]
        private UIScrollView scroll;
        [SerializeField]
        private UIPanel scroll_panel;
        [SerializeField]
        private MailAward award;
        [SerializeField]
        private UIPlayAnimationController anim_ctl;

        /// <summary>
        /// Clip regions in NGUI's Vector4 form (center x, center y, width, height); SetMail picks
        /// one depending on whether the mail has attachments.
        /// </summary>
        [SerializeField]
        private UnityEngine.Vector4 size_gift;
        [SerializeField]
        private UnityEngine.Vector4 size_message;

        private IUIUtil imp;//通用界面控制权限

        void Start()
        {
            UITool.RegistClickFun(btn_get, OnRead);
            // The close button is bound to OnBack, so closing from here returns to the mailbox
            // instead of raising Close.
            UITool.RegistClickFun(btn_close, OnBack);


            // btn_back is optional and is wired only when assigned.
            if (btn_back != null)
            {
                UITool.RegistClickFun(btn_back, OnBack);
            }
        }

        private void OnBack(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                CallEvent<Event>(Event.Back);
                if (lastFocusGameObject != null)
                {

                    UICamera.hoveredObject = lastFocusGameObject;
                    lastFocusGameObject = null;
                }
            }
        }

        private void OnClose(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                CallEvent<Event>(Event.Close);
            }
        }

        private void OnRead(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                //自动选中领取按钮返回按钮
                CallEvent<Event>(Event.Read);
                // Hover moves to the close button at once, so gamepad focus sits on a button that
                // stays visible.
                UICamera.hoveredObject = btn_close;
            }
        }

        void Update()
        {
            if (GamePadUtils.IsBackKeyDown())
            {
                Debug.Log(GetType().Name + ": IsBackKeyDown()");
                OnBack(gameObject);

            }
        }

        internal void SetMail(com.brabenor.commonality.protocol.PayloadMailbox.Mail mail)
        {
            this.sprite_type.spriteName = mail.type == 0 ? spname_message : spname_gift;
            // Resizes the sprite to the native size of the newly chosen sprite.
            this.sprite_type.MakePixelPerfect();

            this.label_title.text = mail.title;
            this.label_sender.text = mail.sender;
            this.label_content.text = mail.content;
            this.label_send_at.text = mail.send_at;

            TestTool.Log("Commonality", "Read Mail:" + mail.type + "  " + mail.state);
            // A null or empty att means a plain message; any other value is parsed by
            // ShowAwardData as comma-separated key#count entries.
            if (!string.IsNullOrEmpty(mail.att))
            {
                scroll_panel.baseClipRegion = size_gift;
                award.ShowAwardData(mail.att);
            }
            else
            {
                award.Hide();
                scroll_panel.baseClipRegion = size_message;
            }

            // Layout and scroll are reset after the content and clip region change, so they match
            // the new mail rather than the previous one.
            table.Reposition();
            scroll.ResetPosition();
        }

        internal void BindCommonality(IUIUtil imp)
        {
            this.imp = imp;
        }

        public enum Event
        {
            Close,
            Back,
            Read,
        }

        internal void PlayAnim()
        {
            Show();
            anim_ctl.Play(true, false);
        }

        internal void SetButtonGet(bool p)
        {
            btn_get.SetActive(p);
            // Hiding the get button moves hover to the close button, so focus is not left on a
            // hidden object.
            if (!p)
            {
                UICamera.hoveredObject = btn_close;
            }
        }

        /// <summary>
        /// Serializable so Unity fills its fields inline from the MailUIView inspector. The three
        /// arrays are parallel, one entry per reward slot, and ShowAwardData indexes each of them
        /// up to 2.
        /// </summary>
        [Serializable]
        public class MailAward
        {
            [SerializeField]
            private GameObject go;
            [SerializeField]
            private UISprite[] sprite_icon;
            [SerializeField]
            private UILabel[] label_num;
            [SerializeField]
            private UISprite[] sprite_chip;
            [SerializeField]
            private GameObject go_more;

            public void Show()
            {
                if (go)
                {
                    go.SetActive(true);
                }
                SetGirdPosition();

            }
            public void Hide()
            {
                if (go)
                {
                    go.SetActive(false);
                }
            }

            /// <summary>
            /// Lays the slots out left to right: each slot's parent goes at a running x that grows
            /// by the previous slot's measured width plus 15. For example, with widths 80, 80 and
            /// 80, slot 1 sits at x=95, slot 2 at 190 and the 'more' marker at 285; slot 0 keeps
            /// its own position.
            /// </summary>
            private void SetGirdPosition()
            {
                float x = 0;
                float fspace = 15;
                for (int i = 1; i < sprite_icon.Length; i++)
                {
                    var sprite_bounds = NGUIMath.CalculateRelativeWidgetBounds(sprite_icon[i - 1].transform.parent);
                    x += sprite_bounds.size.x + fspace;
                    SetGirdPositionX(sprite_icon[i].transform.parent, x);
                }

                var bounds = NGUIMath.CalculateRelativeWidgetBounds(sprite_icon[sprite_icon.Length - 1].transform.parent);
                x += bounds.size.x + fspace;
                SetGirdPositionX(go_more.transform, x);
            }

            private void SetGirdPositionX(Transform tran, float x)
            {
                if (tran)
                {
                    var position = tran.localPosition;
                    position.x = x;
                    tran.localPosition = position;
                }
            }

            internal void ShowAwardData(string p)
            {
                Show();

                // Entries are comma-separated key#count pairs. For example, 'rmb#100,S12#3' gives
                // a diamond icon with x100 and a chip-marked knapsack_icon_12 with x3. An entry
                // with no '#' or a non-numeric count throws.
                var gifts = p.Split(',');
                // At most three entries are shown; the next loop hides the unused slots, and the
                // 'more' marker appears when there are more than three.
                var ngifts = Mathf.Min(gifts.Length,3);
                Debug.Log("Award Data：" + p + "   " + gifts.Length);
                for (int i = 0; i < ngifts; i++)
                {
                    sprite_icon[i].transform.parent.gameObject.SetActive(true);

                    var arrts = gifts[i].Split('#');
                    var key = arrts[0];
                    var count = int.Parse(arrts[1]);
                    bool isfrag;
                    var atlas_key = GetAtlasKey(key, out isfrag);
                    AtlasDictionary.SetSprite(sprite_icon[i], atlas_key);
                    // Icons are forced to 50x50 whatever the atlas sprite's size.
                    sprite_icon[i].width = sprite_icon[i].height = 50;
                    sprite_chip[i].gameObject.SetActive(isfrag);
                    label_num[i].text = " x" + count.ToString();
                }
                for (int i = ngifts; i < 3; i++)
                {
                    sprite_icon[i].transform.parent.gameObject.SetActive(false);
                }
                ShowMoreItem(gifts.Length > 3);
                // Runs again after the slots are toggled and filled, so the measured widths
                // reflect the new icons and labels.
                SetGirdPosition();                                                                        
            }

            private void ShowMoreItem(bool p)
            {
                go_more.SetActive(p);
            }

            /// <summary>
            /// Maps a reward key to an atlas sprite name. rmb, money and coupon map to fixed icons.
            /// 'S' plus an id is a fragment (isfrag true) and 'I' plus an id an item, both becoming
            /// knapsack_icon_ plus the id. Any other key yields an empty name.
            /// </summary>
            private string GetAtlasKey(string key, out bool isfrag)
            {
                isfrag = false;
                if (key == "rmb")
                {
                    return "icon_diamond";
                }
                else if (key == "money")
                {
                    return "icon_coin";
                }
                else if (key == "coupon")
                {
                    return "icon_coupon";
                }
                else if (key.StartsWith("S"))
                {
                    isfrag = true;
                    return "knapsack_icon_" + key.Substring(1);
                }
                else if (key.StartsWith("I"))
                {
                    return "knapsack_icon_" + key.Substring(1);
                }
                else
                {
                    return string.Empty;
                }
            }
        }
    }
}
