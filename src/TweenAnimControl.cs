using UnityEngine;

/// <summary>
/// Restarts a tween with the given ends, timing and curve. The callback is added to the tween's
/// finish list (one_shot: run once, then dropped); without one the list is left as it is.
/// </summary>
public static class TweenAnimControl
{
    public static void TweenScalePlay(TweenScale tween, Vector3 from, Vector3 to, float duration, float delay, AnimationCurve curve, EventDelegate.Callback callback = null, bool one_shot = false)
    {
        tween.from = from;
        tween.to = to;
        Play(tween, duration, delay, curve, callback, one_shot);
    }

    public static void TweenPositionPlay(TweenPosition tween, Vector3 from, Vector3 to, float duration, float delay, AnimationCurve curve, EventDelegate.Callback callback = null, bool one_shot = false)
    {
        tween.from = from;
        tween.to = to;
        Play(tween, duration, delay, curve, callback, one_shot);
    }

    public static void TweenColorPlay(TweenColor tween, Color from, Color to, float duration, float delay, AnimationCurve curve, EventDelegate.Callback callback = null, bool one_shot = false)
    {
        tween.from = from;
        tween.to = to;
        Play(tween, duration, delay, curve, callback, one_shot);
    }

    private static void Play(UITweener tween, float duration, float delay, AnimationCurve curve, EventDelegate.Callback callback, bool one_shot)
    {
        tween.duration = duration;
        tween.delay = delay;
        tween.animationCurve = curve;
        if (callback != null)
            EventDelegate.Add(tween.onFinished, callback, one_shot);
        tween.ResetToBeginning();
        tween.PlayForward();
    }
}
