/*
 * Shows the end-of-round panel with the local player's result and a win, tie or lose badge, a
 * centred row of top players and the banker's result. It also toggles the sweep banner and
 * restores UI focus when closed.
 */
using com.brabenor.tool;
using com.brabenor.ui;
using UnityEngine;
using System;

namespace com.brabenor.niuniu.common.ui
{
    [Serializable]
    public class UIBaccaratResultView: com.brabenor.ui.UIViewM
    {
        [SerializeField]
        private UserResult player;
        [SerializeField]
        private UserResult[] users;
        [SerializeField]
        private UserResult banker;
        [SerializeField]
        private GameObject btn_close;
        [SerializeField]
        private GameObject go_win;
        [SerializeField]
        private GameObject go_fail;
        [SerializeField]
        private GameObject go_tie;
        [SerializeField]
        private GameObject go_tongsha;

        [SerializeField]
        private int offset = 150;

        private GameObject backFocusObj;

        /// <summary>
        /// When the close button is visible, it takes hover focus at once.
        /// </summary>
        public void Init()
        {
            UITool.RegistClickFun(btn_close, OnClose);
            if (btn_close.activeSelf)
            {
                UICamera.hoveredObject = btn_close.gameObject;
            }
        }
    
      
        private void OnClose(GameObject go)
        {
            Hide();
            // Focus returns to whatever setBackObj stored. If that was never called, the hovered
            // object becomes null.
            UICamera.hoveredObject = backFocusObj;
        }
        public void setBackObj(GameObject gameObJ)
        {

            backFocusObj = gameObJ;
        }
        /// <summary>
        /// Players in most are centred around 0 using integer arithmetic. With offset 150 and 3
        /// entries, left is -150, giving -150, 0 and 150. With 2 entries, left is -75. users must
        /// hold at least most.Length slots, and the unused ones are hidden.
        /// </summary>
        internal void SetResult(DataNameCoinAvatar win, DataNameCoinAvatar win_banker,DataNameCoinAvatar[] most)
        {
            float left = 0;
            left = -offset * (most.Length - 1) / 2;
            player.SetResult(win.name, win.coin, win.icon);
            // The sign of the player's coin picks the badge: positive means win, zero means tie,
            // negative means lose.
            go_win.SetActive(win.coin > 0);
            go_tie.SetActive(win.coin == 0);
            go_fail.SetActive(win.coin < 0);

            for (int i = 0; i < most.Length; i++)
            {
                users[i].SetPostion(left + offset * i);
                users[i].SetResult(most[i].name, most[i].coin, most[i].icon);
            }

            banker.SetResult(win_banker.name, win_banker.coin, win_banker.icon);

            for (int i = most.Length; i < users.Length; i++)
            {
                users[i].Hide();
            }
        }

        public void SetLevelExp(DataLevelExp data)
        {

        }

      

        /// <summary>
        /// True hides all three badges and shows the sweep banner. False only hides the banner and
        /// does not bring the badges back.
        /// </summary>
        internal void BaccaratResultSpecial(bool isShow)
        {
            if (isShow)
            {
                go_win.SetActive(false);
                go_tie.SetActive(false);
                go_fail.SetActive(false);
                go_tongsha.SetActive(true);
            }
            else
            {
                go_tongsha.SetActive(false);
            }

        }
    }
}
