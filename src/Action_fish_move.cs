/*
 * 功能描述:鱼的运动轨迹计算,从Action那里分出来的
 */

using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Holds one sampled point of a fish path: a position plus a heading in the integer angle units
/// that MathFix.Angle returns. BuildBezier fills lists of these, and ActionFishMoveBezier
/// interpolates between neighbouring entries.
/// </summary>
public class MovePoint
{
#region ================ public

/// <summary>
/// 角度
/// </summary>
public int angle_;
/// <summary>
/// Starts out as (0,0). The field is a Vector2 struct, so assigning it from another MovePoint
/// copies the coordinates rather than sharing them.
/// </summary>
public Vector2 position_ = new Vector2();
#endregion // public

#region ================ public methods

public MovePoint()
{
  angle_ = 0;
}

public MovePoint(Vector2 position, int angle)
{
  position_ = position;
  angle_ = angle;
}

public void Dispose()
{
}
#endregion // public method
}

/// <summary>
/// Samples Bezier curves into point lists. Powers come from a lookup table and binomial
/// coefficients from a factorial table; both tables are built lazily on first use.
/// </summary>
static public class Action_fish_move
{
    /// <summary>
    /// Holds factorials 0! to 4!, so Combination accepts a count of at most 4. BuildBezier only
    /// ever asks for counts of 1 to 3.
    /// </summary>
    const int FactorialTableSize = 5;
    /// <summary>
    /// 计算阶乘的辅助
    /// </summary>
    private static int[] FactorialTable;
    //鱼
    const int FactorialTableSize2 = 5;
    /// <summary>
    /// bezier修正值
    /// </summary>
    public const float Bezier_Fix = 10f;
    public const int PowTableSize = 99;
    /// <summary>
    /// Jagged table where powertable[p][i] is (i * 0.01010101)^p, for p from 0 to 4 and i from 0 to
    /// 98. InitPowerTable and InitPowerTable2 both assign this same field, so whichever runs first
    /// builds the table used by both GetPow and GetPow2.
    /// </summary>
    unsafe public static float[][] powertable;
    //鱼

    public const float Bezier_Fix2 = 10f;
    public const int PowTableSize2 = 99;
    /// <summary>
    /// Sentinel path id meaning "do not cache". GetDicID passes it through unchanged, and
    /// BuildBezier skips both the cache lookup and the cache insert for it.
    /// </summary>
    public const int Null_Path_ID = -10242234;

    /// <summary>
    /// Cache of sampled paths, keyed by GetDicID. A stored list is handed back by reference to
    /// every later caller with the same key.
    /// </summary>
    private static Dictionary<int, List<MovePoint>> dic_bezier = new Dictionary<int, List<MovePoint>>();

    /// <summary>
    /// Both InitTables and InitTables2 fill the shared FactorialTable. Combination and Combination2
    /// only call them while that table is still null.
    /// </summary>
    private static void InitTables()
    {
        FactorialTable = new int[FactorialTableSize];
        for (int i = 0; i < FactorialTableSize; ++i)
        {
            FactorialTable[i] = Factorial(i);
        }
    }

    private static void InitTables2()
    {
        FactorialTable = new int[FactorialTableSize2];
        for (int i = 0; i < FactorialTableSize2; ++i)
        {
            FactorialTable[i] = Factorial(i);
        }
    }

