using UnityEngine;

/// <summary>
/// Keys of the TV remote and game pad: the arrows move, OK/Enter confirms, Back/Escape goes back.
/// </summary>
public static class GamePadUtils
{
    public static bool IsBackKeyDown()
    {
        return Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1);
    }

    public static bool IsConfirmKeyDown()
    {
        return Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.JoystickButton0);
    }

    public static bool IsUpKeyDown()
    {
        return Input.GetKeyDown(KeyCode.UpArrow);
    }

    public static bool IsDownKeyDown()
    {
        return Input.GetKeyDown(KeyCode.DownArrow);
    }

    public static bool IsLeftKeyDown()
    {
        return Input.GetKeyDown(KeyCode.LeftArrow);
    }

    public static bool IsRightKeyDown()
    {
        return Input.GetKeyDown(KeyCode.RightArrow);
    }
}
