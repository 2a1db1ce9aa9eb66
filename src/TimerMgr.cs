using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Frame-driven timers: a callback runs after delay seconds, then repeat more times every
/// interval seconds, unless its TimerHandle is cancelled first.
/// </summary>
public class TimerMgr : MonoBehaviour
{
    internal class Timer
    {
        public Action fun;
        public float time;
        public int repeat;
        public float interval;
        public bool cancelled;
    }

    private List<Timer> timers = new List<Timer>();

    public void AddTimer(float delay, Action fun, TimerHandle handle = null)
    {
        AddTimer(delay, fun, 0, 0f, handle);
    }

    public void AddTimer(float delay, Action fun, int repeat, float interval, TimerHandle handle)
    {
        Timer timer = new Timer { fun = fun, time = delay, repeat = repeat, interval = interval };
        timers.Add(timer);
        if (handle != null)
            handle.Add(timer);
    }

    void Update()
    {
        Timer[] list = timers.ToArray();
        for (int i = 0; i < list.Length; i++)
        {
            Timer timer = list[i];
            if (!timer.cancelled)
            {
                timer.time -= Time.deltaTime;
                if (timer.time > 0f) continue;
                if (timer.repeat > 0)
                {
                    timer.repeat--;
                    timer.time += timer.interval;
                }
                else
                {
                    timer.cancelled = true;
                }
                timer.fun();
            }
            if (timer.cancelled)
                timers.Remove(timer);
        }
    }
}
