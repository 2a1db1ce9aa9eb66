/*
 * Wires the room's store, help, chat, exit and history buttons to one callback that receives a
 * ZJHButtonType, and lets other code fetch a button by that type, for example to give it focus.
 */
using com.brabenor.ui;
using System;
using UnityEngine;

namespace com.brabenor.niuniu.common.ui
{
    [Serializable]
    public class UIButtonView : com.brabenor.ui.UIViewM
    {
        [SerializeField]
        private GameObject btn_store;
        [SerializeField]
        private GameObject btn_help;
        [SerializeField]
        private GameObject btn_chat;
        [SerializeField]
        private GameObject btn_exit;
        [SerializeField]
        private GameObject btn_history;
        [SerializeField]
        private UISprite trumpet_p;
        private Action<ZJHButtonType> fun;

        /// <summary>
        /// 注册点击事件
        /// </summary>
        public void RegistClickFun(Action<ZJHButtonType> fun)
        {
            // The callback must be registered before any of these buttons is clicked, because the
            // handlers call it without a null check.
            this.fun = fun;
            UITool.RegistClickFun(btn_store, Store);
            UITool.RegistClickFun(btn_help, Help);
            UITool.RegistClickFun(btn_chat, Chat);
            UITool.RegistClickFun(btn_exit, Exit);
            UITool.RegistClickFun(btn_history, History);
            com.brabenor.ui.GlobalUI.instance.SetTrumpetFlagActive(trumpet_p,GlobalUI.flag_switch.switch_trumpet,false);
        }

        /// <summary>
        /// 获取点击事件对象
        /// </summary>
        public GameObject getButtonByType(ZJHButtonType type)
        {
            // Any type not listed here returns null.
            switch (type)
            {
                case ZJHButtonType.Chat:
                    return btn_chat;
                case ZJHButtonType.Exit:
                    return btn_exit;
                case ZJHButtonType.Help:
                    return btn_help;
                case ZJHButtonType.History:
                    return btn_history;
                case ZJHButtonType.Store:
                    return btn_store;
                default: return null;
            }
        }
        private void Store(GameObject go)
        {
            UICamera.hoveredObject = null;
            fun(ZJHButtonType.Store);
        }

        private void Help(GameObject go)
        {
            UICamera.hoveredObject = null;
            fun(ZJHButtonType.Help);
        }

        private void Chat(GameObject go)
        {
            UICamera.hoveredObject = null;
            fun(ZJHButtonType.Chat);
        }

        private void Exit(GameObject go)
        {
            // Unlike the other handlers, Exit leaves UICamera.hoveredObject unchanged.
            fun(ZJHButtonType.Exit);
        }

        private void History(GameObject go)
        {
            UICamera.hoveredObject = null;
            fun(ZJHButtonType.History);
        }
    }

}
