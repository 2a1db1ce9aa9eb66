/*
 * Shows one player's panel through the AccountInfoView in account: name, avatar, coin and RMB
 * amounts, plus a banker marker. It also gives the position where this player's score effects
 * appear. SetPlayerInfo fills everything at once, while SetPlayerMoney and SetPlayerRMB update a
 * single figure afterwards.
 */
using com.brabenor.FishRunning2.ui;
using com.brabenor.tool;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.FishRunning2.ui
{
    public class PlayerInfo : UIViewM
    {
        [SerializeField]
        private UISprite banker_icon = null;
        public AccountInfoView account = null;
        [SerializeField]
        private Transform score_pos = null;
        private bool banker;

        private void BankerIcon(bool banker)
        {
            if (this.banker_icon)
            {
                this.banker_icon.gameObject.SetActive(banker);
            }
        }

        internal Vector3 GetInfoPos()
        {
            return score_pos.position;
        }

        /// <summary>
        /// Unlike GetInfoPos, this returns the marker's local position moved by fixed offsets of
        /// 640 and 360, not a world position.
        /// </summary>
        internal Vector3 GetInfoLocalPos()
        {
            Vector3 pos = score_pos.localPosition;
            pos.x += 640f;
            pos.y += 360f;
            return pos;
        }

        internal void SetPlayerInfo(FaccGamePlayerInfo info)
        {
            TestTool.Log("tag_fishrunning2", info.banker + "-----SetPlayerInfo=" + info.rmb + "-----info.avatar=" + info.avatar);
            // The stored flag answers Banker() and also sets whether the banker icon is visible.
            this.banker = info.banker;
            this.account.PlayerName = info.nickname;
            this.account.PlayerIcon = info.avatar;
            TestTool.Log("tag_fishrunning2", "SetPlayerInfo=" + info.rmb + "-----info.avatar=" + info.avatar);
            SetPlayerMoney(info.money);
            SetPlayerRMB(info.rmb);
            BankerIcon(banker);
        }

        internal void SetPlayerMoney(int money)
        {
            // Both money and RMB pass through MyMath.IntValueTest before being shown as plain
            // text.
            money = MyMath.IntValueTest(money, true);
            this.account.PlayerMoney = money.ToString();
        }

        internal void SetPlayerRMB(int rmb)
        {
            rmb = MyMath.IntValueTest(rmb, true);
            this.account.PlayerRMB = rmb.ToString();
        }

        internal bool Banker()
        {
            return this.banker;
        }

        internal int PlayerId()
        {
            return this.account.PlayerId;
        }

        internal string PlayerName()
        {
            return this.account.PlayerName;
        }

        internal string PlayerIcon()
        {
            return this.account.PlayerIcon;
        }
    }
}
