/*
 * Animates a row of labels one at a time. Each slot lasts duration seconds, during which the
 * current label's height follows the curve, and the index cycles through max slots. Slots past the
 * end of texts move nothing, which gives a pause before the wave starts again.
 */
using System;
using UnityEngine;

namespace com.brabenor.niuniu.lobby
{
    public class LoadingText : MonoBehaviour
    {
        /// <summary>
        /// 等待阶段循环次数
        /// </summary>
        [SerializeField]
        private int max = 10;

        /// <summary>
        /// 滚动动画持续时间
        /// </summary>
        [SerializeField]
        private float duration = 0.2f;

        /// <summary>
        /// 放置动画数据的UILabel
        /// </summary>
        [SerializeField]
        private TextData[] texts;

        [SerializeField]
        private AnimationCurve curve;

        private int curr_index;

        private float time;

        private float delta_ammount;

        void Start()
        {
            // Turns the duration into a rate per second: duration 0.2 gives 5, so time goes from 0
            // to 1 in 0.2 seconds.
            this.delta_ammount = 1.0f / duration;
        }

        void Update()
        {
            time += Time.deltaTime * delta_ammount;

            if (time > 1)
            {
                // Subtracting 1 keeps the overshoot, so slot timing does not drift over many
                // frames.
                time -= 1;

                ++curr_index;

                if(curr_index >= max)
                {
                    curr_index = 0;
                }
            }

            // For example, with 4 texts and max 10, slots 4 to 9 draw nothing, so the wave pauses
            // for 6 slots, or 1.2 seconds at duration 0.2.
            if (curr_index >= texts.Length)
            {
                return;
            }

            float ammount = curve.Evaluate(time);

            texts[curr_index].Update(ammount);
        }

        [Serializable]
        private class TextData
        {
            [SerializeField]
            private Transform trans;

            [SerializeField]
            private float offset = 30;

            internal void Update(float t)
            {
                Vector3 pos = trans.localPosition;

                // Only y is set, from 0 at t = 0 to offset at t = 1; Mathf.Lerp clamps t, so curve
                // values outside 0 to 1 stop at those ends.
                pos.y = Mathf.Lerp(0, offset, t);

                trans.localPosition = pos;
            }
        }
    }
}
