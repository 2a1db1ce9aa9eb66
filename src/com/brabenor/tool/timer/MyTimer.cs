/*
 * Polled timer that calls a parameterless or an id-taking callback once the seconds since its
 * start reach a set limit. Time comes from Environment.TickCount in milliseconds or, in DetalTime
 * mode, from frame deltas summed by OnUpdate, which the owner must call every frame. StopTimer and
 * ReSetTime restart the count, and the ResumeTimer methods arm it.
 */
using UnityEngine;
using System;
namespace com.brabenor.tool.timer
{
    public class MyTimer
    {
        int start_time;
        int curr_time;
        Action fun;
        Action<int> fun_id;
        bool timer_enabled;
        float second;
        bool isDebug;
        int id;
        TimerType time_type;
        float detalTime;
        public enum TimerType
        {
            Normal = 0,
            DetalTime = 1
        }
        public MyTimer(TimerType time_type = TimerType.Normal)
        {
            // The type is set before StopTimer so that the start time is taken from the right
            // source.
            SetTimerType(time_type);

            StopTimer();
        }
        public MyTimer(Action fun, float second, TimerType time_type = TimerType.Normal)
        {
            this.fun = fun;
            this.second = second;
            SetTimerType(time_type);
            StopTimer();
        }
        public MyTimer(Action<int> fun_id, float second, int id, TimerType time_type = TimerType.Normal)
        {
            this.fun_id = fun_id;
            this.second = second;
            this.id = id;
            SetTimerType(time_type);
            StopTimer();
        }
        public void OnUpdate()
        {
            if (isDebug && timer_enabled)
            {
                Debug.Log("----GetTime_float()=" + GetTime_float() + "-----this.second=" + second);
            }

            // In DetalTime mode the clock advances only through this line, and the sum is never
            // reset.
            detalTime += Time.deltaTime;

            // Nothing here resets or disables the timer. Once the limit is reached, every callback
            // that is set runs on each later OnUpdate until the caller stops or restarts the
            // timer.
            if (timer_enabled && GetTime_float() >= second)
            {
                if (fun != null)
                    fun();
                if (fun_id != null)
                    fun_id(id);
            }
        }
        /// <summary>
        /// Disables the timer and restarts the count.
        /// </summary>
        public void StopTimer()
        {
            timer_enabled = false;
            ReSetTime();
        }

        public void ReSetTime()
        {
            curr_time = GetSysTime();
            start_time = GetSysTime();
        }

        public void ResumeTimer(Action fun, float second)
        {
            // Ignored while the timer is running, so an armed timer keeps its callback and limit.
            if (!timer_enabled)
            {
                this.fun = fun;
                this.second = second;
                StopTimer();
                timer_enabled = true;
            }
        }

        public void ResumeTimer(Action<int> fun_id, float second, int id)
        {
            if (!timer_enabled)
            {
                this.fun_id = fun_id;
                this.second = second;
                this.id = id;
                StopTimer();
                timer_enabled = true;
            }
        }

        public bool TimerEnabled
        {
            get
            {
                return timer_enabled;
            }
            set
            {
                // Enabling through this setter keeps the old start time, unlike
                // ResumeTimerEnabled.
                timer_enabled = value;
            }
        }

        public int GetTime()
        {
            curr_time = GetSysTime();
            // Returns whole seconds rounded down, so 2500 ms gives 2.
            return Mathf.FloorToInt((float)(curr_time - start_time) / 1000f);
        }
        public void ResumeTimerEnabled()
        {
            StopTimer();
            timer_enabled = true;
        }
        public bool DebugEndabled
        {
            set
            {
                isDebug = value;
            }
        }

        float GetTime_float()
        {
            curr_time = GetSysTime();
            return (float)(curr_time - start_time) / 1000f;
        }

        int GetSysTime()
        {
            int time = Environment.TickCount;
            if (time_type == TimerType.DetalTime)
            {
                // For example, 1.5 summed seconds give 1500.
                time = Mathf.FloorToInt(detalTime * 1000);
            }
            return time;
        }

        public void SetTimerType(TimerType type)
        {
            // start_time keeps the old source's units, so call ReSetTime after switching.
            time_type = type;
        }
    }
}
