/*
 * Shows one seatless player's name, coin and icon, and reports that player's id when the entry is
 * clicked.
 */
using System;
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.niuniu.common.ui
{
    public class BaccaratUserInfoNoSeat : MonoBehaviour
    {
        [SerializeField]
        private UILabel label_name;
        [SerializeField]
        private UISprite sprite_icon;
        [SerializeField]
        private UILabel label_coin;
        [SerializeField]
        private GameObject go_show;

        private int userid;
        private int index;
        private Action<int> on_click;
        internal void Init()
        {
            UITool.RegistClickFun(go_show, OnClickTable);
            // Enabling the collider and the drag-scroll component lets the entry both take clicks
            // and scroll its list.
            this.GetComponent<BoxCollider2D>().enabled = true;
            this.GetComponent<UIDragScrollView>().enabled = true;
        }

        private void OnClickTable(GameObject go)
        {
            on_click(userid);
        }

        internal void SetUserData(string name, int coin, string icon, int userid, Action<int> show)
        {
            label_name.text = name;
            label_coin.text = StringTool.GetCoinText(coin, false);
            sprite_icon.spriteName = icon;
            this.userid = userid;
            // SetUserData must precede any click, because OnClickTable calls this callback without
            // a check.
            on_click = show;
        }
    }
}
