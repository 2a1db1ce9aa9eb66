/*
 * Packs and unpacks 32-bit ARGB colours, with alpha in the top byte down to blue in the lowest
 * byte. It also converts a packed colour to a Unity Color whose channels run from 0 to 1.
 */
using UnityEngine;

internal sealed class DefineMaths
{
    public static Color ARGB_TO_UnityColor(uint col)
    {
        // For example, 0x80FF0000 gives a = 128/255 ≈ 0.502, r = 1 and g = b = 0.
        float a = GETA(col) / 255f;
        float r = GETR(col) / 255f;
        float g = GETG(col) / 255f;
        float b = GETB(col) / 255f;
        return new Color(r, g, b, a);
    }

    public static uint ARGB(byte a, byte r, byte g, byte b)
    {
        return (((uint)(a) << 24) + ((uint)(r) << 16) + ((uint)(g) << 8) + (uint)b);
    }
    /// <summary>
    /// No mask is needed, because shifting right by 24 leaves only the top byte.
    /// </summary>
    public static uint GETA(uint col) { return (col >> 24); }
    public static uint GETR(uint col) { return ((col >> 16) & 0xff); }
    public static uint GETG(uint col) { return ((col >> 8) & 0xff); }
    public static uint GETB(uint col) { return (col & 0xff); }
    /// <summary>
    /// These setters clear the old channel bits and then add the new byte. The cleared bits are
    /// zero, so the addition behaves like a bitwise OR and never carries into other channels.
    /// </summary>
    public static uint SETA(uint col, byte a) { return ((col & 0x00ffffff) + ((uint)(a) << 24)); }
    public static uint SETR(uint col, byte r) { return ((col & 0xff00ffff) + ((uint)(r) << 16)); }
    public static uint SETG(uint col, byte g) { return ((col & 0xffff00ff) + ((uint)(g) << 8)); }
    public static uint SETB(uint col, byte b) { return ((col & 0xffffff00) + b); }
}