    private static void InitPowerTable()
    {
        powertable = new float[FactorialTableSize][];
        // 0.01010101 is about 1/99, so row entries step from 0 up to roughly 98/99.
        float table_round = 0.01010101f;
        for (int j = 0; j < FactorialTableSize; ++j)
        {
            powertable[j] = new float[PowTableSize];
            for (int i = 0; i < PowTableSize; ++i)
            {
                powertable[j][i] = Pow(i * table_round, j);
            }
        }
    }
    private static void InitPowerTable2()
    {
        powertable = new float[FactorialTableSize2][];
        float table_round = 0.01010101f;
        for (int j = 0; j < FactorialTableSize2; ++j)
        {
            powertable[j] = new float[PowTableSize2];
            for (int i = 0; i < PowTableSize2; ++i)
            {
                powertable[j][i] = Pow(i * table_round, j);
            }
        }
    }
    /// <summary>
    /// 辅助计算函数（效率低）
    /// </summary>
    /// <param name="t"></param>
    /// <param name="p"></param>
    /// <returns></returns>
    internal static float Pow(float t, int p)
    {
        float floatResult = 1f;
        for (int i = p; i > 0; --i)
        {
            floatResult *= t;
        }
        return floatResult;
    }
    /// <summary>
    /// 辅助计算函数（效率高）
    /// </summary>
    /// <param name="t"></param>
    /// <param name="p"></param>
    /// <returns></returns>
    unsafe internal static float GetPow(float t, int p)
    {
        if (powertable == null)
        {
            InitPowerTable();
        }
        // The int cast truncates toward zero, and the clamp catches t below 0 or at 1 and above,
        // which the 1 - t argument in BuildBezier can produce.
        int index = (int)(t * PowTableSize);
        index = Mathf.Clamp(index, 0, PowTableSize - 1);
        return powertable[p][index];
    }

    unsafe internal static float GetPow2(float t, int p)
    {
        if (powertable == null)
        {
            InitPowerTable2();
        }
        int index = (int)(t * PowTableSize2);
        index = Mathf.Clamp(index, 0, PowTableSize2 - 1);
        return powertable[p][index];
    }

    /// <summary>
    /// 辅助计算函数
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    internal static int Factorial(int number)
    {
        int s = 1;
        int c = number;
        for (int i = 0; i < number; ++i)
        {
            s *= c;
            c--;
        }
        return s;
    }
        /// <summary>
    /// 辅助计算函数
    /// </summary>
    /// <param name="count"></param>
    /// <param name="r"></param>
    /// <returns></returns>
    internal static int Combination(int count, int r)
    {
        if (FactorialTable == null)
        {
            InitTables();
        }
        return FactorialTable[count] / (FactorialTable[r] * FactorialTable[count - r]);
    }

    internal static int Combination2(int count, int r)
    {
        if (FactorialTable == null)
        {
            InitTables2();
        }
        return FactorialTable[count] / (FactorialTable[r] * FactorialTable[count - r]);
    }


    /// <summary>
    /// 计算两个点之间的距离
    /// </summary>
    internal static float CalcDistance(float x1,
                                     float y1,
                                     float x2,
                                     float y2)
    {
        // Plain Euclidean distance. For example, (0,0) to (3,4) gives 5.
        return Mathf.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
    }


    /// <summary>
    /// Packs the path id into bits 20 and up, the path type into bits 15 and up, and the distance
    /// in 1/32 units into the low bits. For example, id 2, type 1 and distance 3.3 give 2097152 +
    /// 32768 + 105 = 2129925.
    /// </summary>
    private static int GetDicID(int path_id, int path_type, float distance)
    {
        if (path_id == Null_Path_ID)
        {
            return Null_Path_ID;
        }
        else
        {
            return (path_id << 20) + (path_type << 15) + ((int)(distance * 32));
        }
    }

