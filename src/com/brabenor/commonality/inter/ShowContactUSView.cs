/*
 * Contact-us dialog view with one close button, which gets hover focus on start. Close raises an
 * event only when no animation is playing and restores focus from the static lastFocusGameObject,
 * and OnDismiss takes the same path. PlayAnim and PlayBack play the animation with opposite first
 * arguments.
 */
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
    public class ShowContactUSView : BaseDialogUIView
    {

        public enum Event
        {
            Close
        }

        [SerializeField]
        private GameObject btn_close;

        [SerializeField]
        private UIPlayAnimationController anim_ctl;

        public static GameObject lastFocusGameObject;

        private IUIUtil imp;

        // Use this for initialization
        void Start()
        {
            UICamera.hoveredObject = btn_close;
            UITool.RegistClickFun(btn_close, OnClose);
        }

        internal void BindCommonality(IUIUtil imp)
        {
            this.imp = imp;
        }

        public void PlayAnim()
        {
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 1);
            anim_ctl.Play(true, false);
        }

        public void OnClose(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                CallEvent(Event.Close);

                if (lastFocusGameObject != null)
                {
                    UICamera.hoveredObject = lastFocusGameObject;
                    lastFocusGameObject = null;
                }
            }


        }

        /// <summary>
        /// Unlike PlayAnim, Show only activates the object and plays no animation or sound.
        /// </summary>
        public void Show()
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            
        }

        public override void OnDismiss()
        {
            // OnClose does not use its argument, so null is passed here.
            OnClose(null);
        }

        public void PlayBack()
        {
            // The controller calls this before its delayed hide; it differs from PlayAnim only in
            // passing false instead of true as the first argument.
            anim_ctl.Play(false, false);
        }
    }
}
