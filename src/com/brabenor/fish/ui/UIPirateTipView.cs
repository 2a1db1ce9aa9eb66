/*
 * Tip panel with a show animation: Init hooks the close button to Close, PlayAnim shows the panel
 * and starts the animation, and both starting and closing are ignored while the animation is still
 * playing.
 */
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.fish.ui
{
    public class UIPirateTipView : UIViewM
    {
        [SerializeField]
        private UIPlayAnimationController anim_ctl;
        [SerializeField]
        private GameObject btn_close;
        public void Init()
        {
            com.brabenor.ui.UITool.RegistClickFun(btn_close, Close);
        }

        public void PlayAnim()
        {
            if (!anim_ctl.Playing())
            {
                Show();
                anim_ctl.Play(true,false);
            }
        }

        public void Close(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                Hide();
            }
        }
    }
}
