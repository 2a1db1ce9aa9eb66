/*
 * Routes clicks on five Unity buttons to one caller-supplied callback, tagging each click with a
 * FishRunButtonType value.
 */
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.FishRunning2.ui
{
    [System.Serializable]
    public class FishRunButtonView : UIView
    {
        [SerializeField]
        private GameObject btn_store;
        [SerializeField]
        private GameObject btn_help;
        [SerializeField]
        private GameObject btn_history;
        [SerializeField]
        private GameObject btn_chat;
        [SerializeField]
        private GameObject btn_exit;
        /// <summary>
        /// Handed to GlobalUI together with switch_trumpet when handlers are registered.
        /// </summary>
        [SerializeField]
        private UISprite trumpet_p;

        /// <summary>
        /// Must be set by RegistClickFun before any button is clicked, since every handler invokes
        /// it directly.
        /// </summary>
        private System.Action<FishRunButtonType> fun;

        /** 设置事件 */
        public void RegistClickFun(System.Action<FishRunButtonType> fun)
        {
            this.fun = fun;
            // Each button gets its own handler that maps it to one FishRunButtonType, and the
            // clicked GameObject is ignored.
            UITool.RegistClickFun(btn_store, Store);
            UITool.RegistClickFun(btn_help, Help);
            UITool.RegistClickFun(btn_history, History);
            UITool.RegistClickFun(btn_chat, Chat);
            UITool.RegistClickFun(btn_exit, Exit);
            // The trumpet marker starts hidden whenever the handlers are registered.
            GlobalUI.instance.SetTrumpetFlagActive(trumpet_p, GlobalUI.flag_switch.switch_trumpet, false);
        }

        /** 商城 */
        private void Store(GameObject go)
        {
            fun(FishRunButtonType.Store);
        }

        /** 帮助 */
        private void Help(GameObject go)
        {
            fun(FishRunButtonType.Help);
        }

        /** 记录 */
        private void History(GameObject go)
        {
            fun(FishRunButtonType.History);
        }

        /** 聊天 */
        private void Chat(GameObject go)
        {
            fun(FishRunButtonType.Chat);
        }

        /** 关闭 */
        private void Exit(GameObject go)
        {
            // Nothing is closed here; Exit only reports its value, and the callback decides what
            // happens.
            fun(FishRunButtonType.Exit);
        }
    }
}
