/*
 * Slides a set of lobby objects between a start and an end position using position tweens. Each
 * tween's duration is scaled by how far its object still has to travel, so reversing mid-move
 * keeps the same speed. Play(true) moves toward the end points and Play(false) back to the start
 * points, then tells the registered callback which way was chosen. ResumePoint snaps everything
 * back to the start points without tweening.
 */
using System;
using UnityEngine;

namespace com.brabenor.fish.ui
{
    public class LobbyAnimManager : MonoBehaviour
    {
        public TweenPositionData[] Datas;

        private Action<bool> play_state;

        /// <summary>
        /// Play sets this to false when moving toward end points and to true when moving toward
        /// start points, but only if at least one entry has a tween; ResumePoint always sets it to
        /// true.
        /// </summary>
        [NonSerialized]
        public bool state_normal = true;

        public void RegistCallBack(Action<bool> play_state)
        {
            this.play_state = play_state;
        }

        public void Play(bool reverse)
        {
            // is_delay is false on this path, so the delay values in Datas are not applied to the
            // tweens.
            Play(reverse, false);
            if (play_state != null)
            {
                play_state(reverse);
            }
        }

        private void Play(bool close, bool is_delay)
        {
            foreach (TweenPositionData data in Datas)
            {
                if (data.tween)
                {
                    Vector3 curr_pos = data.tween.transform.localPosition;

                    data.tween.from = curr_pos;

                    if (close)
                    {
                        state_normal = false;
                        // Duration is the full duration times the fraction of the path left. For
                        // example, with duration 1, a path length of 200 and the object 50 from
                        // end_point, the tween takes 1 * 50 / 200 = 0.25 seconds.
                        data.tween.duration = data.duration * (Vector3.Distance(curr_pos, data.end_point) / Vector3.Distance(data.start_point, data.end_point));
                        data.tween.to = data.end_point;
                    }
                    else
                    {
                        state_normal = true;
                        data.tween.duration = data.duration * (Vector3.Distance(curr_pos, data.start_point) / Vector3.Distance(data.start_point, data.end_point));
                        data.tween.to = data.start_point;
                    }

                    if (is_delay)
                    {
                        data.tween.delay = data.delay;
                    }

                    // An object already at its target is not restarted; otherwise the tween
                    // replays from the object's current position.
                    if (curr_pos != data.tween.to)
                    {
                        data.tween.ResetToBeginning();
                        data.tween.PlayForward();
                    }
                }
            }
        }

        public void ResumePoint()
        {
            state_normal = true;
            foreach (TweenPositionData data in Datas)
            {
                if (data.tween)
                {
                    data.tween.transform.localPosition = data.start_point;
                }
            }
        }

        [Serializable]
        public class TweenPositionData
        {
            public TweenPosition tween;

            public Vector3 start_point;

            public Vector3 end_point;

            public float delay;

            public float duration = 1;
        }
    }
}
