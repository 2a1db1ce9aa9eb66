using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Follows a chain of Bezier segments (2 to 4 points each, each with its own speed), every one
/// starting where the last ended. Points are sampled as ActionFishMoveBezier does, so each
/// segment keeps its speed. Without rotate the fish keeps angle 0 instead of turning to its path.
/// </summary>
public class ActionScene8FishMove : ActionFishMoveBezier
{
    bool rotate_;

    public ActionScene8FishMove(bool rotate, params BezierPointData[] bcd_s)
        : base(Action_fish_move.Null_Path_ID, 0, 1f, Vector2.zero, Vector2.zero, Vector2.zero)
    {
        rotate_ = rotate;
        move_points_ = new List<MovePoint>();
        for (int i = 0; i < bcd_s.Length; i++)
        {
            BezierPointData bpd = bcd_s[i];
            Vector2[] points = new Vector2[bpd.count];
            points[0] = bpd.start;
            points[bpd.count - 1] = bpd.end;
            if (bpd.count > 2) points[1] = bpd.lerp1;
            if (bpd.count > 3) points[2] = bpd.lerp2;
            Action_fish_move.BuildBezier2(bpd.path_id, bpd.path_type, points, bpd.count, ref move_points_,
                bpd.fish_speed * 0.033333335f * Action_fish_move.Bezier_Fix2, Action_fish_move.Bezier_Fix2, i == 0);
        }
        if (bcd_s.Length > 0)
        {
            start_ = bcd_s[0].start;
            end_ = bcd_s[bcd_s.Length - 1].end;
        }
        position_ = start_;
        duration_ = 0.033333335f * move_points_.Count * Action_fish_move.Bezier_Fix2;
        angle_ = rotate_ && move_points_.Count > 0 ? move_points_[0].angle_ : 0;
    }

    public override void Update(float time)
    {
        base.Update(time);
        if (!rotate_)
        {
            angle_ = 0;
        }
    }
}
