using System;
using UnityEngine;
using com.brabenor.game.fish;

namespace com.brabenor.fish.ui
{
    /// <summary>
    /// One lobby reward icon (coin, rmb or coupon): flies to the counter, credits its share of the
    /// reward through the callback (true for the burst's first icon, which plays the counter's
    /// animation) and goes back to its pool.
    /// </summary>
    public class EffectCoin : ItemAnim
    {
        private Action<EffectCoin> recycle;
        private Action<int, bool> callback;
        private int score;
        private bool sound;
        private bool first;

        protected override void OnAwake()
        {
            EventDelegate.Set(t_pos_.onFinished, onComplete);
        }

        public void Init(Action<EffectCoin> recycle, Action<int, bool> callback)
        {
            this.recycle = recycle;
            this.callback = callback;
        }

        /// <summary>
        /// Waits 0.3 s, then flies at 1000 units per second.
        /// </summary>
        public void Move(Vector3 from, Vector3 to, int score, bool sound, bool first)
        {
            this.score = score;
            this.sound = sound;
            this.first = first;
            t_pos_.from = from;
            t_pos_.to = to;
            t_pos_.duration = Vector3.Distance(from, to) / 1000f;
            t_pos_.delay = 0.3f;
            t_pos_.ResetToBeginning();
            t_pos_.PlayForward();
        }

        protected override void Complete()
        {
            if (sound && GlobalObject.instance)
            {
                GlobalObject.instance.PlaySound(SoundGroupType.Coin, 0);
            }
            if (callback != null)
            {
                callback(score, first);
            }
            if (recycle != null)
            {
                recycle(this);
            }
        }
    }
}
