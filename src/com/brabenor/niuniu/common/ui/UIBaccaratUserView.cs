/*
 * Holds the user and banker display widgets: names, coin labels, the banker icon, and two
 * banker-related buttons. Init wires the buttons to private handlers, which call actions that must
 * first be set through RegistBanker and RegistBankerUser. The seat transforms give the world
 * positions used for chip flights.
 */
using System;
using UnityEngine;

namespace com.brabenor.niuniu.common.ui
{
    [Serializable]
    public class UIBaccaratUserView : com.brabenor.ui.UIViewM
    {
        [SerializeField]
        private Transform postion_self;
        [SerializeField]
        private Transform postion_banker;
        [SerializeField]
        private GameObject btn_banker;
        [SerializeField]
        private UISprite btn_banker_sprite;
        [SerializeField]
        private GameObject btn_bankerUser;
        [SerializeField]
        private UILabel label_banker_name;
        [SerializeField]
        private UILabel label_banker_coin;
        [SerializeField]
        private UISprite sprite_banker_icon;

        [SerializeField]
        private UILabel label_player_name;
        [SerializeField]
        private UILabel label_player_coin;

        [SerializeField]
        private GameObject BG_Collider;                                
        #region 公用方法

        /// <summary>
        /// 按下按钮
        /// </summary>
        private Action on_banker;
        private Action on_bankerUser;
        /// <summary>
        /// BG_Collider starts disabled. Nothing in this view turns it back on.
        /// </summary>
        public void Init()
        {
            com.brabenor.ui.UITool.RegistClickFun(btn_banker, OnBankerClick);
            com.brabenor.ui.UITool.RegistClickFun(btn_bankerUser, OnBankerUserClick);
            BG_Collider.SetActive(false);
        }

        private void OnBankerClick(GameObject go)
        {
            // on_banker is invoked with no null check, so RegistBanker must run before the first
            // click or a NullReferenceException is thrown. The clicked object is recorded
            // afterwards as UIBaccaratBankerView.lastFocusGameObject.
            on_banker();
            UIBaccaratBankerView.lastFocusGameObject = go;
        }

        private void OnBankerUserClick(GameObject go)
        {
            // Has the same precondition as above, using RegistBankerUser.
            on_bankerUser();
        }

        internal Vector3 GetUserPostion()
        {
            return postion_self.position;
        }


        /// <summary>
        /// Ignores p and always returns the local player's transform.
        /// </summary>
        internal Transform GetUserTransform(int p)
        {
            return postion_self;
        }

        internal Vector3 GetBankerPostion()
        {
            return postion_banker.position;
        }

        internal Transform GetBankerTransform()
        {
            return postion_banker;
        }

        internal void RegistBanker(Action on_banker)
        {
            this.on_banker = on_banker;
        }

        internal void RegistBankerUser(Action on_bankerUser)
        {
            this.on_bankerUser = on_bankerUser;
        }

        internal void SetBanker(string name, int coin, string icon)
        {
            label_banker_name.text = name;
            // Coin amounts are turned into text by StringTool.GetCoinText in this method and in
            // the two coin setters below.
            label_banker_coin.text = StringTool.GetCoinText(coin);
            sprite_banker_icon.spriteName = icon;
        }

        internal void BaccaratUserCoin(int coin)
        {
            label_player_coin.text = StringTool.GetCoinText(coin);
        }

        internal void BaccaratUserName(string name)
        {
            label_player_name.text = name;
        }

       

        internal void SetBankerMonet(int p)
        {
            label_banker_coin.text = StringTool.GetCoinText(p);
        }

        /// <summary>
        /// Switches the banker button between two fixed sprite names depending on isBanker.
        /// </summary>
        internal void SetBtnBankerSprite(bool isBanker)
        {
            if (isBanker)
            {
                btn_banker_sprite.spriteName = "brdz-69";
            }
            else
            {
                btn_banker_sprite.spriteName = "brdz-27";
            }
        }

        #endregion



    }
}
