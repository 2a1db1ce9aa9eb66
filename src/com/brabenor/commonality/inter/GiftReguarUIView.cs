/*
 * Timed gift dialog: shows up to items.Length reward rows, a timer and, once a reward is
 * claimable, buttons to claim it or buy the guizu status. SetData stores the payload, fills the
 * rows and picks a waiting state, with every action button hidden, or a ready state. While
 * waiting, Update keeps calling TimerUpdate, which switches to the ready buttons when the time is
 * zero or less and the list has not ended. Hover focus moves between buttons as they appear, and
 * lastFocusGameObject carries the opener's focus back on close or on to the guizu dialog.
 */
using System;
using UnityEngine;
using com.brabenor.commonality.protocol;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
    [System.Serializable]
    public class GiftReguarUIView : BaseDialogUIView
    {
        /// <summary>
        /// Latest payload from SetData; Update does nothing until it is set.
        /// </summary>
        PayloadGiftReguarInfo reguar_info_temp;
        [SerializeField]
        GiftReguarItem[] items;
        [SerializeField]
        GameObject btn_close;
        [SerializeField]
        GameObject btn_get_guizu;
        [SerializeField]
        GameObject btn_open_guizu;
        [SerializeField]
        UISprite btn_get_sprite;
        [SerializeField]
        GameObject qr_code;
        [SerializeField]
        GameObject btn_get;
        [SerializeField]
        UIPlayAnimationController anim_ctl;
        private IUIUtil imp;
        public static GameObject lastFocusGameObject;
        /// <summary>
        /// False while waiting, which is what lets Update keep polling TimerUpdate.
        /// </summary>
        bool is_ready = false;

        bool isGuizu = true;

        bool isShield = true;

        [SerializeField]
        UILabel timer_text;

        [SerializeField]
        UILabel explain_text1;

        [SerializeField]
        UILabel explain_text2;

        public enum Event
        {
            Close = 0,
            Get = 1,
            GetRich = 2,
            PayRich = 3,
        }
        public GiftReguarUIView()
        {

        }

        void Awake()
        {
            // The QR code starts hidden and is only shown once the ready state is reached with
            // shielding off.
            qr_code.SetActive(false);
        }

        public void PlayAnim()
        {
            anim_ctl.Play(true, false);
        }

        private void SetGetButton(bool isGuizu)
        {
            // Guizu players get only the guizu claim button. Others get the normal claim button
            // plus the button that opens the guizu purchase dialog. In each case focus goes to the
            // claim button.
            if (isGuizu)
            {
                btn_get.SetActive(false);
                btn_get_guizu.SetActive(true);
                btn_open_guizu.SetActive(false);

                UICamera.hoveredObject = btn_get_guizu;
            }
            else
            {
                btn_get.SetActive(true);
                btn_get_guizu.SetActive(false);
                btn_open_guizu.SetActive(true);

                UICamera.hoveredObject = btn_get;
            }
        }

        void Start()
        {
            UITool.RegistClickFun(btn_close, OnClose);
            UITool.RegistClickFun(btn_get_guizu, OnGetGuizu);
            UITool.RegistClickFun(btn_open_guizu, OnPayGuizu);
            UITool.RegistClickFun(btn_get, OnGet);
        }

        void OnPayGuizu(GameObject go)
        {
            // Unlike close, the claim and purchase buttons raise their events even while the
            // animation plays.
            CallEvent(Event.PayRich);

            if(lastFocusGameObject != null)
            {
                // Hands the opener's focus on to GuizuBuyUIView, since the controller hides this
                // dialog for PayRich.
                GuizuBuyUIView.lastFocusGameObject = lastFocusGameObject;
            }
        }

        void OnClose(GameObject go)
        {
            if (anim_ctl.Playing() == false)
            {
                CallEvent(Event.Close);

                if (lastFocusGameObject != null)
                {
                    // Unlike GetTVAccontView, the saved focus is not cleared here, so it stays set
                    // for the next opening.
                    UICamera.hoveredObject = lastFocusGameObject;
                }
            }
        }


        public void closeBox()
        {
            this.OnClose(btn_close);
        }

        void OnGetGuizu(GameObject go)
        {
            CallEvent(Event.GetRich);
            UICamera.hoveredObject = btn_close;
        }

        void OnGet(GameObject go)
        {
            CallEvent(Event.Get);
            // Focus moves to close after the claim is sent.
            UICamera.hoveredObject = btn_close;
        }

        /// <summary>
        /// Counts down only while not ready; TimerUpdate sets is_ready once the time reaches zero
        /// on a list that has not ended, which stops the polling.
        /// </summary>
        void Update()
        {
            if (reguar_info_temp != null)
            {
                if (is_ready == false)
                {
                    TimerUpdate(reguar_info_temp.next_at);
                }
            }
        }

        internal void SetData(PayloadGiftReguarInfo payload, bool isGuizu, bool isShield)
        {
            reguar_info_temp = payload;
            this.isGuizu = isGuizu;
            this.isShield = isShield;
            for (int idx = 0, len = items.Length; idx < len; idx++)
            {
                if (items[idx] != null)
                {
                    // Rows beyond the payload's list are hidden; rows whose index is below
                    // payload.level are marked collected. With level 2 and three entries, rows 0
                    // and 1 show the marker and row 2 does not.
                    if (idx < payload.list.Count)
                    {
                        items[idx].gameObject.SetActive(true);
                        items[idx].SetData(idx < payload.level, payload.list[idx].time, payload.list[idx].money);
                    }
                    else
                    {
                        items[idx].gameObject.SetActive(false);
                    }
                }
            }
            // Either the list has ended or time remains (next_at is positive), so nothing can be
            // claimed yet.
            if (payload.end == true || payload.next_at > 0)
            {
                this.HideAllButton();
                is_ready = false;
            }
            else
            {
                // Claimable now: next_at is zero or negative and the list has not ended.
                is_ready = true;
                this.SetGetButton(isGuizu);
                this.SetIsShowQRCode(this.isShield);

            }
            // This runs even when end is true; TimerUpdate then only updates the time text.
            TimerUpdate(reguar_info_temp.next_at);
            SetExplainLabel();
        }

        private void SetIsShowQRCode(bool isShield)
        {
            Debug.Log("102511SetIsShowQRCode:" + isShield);
            // Either branch shows the QR code exactly when isShield is false.
            if (isShield)
            {
                qr_code.SetActive(!isShield);
            }
            else
            {
                qr_code.SetActive(!isShield);
            }

        }

        void HideAllButton()
        {
            btn_open_guizu.SetActive(false);
            btn_get.SetActive(false);
            btn_get_guizu.SetActive(false);
            UICamera.hoveredObject = btn_close;
        }

        internal void BindCommonality(IUIUtil imp)
        {
            this.imp = imp;
        }

        public void TimerUpdate(float clock)
        {
            // Rounded up, so any fraction left still counts as a full second: 0.2 shows 00:01, and
            // 125.3 gives 126 seconds, shown as 02:06.
            int seconds = Mathf.CeilToInt(clock);

            if (seconds <= 0)
            {
                if (timer_text)
                {
                    timer_text.text = "00:00";
                }
                // With no payload, or a list not yet ended, the ready buttons appear and polling
                // stops. An ended list keeps is_ready false, so Update keeps calling this each
                // frame.
                if (reguar_info_temp == null || reguar_info_temp.end == false)
                {
                    SetGetButton(this.isGuizu);
                    is_ready = true;
                }
            }
            else
            {
                // Minutes are not capped at 59: 6000 seconds shows as 100:00.
                int mm = seconds / 60;
                int ss = seconds % 60;

                string mmStr = mm.ToString();
                string ssStr = ss.ToString();
                if (mm < 10)
                {
                    mmStr = "0" + mmStr;
                }
                if (ss < 10)
                {
                    ssStr = "0" + ssStr;
                }

                if (timer_text)
                {
                    timer_text.text = mmStr + ":" + ssStr;
                }
            }
        }

        private void SetExplainLabel()
        {
            // Reads through imp, so BindCommonality must have been called before SetData.
            explain_text1.text = this.imp.GetText("GiftReguarExplain1");
            explain_text2.text = this.imp.GetText("GiftReguarExplain2");
        }
    }
}
