/*
 * Help dialog that scrolls its content with gamepad keys. PlayAnim shows it, plays the open
 * animation and resets the scroll view. Update then polls each frame, dismissing on the back key
 * and scrolling on up or down. On dismiss, UICamera hover focus moves to the object passed in
 * through setBackObj, so call setBackObj before showing if focus has to return somewhere.
 */
using System;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.niuniu.common.ui
{
    [Serializable]
    public class UIHelpView : BaseDialogUIView
    {
        [SerializeField]
        private UIPlayAnimationController anim_ctl;

        [SerializeField]
        private GameObject btn_close;


        [SerializeField]
        private UIScrollView scrollview;
        private GameObject backFocusObj;

        private void Start()
        {
            UIEventListener.Get(this.btn_close).onClick = OnClose;
        }

        private void OnClose(GameObject go)
        {
            Hide();
        }

        private void Update()
        {
            // Only one key is handled per frame, and back is checked first.
            if (GamePadUtils.IsBackKeyDown())
            {
                OnDismiss();
            }
            else if (GamePadUtils.IsUpKeyDown())
            {
                scollMove(KeyCode.UpArrow);
            }
            else if (GamePadUtils.IsDownKeyDown())
            {
                scollMove(KeyCode.DownArrow);
            }

        }

        private void scollMove(KeyCode key)
        {
            var panel = scrollview.panel;
            float sliderValue = 0;
            switch (key)
            {
                case KeyCode.DownArrow:
                    sliderValue = 20;
                    break;
                case KeyCode.UpArrow:
                    sliderValue = -20;
                    break;
                default:
                    break;
            }

            // Up moves by -20 only while the clip offset y is at or below -21, and down moves by
            // +20 only while it is at or above -356. For example, at y = -10 an up press does
            // nothing.
            if ( sliderValue < 0)
            {
                if (panel.clipOffset.y <= -21)
                {
                Vector3 scrollValue = new Vector3(0, sliderValue, 0);
                Debug.Log("MoveRelative: " + sliderValue);
                scrollview.MoveRelative(scrollValue);
                }
            }
            if (sliderValue > 0)
            {
                if (panel.clipOffset.y >= -356)
                {
                    Debug.Log("MoveRelative: " + sliderValue);
                    Vector3 scrollValue = new Vector3(0, sliderValue, 0);
                    scrollview.MoveRelative(scrollValue);
                }
            }
        }

        private void AnimEnd()
        {
            OnDismiss();
        }

        public override void OnDismiss()
        {
            base.OnDismiss();
            // This runs after the base dismiss, so the hover object is set last.
            UICamera.hoveredObject = backFocusObj;
        }

        public void PlayAnim()
        {
            Show();
            anim_ctl.Play(true);
            scrollview.ResetPosition();
        }

        public void setBackObj(GameObject gameObJ)
        {
            backFocusObj = gameObJ;
        }
    }
}