    /// <summary>
    /// 构建Bezier
    /// </summary>
    /// <param name="path_id">路径ID</param>
    /// <param name="path_type">线路类型（两个岸边的线路也包括在内)</param>
    /// <param name="points">关键点</param>
    /// <param name="points_count">总个关键点数</param>
    /// <param name="move_points">最终结果</param>
    /// <param name="distance">最小距离，小于此值则生成的路径点相邻结果会被跳过</param>
    /// <param name="bezier_fix">bezier曲线修正值，越大精度越低，越赶路</param>
    /// <param name="add_first"></param>
    internal static void BuildBezier(int path_id,
                                   int path_type,
                                   Vector2[] points,
                                   int points_count,
                                   ref List<MovePoint> move_points,
                                   float distance,
                                   float bezier_fix,
                                   bool add_first = true)
    {
        // Only quadratic (3 points) and cubic (4 points) curves, or a straight line from 2 points,
        // are sampled. Any other count leaves move_points untouched.
        if (points_count < 2 || points_count > 4)
        {
            return;
        }
        int dic_id = GetDicID(path_id, path_type, distance);
        if (dic_id != Null_Path_ID && dic_bezier.ContainsKey(dic_id) == true)
        {
            // On a cache hit the caller's list is replaced by the cached instance. Entries added
            // to it or changes to its points then show up for every later caller with the same
            // key.
            move_points = dic_bezier[dic_id];
            return;
        }
        var first_point = new MovePoint(points[0], 0);
        if (add_first)
        {
            // If add_first is false, the caller's list must already hold at least one point. The
            // distance test below reads its last entry.
            move_points.Add(first_point);
        }
        int p = 0;
        float t = 0f;
        int k = points_count - 1;
        float d = 0f;
        var temp = new MovePoint();
        int step = 0;
        // Samples t from 0 with step 0.001 * bezier_fix. With Bezier_Fix = 10 the step is 0.01,
        // giving about 100 samples; t = 1 itself is never evaluated.
        for (; t < 1f; t += 0.001f * bezier_fix)
        {
            temp.position_.x = 0f;
            temp.position_.y = 0f;
            for (p = 0; p <= k; ++p)
            {
                // Bernstein weight C(k,p) * t^p * (1-t)^(k-p), summed over all control points to
                // get the curve point at t.
                d = GetPow(t, p) * GetPow(1 - t, k - p) * Combination(k, p);
                temp.position_.x += points[p].x * d;
                temp.position_.y += points[p].y * d;
                step++;
            }
            var last_point = move_points[move_points.Count - 1];
            d = CalcDistance(last_point.position_.x,
                             last_point.position_.y,
                             temp.position_.x,
                             temp.position_.y);
            // A sample is kept only once it lies at least distance away from the last kept point.
            // This spaces stored points roughly evenly along the curve however the curve parameter
            // speeds up or slows down.
            if (d >= distance)
            {
                // The heading is taken from the previous kept point to this one, so each stored
                // angle is the direction of travel into that point.
                temp.angle_ = MathFix.Angle(last_point.position_.x,
                                            last_point.position_.y,
                                            temp.position_.x,
                                            temp.position_.y);
                // A fresh MovePoint is stored because temp is reused on every iteration; adding
                // temp itself would make all entries share one object.
                var p_temp = new MovePoint();
                p_temp.position_ = temp.position_;
                p_temp.angle_ = temp.angle_;
                move_points.Add(p_temp);
            }
        }
        if (move_points.Count > 1)
        {
            // The first point has no predecessor to give it a heading, so it copies the heading of
            // the second point.
            move_points[0].angle_ = move_points[1].angle_;
        }
        if (dic_id != Null_Path_ID)
        {
            dic_bezier.Add(dic_id, move_points);
        }
    }

    /// <summary>
    /// Same sampling as BuildBezier, but it never reads or writes the cache and uses the
    /// GetPow2/Combination2 helpers.
    /// </summary>
    internal static void BuildBezier2(int path_id,
                                   int path_type,
                                   Vector2[] points,
                                   int points_count,
                                   ref List<MovePoint> move_points,
                                   float distance,
                                   float bezier_fix,
                                   bool add_first = true)
    {
        if (points_count < 2 || points_count > 4)
        {
            return;
        }

        var first_point = new MovePoint(points[0], 0);
        if (add_first)
        {
            move_points.Add(first_point);
        }
        int p = 0;
        float t = 0f;
        int k = points_count - 1;
        float d = 0f;
        var temp = new MovePoint();
        int step = 0;
        for (; t < 1f; t += 0.001f * bezier_fix)
        {
            temp.position_.x = 0f;
            temp.position_.y = 0f;
            for (p = 0; p <= k; ++p)
            {
                d = GetPow2(t, p) * GetPow2(1 - t, k - p) * Combination2(k, p);
                temp.position_.x += points[p].x * d;
                temp.position_.y += points[p].y * d;
                step++;
            }
            var last_point = move_points[move_points.Count - 1];
            d = CalcDistance(last_point.position_.x,
                             last_point.position_.y,
                             temp.position_.x,
                             temp.position_.y);
            if (d >= distance)
            {
                temp.angle_ = MathFix.Angle(last_point.position_.x,
                                            last_point.position_.y,
                                            temp.position_.x,
                                            temp.position_.y);
                var p_temp = new MovePoint();
                p_temp.position_ = temp.position_;
                p_temp.angle_ = temp.angle_;
                move_points.Add(p_temp);
            }
        }
        if (move_points.Count > 1)
        {
            move_points[0].angle_ = move_points[1].angle_;
        }

    }
}

