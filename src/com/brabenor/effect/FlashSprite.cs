/*
 * Flashes a set of NGUI sprites by swapping each between a light and a dark sprite name a fixed
 * number of times, then runs a callback. Init stores the callback, builds a MyTimer from TimerFun
 * and flash_time, and applies the first swap. The timer only advances through OnUpdate. Each
 * TimerFun call swaps again until flashnum calls have been counted, then the timer is disabled and
 * the callback runs. PlayAnim resets the count and re-enables the timer.
 */
using com.brabenor.tool.timer;
using System;
using UnityEngine;

namespace com.brabenor.effect
{
    public class FlashSprite : MonoBehaviour
    {
        #region//闪电数据
        [SerializeField]
        private FlashData[] flash_datas;

        public enum LuminanceType
        {
            Light,
            Dark,
        }
        public enum FlashType
        {
            FlashGreen,
            FlashYellow1,
            FlashYellow2,
        }
        [Serializable]
        public class FlashData
        {
            public FlashType flash_type;
            public LuminanceType curr_type;
            public UISprite sprite;
        }
        #endregion
        /// <summary>
        /// Number of TimerFun calls per run; with 20, calls 1 to 19 swap sprites and call 20 ends
        /// the run.
        /// </summary>
        [SerializeField]
        private int flashnum = 20;

        [SerializeField]
        private float flash_time = 0.1f;
        private int curr_flashnum = 0;
        /// <summary>
        /// Created only in Init, so OnUpdate, PlayAnim and Playing need Init to have run first.
        /// </summary>
        private MyTimer flash_timer;

        private Action fun;

        public void Init(Action fun)
        {
            this.fun = fun;
            this.flash_timer = new MyTimer(TimerFun, flash_time, MyTimer.TimerType.Normal );
            SetFlashSprites();
        }

        private void SetFlashSprites()
        {
            foreach (FlashData i in flash_datas)
            {
                // Null entries and missing or destroyed sprites are skipped.
                if (i == null  || ! i.sprite)
                {
                    continue;
                }
                // The state flips first and the name is chosen from the new state, so each call
                // alternates an entry's look.
                if (i.curr_type == LuminanceType.Light)
                {
                    i.curr_type = LuminanceType.Dark;
                }
                else
                {
                    i.curr_type = LuminanceType.Light;
                }
                if (i.curr_type == LuminanceType.Light)
                {
                    if (i.flash_type == FlashType.FlashGreen)
                    {
                        SetSpriteName(i.sprite, "zdjm_24");
                    }
                    else if (i.flash_type == FlashType.FlashYellow1)
                    {
                        SetSpriteName(i.sprite, "zdjm_20");
                    }
                    else if (i.flash_type == FlashType.FlashYellow2)
                    {
                        SetSpriteName(i.sprite, "zdjm_22");
                    }
                }
                else if(i.curr_type == LuminanceType.Dark)
                {
                    if (i.flash_type == FlashType.FlashGreen)
                    {
                        SetSpriteName(i.sprite, "zdjm_25");
                    }
                    else if (i.flash_type == FlashType.FlashYellow1)
                    {
                        SetSpriteName(i.sprite, "zdjm_21");
                    }
                    else if (i.flash_type == FlashType.FlashYellow2)
                    {
                        SetSpriteName(i.sprite, "zdjm_23");
                    }
                }
            }
        }

        private void SetSpriteName(UISprite sprite,string name)
        {
            if (sprite && !string.IsNullOrEmpty(name))
            {
                sprite.spriteName = name;
                // Resizes the widget to the chosen sprite's own pixel size.
                sprite.MakePixelPerfect();
            }
        }

        private void TimerFun()
        {
            curr_flashnum++;
            if (curr_flashnum >= flashnum)
            {
                flash_timer.TimerEnabled = false;
                if (null != fun)
                {
                    fun();
                }
            }
            else
            {
                flash_timer.ReSetTime();
                SetFlashSprites();
            }
        }

        public void OnUpdate(float deltaTime)
        {
            flash_timer.OnUpdate();
        }

        /// <summary>
        /// Does not swap sprites itself; the first swap of a replay comes from the next TimerFun
        /// call.
        /// </summary>
        public void PlayAnim()
        {
            curr_flashnum = 0;
            flash_timer.ResumeTimerEnabled();
        }

        /// <summary>
        /// Turns false once the final TimerFun call disables the timer.
        /// </summary>
        public bool Playing()
        {
            return flash_timer.TimerEnabled;
        }
    }
}
