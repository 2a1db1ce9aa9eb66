/*
 * Slides a group of position tweens between start_point and end_point, scaling each tween's
 * duration by the distance it still has to travel so that a partly moved object keeps the same
 * speed. ResumePoint snaps them all back to start_point.
 */
using System;
using UnityEngine;

namespace com.brabenor.FishRunning2.ui
{
    [Serializable]
    public class MainUIAnimation
    {
        public TweenPosition[] tweens;
        public Vector3 start_point;
        public Vector3 end_point;
        public float delay = 0;
        public float duration = 1;

        /// <summary>
        /// Each tween starts from its current position. Example: start (0,0,0), end (100,0,0),
        /// duration 1 and the object at x = 25 opening gives 75 / 100 = 0.75. Only the first
        /// non-null tween gets the finished callback, so del fires once per call.
        /// </summary>
        public void Play(bool open,bool is_delay,EventDelegate del)
        {
            bool has_del = false;
            foreach(TweenPosition tp in tweens)
            {
                if(tp)
                {
                    Vector3 temp = tp.transform.localPosition;
                    tp.from = temp;
                    if(has_del == false)
                    {
                        has_del = true;
                        tp.SetOnFinished(del);
                    }
                    if(open)
                    {
                        tp.duration = duration * (Vector3.Distance(temp, end_point) / Vector3.Distance(start_point, end_point));
                        tp.to = end_point;
                    } 
                    else 
                    {
                        tp.duration = duration * (Vector3.Distance(temp, start_point) / Vector3.Distance(start_point, end_point));
                        tp.to = start_point;
                    }
                    // When is_delay is false, the tween keeps whatever delay it already had.
                    if(is_delay)
                    {
                        tp.delay = delay;
                    }
                    tp.ResetToBeginning();
                    tp.PlayForward();
                }
            }
        }

        public void ResumePoint()
        {
            foreach(TweenPosition tp in tweens)
            {
                if(tp)
                {
                    tp.transform.localPosition = start_point;
                }
            }
        }
    }
}
