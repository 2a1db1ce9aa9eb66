/*
 * Plays a title label intro. The label shrinks in two stages while its colour and position tweens
 * run, and the caller's callback fires when the position tween ends. Init must run before Play,
 * because it caches the label's tweens and the first-stage scale timing. Play restores that timing
 * each time, since the second stage overwrites the same tween.
 */
using com.brabenor.ui;
using com.brabenor.commonality;
using com.brabenor.tool;
using UnityEngine;

namespace com.brabenor.game.treasure
{
    public class UITreasureTitle : UIViewM
    {

        [SerializeField] private GameObject label;
        [SerializeField] private UISprite mark;

        /// <summary>
        /// text变大参数
        /// </summary>
        [SerializeField] private int scale1_from = 6;
        
        /// <summary>
        /// text变大参数
        /// </summary>
        [SerializeField] private int scale1_to = 3;

        /// <summary>
        /// text变小参数
        /// </summary>
        [SerializeField] private int scale2_to = 1;

        private TweenScale tween_scale;
        private TweenColor tween_color;
        private TweenPosition tween_pos;
        private float scale1_duration;
        private float scale1_delay;

        private EventDelegate.Callback callback;

        public void Init()
        {
            tween_scale = label.GetComponent<TweenScale>();
            // The inspector's duration and delay are saved here because ScaleAnimEnd overwrites
            // them on the shared tween.
            scale1_duration = tween_scale.duration;
            scale1_delay = tween_scale.delay;
            tween_color = label.GetComponent<TweenColor>();
            tween_pos = label.GetComponent<TweenPosition>(); 
            MarkActive(false);
            Hide();
        }

        public void Play(EventDelegate.Callback callback)
        {
            Show();
            this.callback = callback;

            MarkActive(true);
            // First stage: with the default fields the label goes from 6x to 3x.
            tween_scale.from = Vector3.one*scale1_from;
            tween_scale.to = Vector3.one*scale1_to;
            tween_scale.duration = scale1_duration;
            tween_scale.delay = scale1_delay;

            TweenAnimControl.TweenColorPlay(tween_color,
                tween_color.from, tween_color.to,
                tween_color.duration, tween_color.delay, tween_color.animationCurve);
            TweenAnimControl.TweenScalePlay(tween_scale,
                tween_scale.from, tween_scale.to,
                tween_scale.duration, tween_scale.delay, tween_scale.animationCurve,
                ScaleAnimEnd, true);
            TweenAnimControl.TweenPositionPlay(tween_pos,
                tween_pos.from, tween_pos.to,
                tween_pos.duration, tween_pos.delay, tween_pos.animationCurve,
                PositionAnimEnd);
        }

        /// <summary>
        /// This rewrites the shared tween_scale, so calling Play again resets from, to, duration
        /// and delay to the first-stage values.
        /// </summary>
        void ScaleAnimEnd()
        {
            // The second stage waits until the position tween would start. With a position delay
            // of 1.0, a scale delay of 0.2 and a duration of 0.5, it starts 0.3 s after the first
            // stage ends.
            float delay = tween_pos.delay - (tween_scale.delay + tween_scale.duration);//如果延时小于0，说明没有延时 
            tween_scale.from = Vector3.one*scale1_to;
            tween_scale.to = Vector3.one*scale2_to;
            // It borrows the position tween's duration, so when the delay is positive the shrink
            // to 1x ends together with the move.
            tween_scale.duration = tween_pos.duration;
            tween_scale.delay = delay > 0 ? delay : 0;
            TweenAnimControl.TweenScalePlay(tween_scale,
                tween_scale.from, tween_scale.to,
                tween_scale.duration, tween_scale.delay, tween_scale.animationCurve);
        }

        void PositionAnimEnd()
        {
            // The mark shows only from Play until the move ends.
            MarkActive(false);
            if (callback != null)
            {
                // callback is whatever the latest Play call passed in.
                callback();
            }
        }

        void MarkActive(bool active)
        {
            if (mark)
            {
                mark.gameObject.SetActive(active);
            }
        }
    }
}
