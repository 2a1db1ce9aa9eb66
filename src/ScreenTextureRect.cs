/*
 * Builds an on-screen rectangle for a texture sized for a 1280 by 720 layout. The size is scaled
 * by the current screen's ratio to that layout, the rectangle is centred on a screen point, and
 * its centre is then clamped to stay within the screen.
 */
using UnityEngine;

public class ScreenTextureRect
{
    public static Vector2 ScreenSize =new Vector2(1280, 720); 
    public static Rect GetDrawTextureRect(Vector2 ScreenPoint, Vector2 DrawTextureSize)
    {
        Rect new_rect = new Rect(ScreenPoint.x, ScreenPoint.y, DrawTextureSize.x, DrawTextureSize.y);
        Vector2 vect_rate = CurrScreenRate;
        //基于中心店确定绘制矩形区域
        new_rect.x = ScreenPoint.x - DrawTextureSize.x * vect_rate.x * 0.5f;
        new_rect.y = ScreenPoint.y - DrawTextureSize.y * vect_rate.y * 0.5f;
        new_rect.width = DrawTextureSize.x * vect_rate.x;
        new_rect.height = DrawTextureSize.y * vect_rate.y;

        // The left edge is limited to screen width minus half the scaled width, so the rect may
        // hang half off an edge. On 960 by 540, a 100-wide texture scales to 75, and a point at x
        // 1000 gives x 922.5.
        if (new_rect.x > Screen.width - DrawTextureSize.x * vect_rate.x * 0.5f)
        {
            new_rect.x = Screen.width - DrawTextureSize.x * vect_rate.x * 0.5f;
        }
        else if (new_rect.x < 0 - DrawTextureSize.x * vect_rate.x * 0.5f)
        {
            new_rect.x = 0 - DrawTextureSize.x * vect_rate.x * 0.5f;
        }

        if (new_rect.y > Screen.height - DrawTextureSize.y * vect_rate.y * 0.5f)
        {
            new_rect.y = Screen.height - DrawTextureSize.y * vect_rate.y * 0.5f;
        }
        else if (new_rect.y < 0 - DrawTextureSize.y * vect_rate.y * 0.5f)
        {
            new_rect.y = 0 - DrawTextureSize.y * vect_rate.y * 0.5f;
        }
        return new_rect;
    }

    /// <summary>
    /// 当前的窗体缩放区域，960x540--》960.0/1280.0,540/720.0获得当前缩放的比例 
    /// </summary>
    public static Vector2 CurrScreenRate
    {
        get { return new Vector2(Screen.width / ScreenSize.x, Screen.height / ScreenSize.y); }
    }
}
