using System.Collections.Generic;

/// <summary>
/// Lets the owner cancel the timers added with it.
/// </summary>
public class TimerHandle
{
    private List<TimerMgr.Timer> timers = new List<TimerMgr.Timer>();

    internal void Add(TimerMgr.Timer timer)
    {
        timers.RemoveAll(t => t.cancelled);
        timers.Add(timer);
    }

    public void Cancel()
    {
        foreach (TimerMgr.Timer timer in timers)
            timer.cancelled = true;
        timers.Clear();
    }
}
