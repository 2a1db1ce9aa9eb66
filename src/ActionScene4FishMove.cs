using UnityEngine;

/// <summary>
/// Scene 4 rings: the scene 3 motion, turning the other way for a mirrored seat.
/// </summary>
public class ActionScene4FishMove : ActionScene3FishMove
{
    public ActionScene4FishMove(Vector2 center, float radius, float rotate_duration, int start_angle, int rotate_angle, float move_duration, float fish_speed, bool mirror)
        : base(center, radius, rotate_duration, start_angle, mirror ? -rotate_angle : rotate_angle, move_duration, fish_speed)
    {
    }
}
