using System;
using Debug = UnityEngine.Debug;

/// <summary>
/// 用 bit 标识 32位 bool flag 的类.
/// </summary>
public class Flag32<T> where T : struct
{
    private int value = 0;

    /// <summary>
    /// 是否包含 Flag, single 为 true 时包含任一位即可, 为 false 时需完全包含
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public bool HasFlag(T t, bool single=true)
    {
        // t must convert to int. A value outside int range makes Convert.ChangeType throw.
        int i = (int)Convert.ChangeType(t, typeof(int));
        if (single)
        {
            // Any shared bit counts: value 0b0101 with t 0b0110 gives true. With single false the
            // same pair gives false, and t 0 always gives true.
            return (value & i) == 0 ? false : true;
        }
        else
        {
            return (value & i) == i;
        }
    }
    
    /// <summary>
    /// 增加 Flag
    /// </summary>
    /// <param name="t"></param>
    public void AddFlag(T t)
    {
        int i = (int)Convert.ChangeType(t, typeof(int));
        value |= i;
    }

    /// <summary>
    /// 移除 Flag
    /// </summary>
    /// <param name="t"></param>
    public void RemoveFlag(T t)
    {
        int i = (int)Convert.ChangeType(t, typeof(int));
        // Example: value 0b0111 with t 0b0010 leaves 0b0101.
        value &= (~i);
    }


    /// <summary>
    /// 设置 Mask
    /// </summary>
    /// <param name="t"></param>
    public void SetFlag(T t)
    {
        int i = (int)Convert.ChangeType(t, typeof(int));
        // Replaces every bit, unlike AddFlag.
        value = i;
    }

    /// <summary>
    /// 获取标志位
    /// </summary>
    /// <returns></returns>
    public T GetValue()
    {
        return (T)Enum.ToObject(typeof(T), value);
    }

    public T GetFlag(T t)
    {
        int i = (int)Convert.ChangeType(t, typeof(int));
        // Returns the shared bits: value 0b0101 with t 0b0110 gives 0b0100, which may not be a
        // named member.
        return (T)Enum.ToObject(typeof(T), value & i);
    }
}
