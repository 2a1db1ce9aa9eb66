/*
 * Holds the music volume, the sound-effect volume and the screen-shake switch in static fields,
 * and stores them in a three-byte file: the two volumes, then shake as 1 or 0.
 */
using com.brabenor.tool;
using UnityEngine;

/// <summary>
/// 游戏设置
/// </summary>
public static class GameOption{

    private const string file = "options";

    public static int bgm = 100;
    public static int sfx = 100;
    public static bool shake = true;

    /// <summary>
    /// 读取设置
    /// </summary>
    public static void ReadOption()
    {
        
        byte[] all = FileAccess.ReadFile(file);
       

        if (all != null)
        {
            // Expects at least two bytes. A missing file keeps the defaults, and a two-byte file
            // leaves shake unchanged.
            bgm = all[0];
            sfx = all[1];
            if (all.Length >= 3)
            {
                shake = all[2] == 1;
            }
        }

       
    }

    /// <summary>
    /// 保存设置
    /// </summary>
    public static void SaveOption()
    {
        byte[] all = new byte[3];
        all[0] = (byte)bgm;
        all[1] = (byte)sfx;
        all[2] = (byte)(shake?1:0);
        com.brabenor.tool.FileAccess.WriteFile(file, all);
    }
}
