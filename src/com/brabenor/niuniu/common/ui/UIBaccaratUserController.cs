/*
 * Thin controller that passes user and banker display calls through to UIBaccaratUserView, and
 * exposes the seat positions that the coin flow controller uses as chip start points.
 */
using UnityEngine;

namespace com.brabenor.niuniu.common.ui
{
    public class UIBaccaratUserController : com.brabenor.ui.UIControllerM<UIBaccaratUserView, com.brabenor.ui.UIManager>
    {
        public UIBaccaratUserController(UIBaccaratUserView view, com.brabenor.ui.UIManager ui)
            : base(view, ui)
        {
            view.Init();
        }

        internal void ClearGame()
        {
           
        }

        /// <summary>
        /// UIBaccaratCoinFlowController uses this point as the start of the local user's chip
        /// flight.
        /// </summary>
        internal Vector3 GetUserPostion()
        {
            return GetView().GetUserPostion();
        }

        internal Vector3 GetBankerPostion()
        {
            return GetView().GetBankerPostion();
        }
        #region 公用方法 baccarat
        /// <summary>
        /// 绑定按下上庄试试按钮时的回调
        /// </summary>
        internal void RegistBanker(System.Action OnStat)
        {
            // The view keeps only the latest action, so registering again replaces the earlier
            // callback.
            GetView().RegistBanker(OnStat);
        }

        /// <summary>
        /// 绑定按下上庄按钮时的回调
        /// </summary>
        internal void RegistBankerUser(System.Action OnStat)
        {
            GetView().RegistBankerUser(OnStat);
        }



        /// <summary>
        /// 设置庄家
        /// </summary>
        internal void SetBanker(string name, int coin, string icon)
        {
            GetView().SetBanker(name, coin, icon);
        }

        /// <summary>
        /// 设置玩家持有筹码
        /// </summary>
        internal void BaccaratUserCoin(int coin)
        {
            GetView().BaccaratUserCoin(coin);
        }
        /// <summary>
        /// 设置玩家昵称
        /// </summary>
        internal void BaccaratUserName(string name)
        {
            GetView().BaccaratUserName(name);
        }


        /// <summary>
        /// Changes only the banker's coin label and leaves the name and icon as they are.
        /// </summary>
        internal void SetBankerMoney(int p)
        {
            GetView().SetBankerMonet(p);
        }
        #endregion


       


    }
}
