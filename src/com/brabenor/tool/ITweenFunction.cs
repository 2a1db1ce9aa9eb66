using System;

namespace com.brabenor.tool
{
    /// <summary>
    /// 缓动函数: eases a value from begin to end over duration seconds of Update steps.
    /// </summary>
    public class ITweenFunction
    {
        public enum EaseType
        {
            linear,
            easeInQuad,
            easeOutQuad,
            easeOutBack,
            EaseOutExpo,
            InOutSine
        }

        private float begin;
        private float end;
        private float duration;
        private float elapsed;
        private EaseType ease_type;

        public void SetParam(float begin, float end, EaseType ease_type, float duration)
        {
            this.begin = begin;
            this.end = end;
            this.ease_type = ease_type;
            this.duration = duration;
            elapsed = 0f;
        }

        /// <summary>
        /// Advances by step seconds and returns the eased value; it stays at end once over.
        /// </summary>
        public float Update(float step)
        {
            elapsed = Math.Min(elapsed + step, duration);
            float t = duration > 0f ? elapsed / duration : 1f;
            return begin + (end - begin) * Ease(t);
        }

        public bool IsOver()
        {
            return elapsed >= duration;
        }

        private float Ease(float t)
        {
            switch (ease_type)
            {
                case EaseType.easeInQuad:
                    return t * t;
                case EaseType.easeOutQuad:
                    return t * (2f - t);
                case EaseType.easeOutBack:
                    t -= 1f;
                    return t * t * (2.70158f * t + 1.70158f) + 1f;
                case EaseType.EaseOutExpo:
                    return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case EaseType.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                default:
                    return t;
            }
        }
    }
}
