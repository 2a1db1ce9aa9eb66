/*
 * Moves a group of tweened UI objects between two shared points. Each tween's duration is scaled
 * by the distance that object still has to travel, so an object already half-way finishes in half
 * the time. ResumePoint snaps them all back to start_point without tweening.
 */
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.FishRunning.ui
{ 
    [System.Serializable]
    public class MainUIAnimation
    {
        public TweenPosition[] tweens;

        public Vector3 start_point;
        public Vector3 end_point;

        public float duration = 1.0f;
        public float delay;

        /// <summary>
        /// Only the first non-null tween gets the finish callback. Example: duration 1,
        /// start-to-end distance 200 and an object 50 from end_point when opening give a duration
        /// of 0.25. The delay is set only when is_delay is true; otherwise each tween keeps its
        /// previous delay.
        /// </summary>
        public void Play(bool open, bool is_delay, EventDelegate del)
        {
            bool isset = false ;
            foreach (TweenPosition t in tweens)
            {
                if (t)
                {
                    Vector3 position = t.transform.localPosition;
                    t.from = position;
                    if (!isset)
                    {
                        isset = true;
                        t.SetOnFinished(del);
                    }
                    if (open)
                    {
                        t.duration = duration * (Vector3.Distance(position,end_point) / Vector3.Distance(start_point, end_point));
                        t.to = end_point;
                    }
                    else
                    {
                        t.duration = duration * (Vector3.Distance(position, start_point) / Vector3.Distance(start_point, end_point));
                        t.to = start_point;
                    }
                    if (is_delay)
                        t.delay = delay;

                    t.ResetToBeginning();
                    t.PlayForward();
                }
            }
        }

        public void ResumePoint()
        {
            foreach (TweenPosition t in tweens)
            {
                if (t)
                {
                    t.transform.localPosition = start_point;
                }
            }
        }
    }
}