/// <summary>
/// Base for fish movement actions. FishMoveTo predicts where the fish will be a given number of
/// seconds from now without changing its state; this base version returns the origin.
/// </summary>
public class ActionFishMove : MyActionInterval
{
    public ActionFishMove(float duration)
        : base(duration)
    {
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    public virtual Vector2 FishMoveTo(float elapsed)
    {
        return Vector2.zero;
    }
}

/// <summary>
/// Moves in a straight line at constant speed. Update receives the normalized progress time and
/// places the fish at start + delta * time.
/// </summary>
public class ActionFishMoveLinear : ActionFishMove
{
    protected Vector2 start_;
    protected Vector2 end_;
    protected Vector2 delta_;

    protected float fish_speed_;

    public ActionFishMoveLinear(float fish_speed,
                                  Vector2 start,
                                  Vector2 end)
        : base(0)
    {

        start_ = start;
        end_ = end;
    fish_speed_ = fish_speed;
    position_ = start_;
    delta_ = end_ - start_;
    float d = Mathf.Sqrt(delta_.x * delta_.x + delta_.y * delta_.y);
    angle_ = MathFix.Angle(delta_.x, delta_.y);
    // Duration is path length over speed. For example, going from (0,0) to (300,400) at speed 100
    // gives length 500 and duration 5.
    duration_ = d / fish_speed_;
  }

  public override void Dispose() 
  {
    base.Dispose();
  }

  /// <summary>
  /// Recomputes delta, angle and duration from the current fields before base.Start, so changes to
  /// start_, end_ or fish_speed_ after construction take effect.
  /// </summary>
  public override void Start()
    {
        position_ = start_;
        delta_ = end_ - start_;
        float d = Mathf.Sqrt(delta_.x * delta_.x + delta_.y * delta_.y);
        angle_ = MathFix.Angle(delta_.x, delta_.y);
        duration_ = d / fish_speed_;

        base.Start();
  }

  public override void Update(float time)
  {
    position_.x = start_.x + delta_.x * time;
    position_.y = start_.y + delta_.y * time;
  }

  public override Vector2 FishMoveTo(float elapsed)
  {
    // Converts the already elapsed time plus the look-ahead into a progress fraction capped at 1,
    // so predictions past the end return the end point.
    float time = Mathf.Min(1.0f, (elapsed_ + elapsed) / duration_);
    return new Vector2(start_.x + delta_.x * time,
                        start_.y + delta_.y * time);
  }
}

/// <summary>
/// Follows a precomputed quadratic or cubic Bezier point list. It interpolates position and heading
/// between neighbouring points according to progress.
/// </summary>
public class ActionFishMoveBezier : ActionFishMove
{

  protected Vector2 start_;
  protected Vector2 end_;
  protected Vector2 control1_;
  protected Vector2 control2_;

  protected float fish_speed_;

  protected List<MovePoint> move_points_ = new List<MovePoint>();

