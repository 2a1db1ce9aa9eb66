/*
 * Plays a ready countdown. Ready shows 3 with a sound, and each time the scale tween finishes,
 * AnimEnd steps down to 2, then 1, then a zero image, replaying the tween each time. When the
 * tween ends on zero, it calls the callback from RegistFun and hides, so RegistFun must run before
 * then. StopReady and HandHide cut the countdown short and stop all sound.
 */
using com.brabenor.ui;
using System;
using UnityEngine;

namespace com.brabenor.FishRunning2.ui
{
    public class ReadyUIView : UIViewM
    {
        [SerializeField]
        private UISprite Texture = null;
        [SerializeField]
        private TweenScale tween_scale = null;
        private int curr_time;

        private System.Action fun;
        private bool playing;
        internal void RegistFun(System.Action fun)
        {
            this.fun = fun;
        }

        internal void Ready()
        {
            Show();
            curr_time = 3;
            SetTexture(curr_time);
            tween_scale.SetOnFinished(AnimEnd);

            if(GlobalObject.instance)
                GlobalObject.instance.PlaySound(SoundGroupType.FishRun, 2);

            playing = true;
            PlayAnim();
        }

        internal void HandHide()
        {
            if (this.gameObject.activeSelf)
            {
                Hide();
                if(GlobalObject.instance)
                    GlobalObject.instance.StopAllSound();
            }
        }

        private void SetTexture(int time)
        {
            // Zero has its own sprite; every other count uses its digit as the sprite name.
            if (time == 0)
            {
                Texture.spriteName = "djs-1";
            }
            else
            {
                Texture.spriteName = time.ToString();
            }
            Texture.MakePixelPerfect();
        }

        private void PlayAnim()
        {
            tween_scale.ResetToBeginning();
            tween_scale.PlayForward();
        }

        public void StopReady()
        {
            if (playing)
            {
                playing = false;
                if(GlobalObject.instance)
                    GlobalObject.instance.StopAllSound();
                Hide();
            }
        }

        public void AnimEnd()
        {
            // Trace: the ends at 3, 2 and 1 step down (the step from 1 also plays the fourth
            // sound), and the end at 0 calls fun, so the tween runs four times.
            if (curr_time == 0)
            {
                this.fun();
                this.Hide();
                playing = false;
            }
            else
            {
                if (curr_time == 1 && GlobalObject.instance)
                    GlobalObject.instance.PlaySound(SoundGroupType.FishRun, 3);

                curr_time--;
                SetTexture(curr_time);
                PlayAnim();
            }
        }
    }
}
