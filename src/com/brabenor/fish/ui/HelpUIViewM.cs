/*
 * Help menu dialog whose buttons all report to a single callback given to RigistClickFun. Each
 * call passes the chosen HelpType and the visibility callback most recently given to PlayAnim.
 * RigistClickFun must run before any click, because it stores that callback, wires the buttons and
 * starts the dialog hidden. Sub-page buttons do nothing while the open animation plays; closing
 * sends HelpType.Close with no callback, plays a sound and resets the menu focus.
 */
using com.brabenor.ui;
using com.brabenor.cmd_fish;

using System;
using LitJson;
using UnityEngine;

namespace com.brabenor.fish.ui
{
    public class HelpUIViewM : BaseDialogUIView
    {
        [SerializeField]
        private UITable table;

        [SerializeField]
        private GameObject btn_fishtype;

        [SerializeField]
        private GameObject btn_feedback;

        [SerializeField]
        private GameObject btn_set;

        [SerializeField]
        private GameObject btn_close;

        [SerializeField]
        private UIPlayAnimationController anim_ctl;

        private Action<bool> fun_show;

        private Action<HelpType, Action<bool>> fun;

        /// <summary>
        /// Static, so every instance shares it; the settings view writes the help button into it.
        /// </summary>
        public static GameObject lastFocusGameObject;

        public void RigistClickFun(Action<HelpType, Action<bool>> fun)
        {
            this.fun = fun;

            UITool.RegistClickFun(btn_fishtype, ShowFishType);
            UITool.RegistClickFun(btn_feedback, ShowFeedBack);
            UITool.RegistClickFun(btn_set, ShowSetting);
            UITool.RegistClickFun(btn_close, CloseHelp);

            Hide();
        }

        /// <summary>
        /// These getters expose the three page buttons to callers outside the dialog.
        /// </summary>
        public GameObject getButtonType()
        {
            return btn_fishtype;
        }

        public GameObject getButtonFeedback()
        {
            return btn_feedback;
        }

        public GameObject getButtonSet()
        {
            return btn_set;
        }


        public void AnnouceActive(bool active)
        {
        }

        public void Reposition()
        {
            if (table)
            {
                table.Reposition();
            }
        }

        private void ShowFishType(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                this.fun(HelpType.FishType, this.fun_show);
            }
        }

        private void ShowFeedBack(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                this.fun(HelpType.FeedBack, this.fun_show);
            }
        }

        private void ShowAnnouce(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                this.fun(HelpType.Announce, this.fun_show);
            }
        }

        private void ShowSetting(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                this.fun(HelpType.Setting, this.fun_show);
            }
        }

        private void CloseHelp(GameObject go)
        {
            this.fun(HelpType.Close, null);
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
            MenuUIManager.instance.select_btn.reSetFocus();
        }

        /// <summary>
        /// Runs the same path as a click on the close button, for callers that have no click event.
        /// </summary>
        public void closeBox()
        {
            CloseHelp(btn_close);
        }

        internal void PlayAnim(Action<bool> fun_show)
        {
            Show();

            // Stored before the animation starts, so the next sub-page click forwards this
            // callback.
            this.fun_show = fun_show;
            anim_ctl.Play(true);
        }
    }
}
