using UnityEngine;

/// <summary>
/// Straight boss path. With change_angle the boss turns to its heading like any linear fish;
/// without it the boss stays level and only faces left or right.
/// </summary>
public class ActionFishMoveFoshou : ActionFishMoveLinear
{
    bool change_angle_;

    public ActionFishMoveFoshou(float fish_speed, Vector2 start, Vector2 end, bool change_angle)
        : base(fish_speed, start, end)
    {
        change_angle_ = change_angle;
        Level();
    }

    public override void Start()
    {
        base.Start();
        Level();
    }

    void Level()
    {
        if (!change_angle_)
        {
            angle_ = delta_.x < 0 ? 2880 : 0;
        }
    }
}
