using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the UIPlayAnimation on the same object (the show/hide animation of a view), tells whether
/// it is still playing and runs the finish callbacks when it ends.
/// </summary>
public class UIPlayAnimationController : MonoBehaviour
{
    [SerializeField]
    private UIPlayAnimation play_anim;

    private bool is_playing;
    private bool hooked;
    private List<EventDelegate> on_finished = new List<EventDelegate>();

    private UIPlayAnimation Anim()
    {
        if (play_anim == null)
            play_anim = GetComponent<UIPlayAnimation>();
        if (play_anim != null && !hooked)
        {
            hooked = true;
            EventDelegate.Add(play_anim.onFinished, OnFinished);
        }
        return play_anim;
    }

    /// <summary>
    /// play true runs the clip forward (show), false backward (hide); reverse flips the direction.
    /// </summary>
    public void Play(bool play = true, bool reverse = false)
    {
        is_playing = true;
        if (Anim() != null)
            play_anim.Play(play != reverse, false);
        else
            OnFinished();
    }

    public bool Playing()
    {
        return is_playing;
    }

    public void SetClipName(string clip_name)
    {
        if (Anim() != null)
            play_anim.clipName = clip_name;
    }

    public void SetFinished(EventDelegate.Callback fun)
    {
        EventDelegate.Set(on_finished, fun);
    }

    public void AddFinished(EventDelegate.Callback fun)
    {
        EventDelegate.Add(on_finished, fun);
    }

    private void OnFinished()
    {
        is_playing = false;
        EventDelegate.Execute(on_finished);
    }
}
