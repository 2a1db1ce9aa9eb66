/*
 * Drives one seat widget: it shows either the occupied or the empty layout, reports sit and
 * leave-seat clicks with the seat index, and flashes a timed error label. Regist must be called
 * before any click, since the handlers invoke the stored callbacks directly. SitError arms the
 * clock that Update counts down.
 */
using System;
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.niuniu.common.ui
{
    public class BaccaratUserInfo : MonoBehaviour
    {
        [SerializeField]
        private GameObject go_exsit;
        [SerializeField]
        private GameObject go_no_exsit;
        [SerializeField]
        private GameObject go_offseat;

        [SerializeField]
        private UISprite sprite_icon;
        [SerializeField]
        private UILabel label_coin;
        [SerializeField]
        private GameObject vip_icon;

        [SerializeField]
        private GameObject btn_sit_NoExit;
        [SerializeField]
        private GameObject btn_sit_Exit;

        [SerializeField]
        private UILabel label_error;
        [SerializeField]
        private UISprite sprite_error;

        [SerializeField]
        private GameObject btn_off_sit;

        private const float Duration_Error = 2;
        private int index;
        private Action<int> on_sit;
        private Action<int> on_offseat;
        /// <summary>
        /// Countdown in seconds for the error label; Update decrements it only while the label is
        /// visible.
        /// </summary>
        private float clock = -1;
        private void Start()
        {
            label_error.gameObject.SetActive(false);
        }

        void Update()
        {
            if (label_error.gameObject.activeSelf)
            {
                clock -= Time.deltaTime;
                // With Duration_Error at 2, the label hides about two seconds after SitError.
                if (clock <= 0)
                {
                    label_error.gameObject.SetActive(false);
                }
            }
        }
        public void Regist(int index, Action<int> on_sit, Action<int> on_offseat)
        {
            this.index = index;
            this.on_sit = on_sit;
            this.on_offseat = on_offseat;
            // Both sit buttons share one handler, so either layout reports the same seat index.
            UITool.RegistClickFun(btn_sit_NoExit, OnSitClick);
            UITool.RegistClickFun(btn_sit_Exit, OnSitClick);
            UITool.RegistClickFun(btn_off_sit, OnOffseatClick);
        }

        private void OnSitClick(GameObject go)
        {
            on_sit(index);
        }

        private void OnOffseatClick(GameObject go)
        {
            on_offseat(index);
        }

        internal void UserSit(BullPlayer player)
        {
            go_exsit.SetActive(true);
            go_no_exsit.SetActive(false);
            label_coin.text = StringTool.GetCoinText(player.GetCoin(), false);
            sprite_icon.spriteName = player.GetIcon();
            vip_icon.SetActive(player.IsVIP);
        }

        internal void ClearSeat()
        {
            go_exsit.SetActive(false);
            go_no_exsit.SetActive(true);
            // Clearing the seat also hides the leave-seat control, so an empty seat offers no way
            // to leave.
            ShowOffSeatBtn(false);
        }

        internal void SitError(string p1)
        {
            label_error.gameObject.SetActive(true);
            label_error.text = p1;
            // The background sprite is kept 50 units wider than the label, e.g. a 120-wide label
            // gets a 170-wide background.
            sprite_error.width = label_error.width + 50;
            // Restarting the clock means a repeated error extends the display to a full two
            // seconds again.
            clock = Duration_Error;
        }

        internal void HideSitError()
        {
            label_error.gameObject.SetActive(false);
        }

        internal void UpdateUserData(int coin, int level)
        {
            label_coin.text = StringTool.GetCoinText(coin, false);
        }

        internal void ShowOffSeatBtn(bool isShow)
        {
            go_offseat.SetActive(isShow);
        }
    }
}
