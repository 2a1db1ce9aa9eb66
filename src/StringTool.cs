using System;

/// <summary>
/// Text helpers for coin amounts, config texts and countdowns.
/// </summary>
public static class StringTool
{
    /// <summary>
    /// Amounts of 10000 or more are shown in 万 and of 100000000 or more in 亿; with floor false up
    /// to two decimals are kept (123456 gives "12万" or "12.34万").
    /// </summary>
    public static string GetCoinText(this long coin, bool floor = true)
    {
        long abs = Math.Abs(coin);
        if (abs < 10000)
            return coin.ToString();
        if (abs < 100000000)
            return Unit(coin / 10000.0, floor) + "万";
        return Unit(coin / 100000000.0, floor) + "亿";
    }

    public static string GetCoinText(this int coin, bool floor = true)
    {
        return GetCoinText((long)coin, floor);
    }

    private static string Unit(double value, bool floor)
    {
        return floor ? ((long)value).ToString() : (Math.Truncate(value * 100) / 100).ToString("0.##");
    }

    /// <summary>
    /// Turns the escaped line breaks and tabs written in config texts into real ones.
    /// </summary>
    public static string Format(string text)
    {
        if (text == null) return string.Empty;
        return text.Replace("\\n", "\n").Replace("\\t", "\t");
    }

    /// <summary>
    /// Seconds left as whole seconds, rounded up ("3" for 2.2).
    /// </summary>
    public static string GetTimeString(float seconds)
    {
        return ((int)Math.Ceiling(seconds)).ToString();
    }
}
