/*
 * Declares a serializable row that ties a fish kind to its name and multiplier labels, and a fish
 * type help view. The view shows itself with an animation and reports its visibility through a
 * callback given on each PlayAnim.
 */
using com.brabenor.ui;
using com.brabenor.cmd_fish;

using LitJson;
using System;
using UnityEngine;

namespace com.brabenor.fish.ui
{
    [Serializable]
    public class HelpFishData
    {
        public FishKind kind;
        public UILabel name;
        public UILabel mulriple;
        public string item;
    }

    public class HelpFishTypeUIView : UIViewM
    {
        [SerializeField]
        private UIPlayAnimationController anim_ctl;

        private Action<bool> fun_show;

        public GameObject lastFocusGameObject;

        void Update()
        {
            if (GamePadUtils.IsBackKeyDown())
            { 
            }
        }

        internal void PlayAnim(Action<bool> fun_show)
        {
            this.fun_show = null;
            this.fun_show = fun_show;
            Show();
            anim_ctl.Play(true);

            // The callback receives true after the view is shown and, in Close, false after it is
            // hidden. Close also resets the menu focus when a MenuUIManager exists.
            if (null != this.fun_show)
            {
                this.fun_show(true);
            }
        }

        internal void Close()
        {
            Hide();
            if (null != this.fun_show)
            {
                this.fun_show(false);
            }

            if (MenuUIManager.instance != null)
            {
                MenuUIManager.instance.select_btn.reSetFocus();
            }
        }
    }
}
