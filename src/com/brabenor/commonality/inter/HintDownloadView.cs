/*
 * Popup view with OK and close buttons, a background sprite chosen by BGTYPE, and an intro
 * animation. Clicks and the gamepad back key become Close or OnOK events for the controller, but
 * only after the animation has stopped playing. On close it gives NGUI hover back to the static
 * lastFocusGameObject, if one was set, and clears it so it is applied only once.
 */
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    //  提示下载界面
    public class HintDownloadView : UIViewM
    {

        //兑换背景类型
        public enum BGTYPE
        {
            Uptovip = 0,
            Accountup = 1,
            Exchange = 2,
        }

        [SerializeField]
        private GameObject btn_ok;
        [SerializeField]
        private GameObject btn_close;
        [SerializeField]
        private UISprite bg_sprite;
        [SerializeField]
        private UIPlayAnimationController anim_ctl;

        public HintDownloadView() { }
        private IUIUtil imp;//通用界面控制权限

        private void Start()
        {
            // closeBox and the back key both go through OnClose, so every close path shares the
            // animation check.
            UITool.RegistClickFun(btn_ok, OnClickOK);
            UITool.RegistClickFun(btn_close, OnClose);
        }

        //关闭界面
        public void closeBox()
        {
            OnClose(btn_close);
        }

        private void OnClickOK(GameObject go)
        {
            // Clicks during the opening animation are ignored, so the popup cannot be confirmed
            // mid-animation.
            if (!anim_ctl.Playing())
            {
                CallEvent<Event>(Event.OnOK);
            }
        }

        //关闭
        public void OnClose(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                CallEvent<Event>(Event.Close);
                if (lastFocusGameObject != null)
                {
                    UICamera.hoveredObject = lastFocusGameObject;
                    lastFocusGameObject = null;
                }
            }

        }

        private void Update()
        {
            // Polled every frame; a back key press during the animation is dropped by OnClose's
            // check.
            if (GamePadUtils.IsBackKeyDown())
            {
                closeBox();
            }
        }



        //当前选中的物体；
        public static GameObject lastFocusGameObject;

        public enum Event
        {
            Close,
            OnOK
        }

        internal void BindCommonality(IUIUtil imp)
        {
            this.imp = imp;
        }

        internal void PlayAnim(BGTYPE type)
        {
            // The background is picked and the object activated before the animation starts, so
            // the animation plays on the right sprite.
            Show(type);
            anim_ctl.Play(true, false);
        }

        public void Show(BGTYPE type)
        {

            // Activates the object only when it is inactive, so an already visible view just gets
            // its sprite swapped.
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }

            switch (type)
            {
                case BGTYPE.Uptovip:
                    bg_sprite.spriteName = "bg_uptovip";
                    break;
                case BGTYPE.Exchange:
                    bg_sprite.spriteName = "bg_exchange";
                    break;
                case BGTYPE.Accountup:
                    bg_sprite.spriteName = "bg_accountup";
                    break;
                // Any value outside the enum falls back to the exchange background; for example,
                // (BGTYPE)5 shows bg_exchange.
                default:
                    bg_sprite.spriteName = "bg_exchange";
                    break;
            }
        }

    }

}
