/*
 * Decides whether a match has not started, is running or is over by comparing its start and finish
 * times with the current Unix time plus MenuUIManager.instance.difference. It then either updates
 * an optional label or starts a one-second countdown through the timer manager. GetRemainingTime
 * picks the phase and passes the target time to CountDown, which stores the callback and remaining
 * seconds in shared fields before StartTime registers the tick. Pre-start countdowns run on th and
 * in-match ones on th2, and entering one phase cancels the other handle.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using com.brabenor.commonality;


public class GameTimeHelper
{

    #region
    bool isShow;
    /// <summary>
    /// Static, so it holds the last phase written by GetRemainingTime or by any countdown tick.
    /// </summary>
    public static State currstates;
    public enum State
    {
        Before, Started, End, GAMEREPORT
    }
    TimerHandle th;
    TimerHandle th2;//第二个定时器


    public static GameTimeHelper instance = null;
    public static GameTimeHelper GetInstance()
    {
        if (instance == null)
        {
            instance = new GameTimeHelper();
        }
        return instance;
    }
    #endregion
    /// <summary>
    /// 获取赛前与赛中倒计时
    /// </summary>
    public State GetRemainingTime(UILabel label, string str, string fTime, TimeCallback callback, GameInfo.Mode mode)
    {
        string strTimeAfterTimer = string.Empty;
        State state = State.Before;
        // Both times become Unix seconds; an empty fTime gives 0, so it can never count as a
        // future finish.
        long dTime = DateTimeToUnixTimestamp(Convert.ToDateTime(str));
        long nTime = GetTimeStamp() + MenuUIManager.instance.difference;//加上时间差
        long fTimesp = string.IsNullOrEmpty(fTime) ? 0 : DateTimeToUnixTimestamp(Convert.ToDateTime(fTime));
        if (dTime > nTime)
        {//还没开始比赛
            if (th == null)
            {
                th = new TimerHandle();
            }
            if (th2 != null)
            {
                th2.Cancel();
            }
            currstates = State.Before;
            state = State.Before;
            // More than an hour away, only the formatted start date is shown. Within the hour a
            // countdown starts and the label is set to the still-empty text.
            if (dTime - nTime > 3600)
            {
                strTimeAfterTimer = "比赛开始时间：" + UnixTimestampToDateTime(new DateTime(), dTime).ToString("MM月dd日HH点mm分");
            }
            else if (dTime - nTime <= 3600 && dTime - nTime >= 0)
            {
                CountDown(str, callback, State.Before, th, mode);
            }
            if (label != null)
            {
                label.text = strTimeAfterTimer;
            }
            return state;
        }
        else
        {
            // Reached once the start has passed. Only a finish still in the future starts the
            // in-match countdown; otherwise control falls through to the ended branch.
            if (fTime != null && !fTime.Equals(string.Empty))
            {
                if (fTimesp > nTime && fTimesp - nTime >= 0)
                {
                    if (th2 == null)
                    {
                        th2 = new TimerHandle();
                    }
                    if (th != null)
                    {
                        th.Cancel();
                    }
                    currstates = State.Started;
                    state = State.Started;
                    CountDown(fTime, callback, State.Started, th2, mode);
                    return state;


                }
            }
        }
        if (th != null)
        {
            th.Cancel();
        }
        if (th2 != null)
        {
            th2.Cancel();
        }
        strTimeAfterTimer = "比赛已结束";
        state = State.End;
        currstates = State.End;
        if (label != null)
        {
            label.text = strTimeAfterTimer;
        }
        return state;
    }

    public  long DateTimeToUnixTimestamp(DateTime dateTime)
    {
        DateTime start = new DateTime(1970, 1, 1);
        // Ticks are 100 ns units, so dividing by 10,000,000 gives whole seconds, with any fraction
        // truncated.
        return (dateTime.ToUniversalTime().Ticks - start.Ticks) / 10000000;
    }


    public static long GetTimeStamp()
    {
        return (int)(Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds) / 1000);
    }


    public DateTime UnixTimestampToDateTime(DateTime target, long timestamp)
    {
        // Counting from the local-time epoch yields a local DateTime, which is what the start-date
        // text displays.
        var start = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        return start.AddSeconds(timestamp);
    }


    public string GetTimeSpan(long s)
    {
        // Hours come from TotalHours, so they can pass 24. For example, 3725 gives 1 h, 2 m and 5
        // s, padded to "01:02:05".
        TimeSpan ts = new TimeSpan(0, 0, (int)s);
        string H = (int)ts.TotalHours + string.Empty;
        string M = ts.Minutes + string.Empty;
        string S = ts.Seconds + string.Empty;
        if ((int)ts.TotalHours <= 9)
        {
            H = "0" + H;
        }
        if (ts.Minutes <= 9)
        {
            M = "0" + M;
        }
        if (ts.Seconds <= 9)
        {
            S = "0" + S;
        }
        return H + ":" + M + ":" + S;
    }

    /// <summary>
    /// Shared by every countdown: a later CountDown call replaces the callback and seconds that an
    /// already-running tick delegate reads.
    /// </summary>
    TimeCallback cback;
    long SurplusTime;//剩余时间

    /// <param name="beginTime">比赛开始时间</param>
    public void CountDown(string beginTime, TimeCallback callback, State state, TimerHandle timerh, GameInfo.Mode mode)
    {
        cback = callback;
        long nTime = GetTimeStamp() + MenuUIManager.instance.difference;//加上时间差
        long dTime = DateTimeToUnixTimestamp(Convert.ToDateTime(beginTime));
        SurplusTime = dTime - nTime;
        StartTime(state, timerh, mode);
    }

    void StartTime(State state, TimerHandle timerh, GameInfo.Mode mode)
    {
        Slg<TimerMgr>.Instance.AddTimer(0, delegate ()
        {
            // At zero or below, the tick cancels its handle and reports End with the time
            // formatted as "00:00:00" for zero.
            if (SurplusTime <= 0)
            {
                timerh.Cancel();
                state = State.End;
                currstates = State.End;
                cback.onBack(GetTimeSpan(SurplusTime), state, mode);

            }
            else
            {
                currstates = State.Started;
                cback.onBack(GetTimeSpan(SurplusTime), state, mode);
                SurplusTime--;
            }
            // Checked after the decrement. A tick that starts at 6 reports "00:00:06", drops to 5,
            // then immediately sends an extra GAMEREPORT callback with "00:00:05".
            if (SurplusTime == 5)
            {
                cback.onBack(GetTimeSpan(SurplusTime), State.GAMEREPORT, mode);
            }
        }, (int)SurplusTime, 1f, timerh);
    }



}