  public ActionFishMoveBezier(int path_id, int path_type, float fish_speed, Vector2 start, Vector2 c1, Vector2 end)
            : base(0)
    {
    start_ = start;
    end_ = end;
    control1_ = c1;
    fish_speed_ = fish_speed;
    position_ = start_;
    Vector2[] bezier_points = new Vector2[3] { start, c1, end };
    //Sym时间帧，1帧约0.033，除以鱼的速度，再除2，似乎效果差不多
    Action_fish_move.BuildBezier(path_id,
                       path_type,
                       bezier_points,
                      3,
                       ref move_points_,
                      (fish_speed_ * 0.033333335f * Action_fish_move.Bezier_Fix),
                      Action_fish_move.Bezier_Fix);
    // BuildBezier spaces points by fish_speed * 0.0333 * 10 (about fish_speed/3), and here each
    // point gets 0.0333 * 10 (about 1/3) seconds. Together these make the fish cover roughly
    // fish_speed units per second.
    duration_ = 0.033333335f * move_points_.Count * Action_fish_move.Bezier_Fix;
  }

  public ActionFishMoveBezier(int path_id, int path_type, float fish_speed, Vector2 start, Vector2 c1, Vector2 c2, Vector2 end)
    : base(0)
  {
    start_ = start;
    end_ = end;
    control1_ = c1;
    control2_ = c2;
    fish_speed_ = fish_speed;
    position_ = start_;
    Vector2[] bezier_points = new Vector2[4] { start, c1, c2, end };
    //Sym时间帧，1帧约0.033，除以鱼的速度，再除2，似乎效果差不多
    Action_fish_move.BuildBezier(path_id,
                       path_type,
                       bezier_points,
                      4,
                       ref move_points_,
                      (fish_speed_ * 0.033333335f * Action_fish_move.Bezier_Fix),
                      Action_fish_move.Bezier_Fix);
    duration_ = 0.033333335f * move_points_.Count * Action_fish_move.Bezier_Fix;
  }
  public override void Dispose()
  {
    base.Dispose();
  }

  public override void Start()
  {
    base.Start();
    position_ = start_;
  }

  public override void Update(float time)
  {

    // Maps progress onto the point list. For example, with 100 points and time 0.257, index_amount
    // is 25.7, so the fish sits 70% of the way from point 25 to point 26.
    float index_amount = time * move_points_.Count;
    int index = Mathf.FloorToInt(index_amount);
    float t_sz = index_amount - index;
    // At time 1 the index would be Count, so it is pulled back to the last point, which is then
    // returned as is.
    if (index >= move_points_.Count)
    {
      index = move_points_.Count - 1;
    }
    if (index < move_points_.Count - 1)
    {
      var p0 = move_points_[index];
      var p1 = move_points_[index + 1];
      position_ = Vector2.Lerp(p0.position_, p1.position_, t_sz);
      int angle0 = p0.angle_;
      int angle1 = p1.angle_;

      // Takes the shorter way round, treating 5760 as a full turn. For example, going from 5700 to
      // 60 gives delta -5640, which becomes 120, so the heading interpolates from 5700 toward 5820
      // instead of sweeping backwards.
      int delta = angle1 - angle0;
      if (delta > 2880)
      {
        delta = delta - 5760;
      }
      else if (delta < -2880)
      {
        delta = delta + 5760;
      }
      angle1 = angle0 + delta;
      angle_ = MathFix.Lerp(angle0, angle1, t_sz);
    }
    else {
      position_ = move_points_[index].position_;
    }
  }

  public override Vector2 FishMoveTo(float elapsed)
  {
    // Uses the same index and fraction mapping as Update, applied to the predicted progress.
    // Heading is not needed for a prediction, so only the position is interpolated.
    float time = Mathf.Min(1.0f, (elapsed_ + elapsed) / duration_);
    float index_amount = time * move_points_.Count;
    int index = Mathf.FloorToInt(index_amount);
    float t_sz = index_amount - index;
    if (index >= move_points_.Count)
    {
      index = move_points_.Count - 1;
    }

    Vector2 pos = new Vector2();
    if (index < move_points_.Count - 1)
    {
      var p0 = move_points_[index];
      var p1 = move_points_[index + 1];
      pos = p0.position_ * (1 - t_sz) + p1.position_ * (t_sz);
    }
    else {
      pos = move_points_[index].position_;
    }
    return pos;
  }
}

/// <summary>
/// Paces back and forth along x between left_pos_.x and right_pos_.x. Each turn reports the new
/// direction through fun. After duration it leaves at three times the speed until IsDone sees it
/// off-screen.
/// </summary>
public class ActionFishPeaMonster : ActionFishMove
{
    private string fish_id;
    Action<string, bool> fun;
    /// <summary>
    /// 速度
    /// </summary>
    protected float fish_speed_;

