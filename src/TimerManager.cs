/*
 * Keeps a millisecond clock counted from Awake, estimates the server clock from a sync reply, and
 * counts seconds since the last Reset. TimerSync sets the offset that GetServerTick and
 * GetDelayTick add to local ticks, so until a sync arrives those return plain local time.
 */
using UnityEngine;
using com.brabenor.game.fish;

public class TimerManager : MonoBehaviour
{
    public const int kMaxDiffrence = 2000;

    /// <summary>
    /// 系统启动时间st
    /// </summary>
    int sys_start_time;
    /// <summary>
    /// 服务器生成时间
    /// </summary>
    int server_tick_;

    /// <summary>
    /// 服务器和本地时间的差值
    /// </summary>
    int sc_diffrence_;

    /// <summary>
    /// 同步时间的间隔.
    /// </summary>
    float sync_elapsed_;
    public static TimerManager Instance;
    void Awake()
    {
        Instance = this;        
        sys_start_time = SysCurrTime;
        server_tick_ = GetTickCount();
        sc_diffrence_ = 0;
        sync_elapsed_ = 0.0f;
    }
    /// <summary>
    /// 时间同步
    /// </summary>
    /// <param name="client_tick"></param>
    /// <param name="server_tick"></param>
    public void TimerSync(int client_tick, int server_tick)
    {
        int cur_client_tick = GetTickCount();

        // Assumes the reply took half the round trip. A request sent at 1000 and answered at 1200
        // gives 100, so server tick 5000 becomes 5100 and the offset becomes 5100 - 1200 = 3900.
        int elapsed = (cur_client_tick - client_tick) / 2;

        server_tick_ = server_tick + elapsed;
        sc_diffrence_ = server_tick_ - cur_client_tick;
    }

    public int GetDelayTick(int packet_tick)
    {
        int ret = GetServerTick() - packet_tick;
        // Caps only large delays, at 2000 ms; a packet stamped ahead of the estimated server time
        // yields a negative value that is returned unchanged.
        if (ret >= TimerManager.kMaxDiffrence)
        {
            ret = TimerManager.kMaxDiffrence;
        }
        return ret;
    }

    public int GetServerTick()
    {
        return GetTickCount() + sc_diffrence_;
    }

    void Update()
    {
        sync_elapsed_ += Time.deltaTime;
    }

    public float sync_elapsed()
    {
        return sync_elapsed_;        
    }

    public void Reset()
    {        
        sync_elapsed_ = 0.0f;        
    }

    public void Dispose()
    {

    }

    int GetTickCount()
    {
        int sys_cur_time = SysCurrTime;
        return sys_cur_time - sys_start_time;
    }

    public static int SysCurrTime
    {
        get { return System.Environment.TickCount; }
    }
}
