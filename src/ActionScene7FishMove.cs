using UnityEngine;

/// <summary>
/// Scene 7 rolling fish: swims from start to c_start in move_duration, then loops rotation_num
/// times on a circle of radius while the circle's centre slides from c_start to c_end over
/// rotation_duration, then swims from c_end to end in move_duration. Up fish loop above the line
/// and down fish below it; a negative radius puts the loops on the other side. The heading
/// follows the motion.
/// </summary>
public class ActionScene7FishMove : ActionFishMove
{
    float radius_;
    int rotation_num_;
    float move_duration_;
    float rotation_duration_;
    int start_angle_;
    int turn_;
    Vector2 start_, end_, c_start_, c_end_;

    public ActionScene7FishMove(bool up, float radius, int rotation_num, float move_duration, float rotation_duration, int start_angle, Vector2 start, Vector2 end, Vector2 c_start, Vector2 c_end)
        : base(move_duration * 2 + rotation_duration)
    {
        radius_ = radius;
        rotation_num_ = rotation_num;
        move_duration_ = move_duration;
        rotation_duration_ = rotation_duration;
        // 1440 points down in view space, so the up fish's loop lies above the centre line.
        start_angle_ = start_angle + (up ? 1440 : -1440);
        turn_ = up ? 1 : -1;
        start_ = start;
        end_ = end;
        c_start_ = c_start;
        c_end_ = c_end;
        position_ = start;
        angle_ = MathFix.Angle(c_start.x - start.x, c_start.y - start.y);
    }

    public override void Update(float time)
    {
        Vector2 pos = Place(time * duration_);
        Vector2 d = pos - position_;
        if (d.x * d.x + d.y * d.y > 0.0001f)
        {
            angle_ = MathFix.Angle(d.x, d.y);
        }
        position_ = pos;
    }

    public override Vector2 FishMoveTo(float elapsed)
    {
        return Place(Mathf.Min(elapsed_ + elapsed, duration_));
    }

    Vector2 Place(float elapsed)
    {
        if (elapsed < move_duration_)
        {
            return Vector2.Lerp(start_, c_start_, elapsed / move_duration_);
        }
        elapsed -= move_duration_;
        if (elapsed < rotation_duration_)
        {
            float t = elapsed / rotation_duration_;
            int a = start_angle_ + Mathf.RoundToInt(turn_ * 5760f * rotation_num_ * t);
            Vector2 c = Vector2.Lerp(c_start_, c_end_, t);
            return new Vector2(c.x + radius_ * (MathFix.Cos(a) - MathFix.Cos(start_angle_)),
                               c.y + radius_ * (MathFix.Sin(a) - MathFix.Sin(start_angle_)));
        }
        return Vector2.Lerp(c_end_, end_, Mathf.Min(1f, (elapsed - rotation_duration_) / move_duration_));
    }
}