  protected float dx_;
  protected bool to_left_;

  protected Vector2 start_pos_;
  protected Vector2 left_pos_;
  protected Vector2 right_pos_;

  public ActionFishPeaMonster(float fish_speed,
                       Vector2 start_pos,
                       Vector2 left_pos, 
                       Vector2 right_pos,
                       float duration,
                       bool to_left,
                       string fish_id ,
                       Action<string, bool> fun )
            : base(1f)
    {
        this.fish_id = fish_id;
        this.fun = fun;
    start_pos_ = start_pos;
    left_pos_ = left_pos;
    right_pos_ = right_pos;
    fish_speed_ = fish_speed;
    position_ = start_pos_;
    Vector2 temp = right_pos_ - left_pos_;
    int degree = MathFix.Angle(temp.x, temp.y);
    // dx_ is the x factor from the angle of the left-to-right line, negated when starting toward
    // the left. Its sign gives the current direction.
    dx_ = to_left ? -MathFix.Cos(degree) : MathFix.Cos(degree);
    duration_ = duration;
    to_left_ = to_left;
  }

  public override void Dispose()
  {
    base.Dispose();
  }

  public override bool IsDone()
  {
    // The action counts as done only once the fish is outside the x range -200 to 1480; duration
    // alone does not end it.
    return position_.x < -200 || position_.x > 1480f;
  }

  public override void Start()
  {
    base.Start();
    position_ = start_pos_;
  }

  /// <summary>
  /// Overrides the time step directly. Elapsed time is scaled by speed_, and while it is within
  /// duration the x position is clamped to the bounds and the direction flips at each bound.
  /// </summary>
  public override void Step(float delta_time)
  {
    elapsed_ += (delta_time * speed_);
    if (elapsed_ > duration_)
    {
      position_.x += (fish_speed_ * delta_time * dx_ * speed_ * 3.0f);
    }
    else
    {
      position_.x += (fish_speed_ * delta_time * dx_ * speed_);
      if (position_.x < left_pos_.x)
      {
        position_.x = left_pos_.x;
        dx_ = -dx_;
        to_left_ = !to_left_;
                // Invoked on every bounce with the fish id and the new direction, so fun must not
                // be null once a bound is reached.
                fun(fish_id, to_left_);
            }
      if (position_.x > right_pos_.x)
      {
        position_.x = right_pos_.x;
        dx_ = -dx_;
        to_left_ = !to_left_;
                fun(fish_id, to_left_);

      }
    }
  }

    /// <summary>
    /// Predicts x after elapsed seconds on a copy of position and direction, so the real state and
    /// the callback are untouched.
    /// </summary>
    public override Vector2 FishMoveTo(float elapsed)
    {
        Vector2 pos = position_;
        float dx = dx_;
        if (elapsed_ + elapsed > duration_)
        {
            pos.x += (fish_speed_ * elapsed * dx * speed_ * 3.0f);
            return pos;
        }
        float step_time = 0.033333335f;
        // Simulates whole 1/30 second steps only, so any remainder of elapsed shorter than one
        // step is dropped.
        int move_step = Mathf.FloorToInt(elapsed / step_time);
        while (move_step-- > 0)
        {
            pos.x += (fish_speed_ * step_time * dx * speed_);
            if (pos.x < left_pos_.x){
                // Reflects the overshoot back inside the bounds instead of clamping. For example,
                // with left bound 100 a position of 95 becomes 105.
                pos.x = left_pos_.x + (left_pos_.x - pos.x);
                dx = -dx;
            }
            if (pos.x > right_pos_.x){
                pos.x = right_pos_.x - (pos.x - right_pos_.x);
                dx = -dx;
            }

        }
        return pos;
    }
}
