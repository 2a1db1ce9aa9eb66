using UnityEngine;

/// <summary>
/// Scene 3 ring fish: circles center at radius, turning from start_angle by rotate_angle (MathFix
/// units) over rotate_duration, then swims on along its heading at fish_speed for move_duration.
/// The heading is the circle's tangent, so a fish at radius 0 spins in place.
/// </summary>
public class ActionScene3FishMove : ActionFishMove
{
    protected Vector2 center_;
    protected float radius_;
    protected float rotate_duration_;
    protected int start_angle_;
    protected int rotate_angle_;
    protected float fish_speed_;

    public ActionScene3FishMove(Vector2 center, float radius, float rotate_duration, int start_angle, int rotate_angle, float move_duration, float fish_speed)
        : base(rotate_duration + move_duration)
    {
        center_ = center;
        radius_ = radius;
        rotate_duration_ = rotate_duration;
        start_angle_ = start_angle;
        rotate_angle_ = rotate_angle;
        fish_speed_ = fish_speed;
        Update(0f);
    }

    public override void Update(float time)
    {
        position_ = Place(time * duration_, out angle_);
    }

    public override Vector2 FishMoveTo(float elapsed)
    {
        int angle;
        return Place(Mathf.Min(elapsed_ + elapsed, duration_), out angle);
    }

    Vector2 Place(float elapsed, out int angle)
    {
        int a = start_angle_ + Mathf.RoundToInt(rotate_angle_ * Mathf.Min(1f, elapsed / rotate_duration_));
        Vector2 pos = new Vector2(center_.x + radius_ * MathFix.Cos(a), center_.y + radius_ * MathFix.Sin(a));
        angle = (((a + (rotate_angle_ < 0 ? -1440 : 1440)) % 5760) + 5760) % 5760;
        if (elapsed > rotate_duration_)
        {
            float d = fish_speed_ * (elapsed - rotate_duration_);
            pos.x += d * MathFix.Cos(angle);
            pos.y += d * MathFix.Sin(angle);
        }
        return pos;
    }
}
