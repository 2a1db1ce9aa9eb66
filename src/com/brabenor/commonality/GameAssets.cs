/*
 * Holds one player's in-game state: a mutable currency record and an item manager, both made in
 * the constructor, and an account that stays null until SetAccount is called.
 */
using com.brabenor.account;

namespace com.brabenor.commonality
{
    /// <summary>
    /// 游戏内部对象保存
    /// </summary>
    public class GameAssets
    {
        private GameMoneyS curr_user_money;
        private GameAccount account;
        private ItemManager item_manager;

        public GameAssets()
        {
            this.curr_user_money = new GameMoneyS();
            item_manager = new ItemManager();
        }

        internal GameAccount GetGameAccount()
        {
            return this.account;
        }

        internal void SetAccount(GameAccount account)
        {
            this.account = account;
        }

        /// <summary>
        /// 获取用户货币
        /// </summary>
        /// <returns></returns>
        internal GameMoney GetGameMoney()
        {
            // Returns a read-only snapshot, so later changes to the internal record do not show in
            // it. GetGameMoneyInter is different: it hands out the live shared object.
            return new GameMoney(curr_user_money);
        }

        internal ItemManager GetItemManager()
        {
            return item_manager;
        }

        internal GameMoneyS GetGameMoneyInter()
        {
            return this.curr_user_money;
        }
    }
}
