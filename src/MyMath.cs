/*
 * Static helpers for a 1280 by 720 NGUI layout: scaling touch, mouse and world points from the
 * UICamera pixel size and flipping y, bounds checks, degree and radian conversion, and wrapping
 * angles into 0 to 360. Angles can also be bucketed into 60 or 12 clockwise sectors starting at
 * 90, and the sector functions rely on AngleConvert and AngleLimit. The nested line and circle
 * classes let LinearCross intersect y = kx + c with a circle.
 */
using UnityEngine;

public class MyMath
{

    //毫秒数转换为秒数（向上取整）
    public static int MillisecondToSecond(int millisecond)
    {
        // Rounds up, so 1500 gives 2 and 1000 gives 1, while -1500 gives -1.
        return Mathf.CeilToInt(millisecond / 1000f);
    }

    public static int IntValueTest(int value, bool uInt = false)
    {
        //够得上整数最大值就整数最大值；uInt小于0，为0；
        if (value > int.MaxValue)
        {
            value = int.MaxValue;
        }
        else if (uInt)
        {
            if (value < 0)
            {
                value = 0;
            }
        }
        return value;
    }

    public static float ToChangTenThousand(float value, int decimal_num = 0)
    {
        float num = value;
        // Values below 10000 pass through unchanged.
        if (value >= 10000)
        {
            if (decimal_num >= 0 && decimal_num <= 4)
            {
                // Divides by 10000 and keeps decimal_num digits, cutting the rest. For example,
                // 123456 with decimal_num 1 scales by 0.1 cubed to 123.456, floors to 123, then
                // times 0.1 gives 12.3.
                num = Mathf.FloorToInt(value * Mathf.Pow(0.1f, 4 - decimal_num)) * Mathf.Pow(0.1f, decimal_num);
            }
            else
            {
                // A decimal_num outside 0 to 4 divides by 10000 with no truncation.
                num = value * Mathf.Pow(0.1f, 4);
            }
        }

        return num;
    }

    //大于万元
    public static bool GreaterThanTenThousand(float money)
    {
        if (money >= 10000)
        {
            return true;
        }
        return false;
    }

    //将Touch坐标转化为NGUI坐标
    public static Vector2 TouchToNGUIPos(Vector2 vect2)
    {
        // Scales from the camera's pixel size to 1280 by 720, then flips y so that 0 is at the
        // top. On a 1920 by 1080 screen, touch (960, 270) becomes (640, 180) and then (640, 540).
        float fWidthRate = 1280f / UICamera.currentCamera.pixelWidth;
        float fHeightRate = 720f / UICamera.currentCamera.pixelHeight;

        Vector3 vect3 = new Vector3(vect2.x, vect2.y, 0);
        vect3.x *= fWidthRate;
        vect3.y *= fHeightRate;
        vect3.y = 720f - vect3.y;
        return vect3;
    }

    //将Mouse坐标转化为NGUI坐标
    public static Vector2 MouseToNGUIPos(Vector3 vect3)
    {
        // Same scaling and flip as TouchToNGUIPos, and the Vector2 return drops z.
        float fWidthRate = 1280f / UICamera.currentCamera.pixelWidth;
        float fHeightRate = 720f / UICamera.currentCamera.pixelHeight;
        vect3.x *= fWidthRate;
        vect3.y *= fHeightRate;
        vect3.y = 720f - vect3.y;
        return vect3;
    }

    //返回NGUI坐标
    public static Vector3 WorldToNGUIPos(Vector3 vect3)
    {
        Vector3 vect = UICamera.currentCamera.WorldToScreenPoint(vect3);

        float fWidthRate = 1280f / UICamera.currentCamera.pixelWidth;
        float fHeightRate = 720f / UICamera.currentCamera.pixelHeight;

        // Unlike the touch and mouse helpers, y is scaled but not flipped, and z keeps the depth
        // that WorldToScreenPoint returned.
        vect.x *= fWidthRate;
        vect.y *= fHeightRate;

        return vect;
    }

    public static float max(float a, float b)
    {
        return (a > b) ? a : b;
    }
    public static int max(int a, int b)
    {
        return (a > b) ? a : b;
    }
    /// <summary>
    ///  判断一个坐标是否在UI界面中
    /// </summary>
    /// <param name="position">待判断的坐标,当前只考虑2D</param>
    /// <param name="sweek">误差,当值为0时,若坐标在界面边缘认为不在界面内</param>
    public static bool InsideScreen(Vector2 position, float sweek = 0f) 
    {
        // Edges count as inside: with sweek 5, x may run from 5 to 1275 and y from 5 to 715.
        if (position.x >= sweek && position.x <= 1280f - sweek && position.y >= sweek && position.y <= 720f - sweek)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取两个坐标之间的距离
    /// </summary>
    public static float Distance(Vector2 start_pos, Vector2 end_pos)
    {
        return Mathf.Sqrt((end_pos.x-start_pos.x)*(end_pos.x - start_pos.x) + (end_pos.y - start_pos.y) * (end_pos.y - start_pos.y));
    }
    /// <summary>
    /// 将Unity上的坐标转化UI坐标，注，输入为Vector3，返回为Vector2
    /// </summary>
    public static Vector2 ConvertToUI(Vector3 vect3)
    {
        Vector2 vect2 = Vector2.zero;
        vect2.x = vect3.x;
        // Mirrors y within the 720-high space, so y 100 becomes 620, and applying the flip twice
        // gives back the original.
        vect2.y = 720f - vect3.y;
        return vect2;
    }
    /// <summary>
    /// 将Unity上的坐标转化UI坐标，注，输入为Vector2，返回为Vector3
    /// </summary>
    public static Vector3 ConvertToUI(Vector2 vect2)
    {
        Vector3 vect3 = Vector3.zero;
        vect3.x = vect2.x;
        vect3.y = 720f - vect2.y;
        return vect3;
    }

    /// <summary>
    /// 将Unity上的坐标转化UI坐标，注，输入和返回均为Vector2
    /// </summary>
    public static Vector2 ConvertToNGUI(Vector2 vect2)
    {
        Vector2 vect3 = Vector2.zero;
        vect3.x = vect2.x;
        vect3.y = 720f - vect2.y;
        return vect3;
    }
    /// <summary>
    /// 角度转弧度（取反）
    /// </summary>
    public static float UNITY_TO_RADIANS(float angle)
    {
        // Negates the result, so 90 gives -pi/2; RADIANS_TO_UNITY undoes it.
        return -DEGREES_TO_RADIANS(angle);
    }
    /// <summary>
    /// 弧度转角度
    /// </summary>
    public static float RADIANS_TO_UNITY(float angle)
    {
        return -RADIANS_TO_DEGREES(angle);
    }
    /// <summary>
    /// 弧度转角度rad to 
    /// </summary>
    public static float RADIANS_TO_DEGREES(float angle)
    {
        return angle * 180f / Mathf.PI;
    }
    /// <summary>
    /// 角度转弧度 
    /// </summary>
    public static float DEGREES_TO_RADIANS(float angle)
    {
        return angle * Mathf.PI / 180f;
    }
    /// <summary>
    /// 获取一点相对另一点的下的角度（-180到180）
    /// </summary>
    public static float GetATansAngle(Vector3 fixedpoint, Vector3 ativepoint)
    {

        // Only x and y are used. Atan2 keeps the result in -180 to 180, so an active point
        // straight above gives 90 and one straight left gives 180.
        float y = ativepoint.y - fixedpoint.y;
        float x = ativepoint.x - fixedpoint.x;
        return Mathf.Atan2(y, x) * 180 / Mathf.PI;
    }

    /// <summary>
    /// 平方距离计算 
    /// </summary>
    public static float CalcDistanceSquare(float x1, float y1, float x2, float y2)
    {
        float dx = (x1 - x2);
        float dy = (y1 - y2);
        return (dx * dx + dy * dy);
    }

    /// <summary>
    /// 计算 p1 到p2的方位角（负角度）
    /// </summary>
    public static float CalcAngle(float x1, float y1, float x2, float y2)
    {
        float dd = CalcDistanceSquare(x1, y1, x2, y2);
        if (dd == 0)
        {
            //point and center is same point.angle is 0
            return 0f;
        }
        // Acos of the x difference over the distance gives 0 to pi. When p1 lies below p2 the
        // angle becomes 2pi minus it, then a quarter turn is added, so results fall in radians
        // from pi/2 up to 5pi/2. For example, p1 (0,1) and p2 (0,0) give pi/2, then pi.
        float cosax = (x1 - x2) / Mathf.Sqrt(dd);
        float angle = Mathf.Acos(cosax);
        if (y1 < y2)
        {
            // big y is angle(1,pi * 2)
            angle = Mathf.PI - angle + Mathf.PI;
        }
        angle = angle + (Mathf.PI / 2f);
        return angle;
    }
    /// <summary>
    /// 判断一度角是否在某两个度数间
    /// </summary>
    public static bool AngleLimit(float angle, float minAngle, float maxAngle)
    {
        angle = MyMath.AngleConvert(angle);
        float nowAngle = MyMath.AngleConvert(minAngle);
        float nowMax = MyMath.AngleConvert(maxAngle);
        // When the wrapped min exceeds the wrapped max, the range crosses 0, so 350 to 10 accepts
        // 355 and 5. Otherwise both ends are exclusive, and equal ends accept nothing.
        if (nowAngle > nowMax)
        {
            if (angle >= 0 && angle < nowMax || angle <= 360 && angle > nowAngle)
                return true;
        }
        else
        {
            if (nowAngle < nowMax && angle > nowAngle && angle < nowMax)
                return true;
        }
        return false;
    }

    /// <summary>
    /// 角度转换方法
    /// </summary>
    public static float AngleConvert(float Angle)
    {
        float newAngle = Angle;
        // Negative angles add whole turns: -30 gives 330, and -390 has round 1, giving 720 - 390 =
        // 330. Angles of 360 and up drop whole turns, so 725 gives 5.
        int round = Mathf.Abs(Mathf.CeilToInt(Angle / 360f));
        if (Angle < 0)
            newAngle = 360f + round * 360f - Mathf.Abs(Angle);
        else if (Angle >= 360)
            newAngle = Angle - Mathf.FloorToInt(Angle / 360f) * 360f;
        return newAngle;
    }

    public static int SixtyPointAngle(float Angle)
    {
        // Walks 6-degree sectors clockwise from 90: sector 0 is 84 to 90, sector 1 is 78 to 84,
        // and the one ending at 0 starts at 354 after wrapping. An angle exactly on a boundary
        // matches no sector and falls through to 0.
        int pointCount = 60;
        float perAngle = 360 / pointCount;
        float posAngle = 90;
        float oldAngle = posAngle;
        bool isStart = false;

        for (int i = 0; i < pointCount; i++)
        {
            if (isStart && oldAngle == posAngle)
                break;
            float startAngle = oldAngle - perAngle;
            float endAngle = oldAngle;
            startAngle = MyMath.AngleConvert(startAngle);
            endAngle = MyMath.AngleConvert(endAngle);
            if (MyMath.AngleLimit(Angle, startAngle, endAngle))
            {
                return i;
            }
            isStart = true;
            oldAngle = startAngle;
        }
        return 0;
    }

    public static int TwelvePointAngle(float Angle)
    {
        // Same walk with 30-degree sectors: 0 is 60 to 90, 1 is 30 to 60 and 3 is 330 to 360, so
        // 45 gives 1.
        int pointCount =12;
        float perAngle = 360 / pointCount;
        float posAngle = 90;
        float oldAngle = posAngle;
        bool isStart = false;

        for (int i = 0; i < pointCount; i++)
        {
            if (isStart && oldAngle == posAngle)
                break;
            float startAngle = oldAngle - perAngle;
            float endAngle = oldAngle;
            startAngle = MyMath.AngleConvert(startAngle);
            endAngle = MyMath.AngleConvert(endAngle);
            if (MyMath.AngleLimit(Angle, startAngle, endAngle))
            {
                return i;
            }
            isStart = true;
            oldAngle = startAngle;
        }
        return 0;
    }


    /// <summary>
    /// 线性方程
    /// </summary>
    public class LinearEquation
    {
        /// <summary>
        /// Line y = k*x + c, where k is the slope and c the y intercept.
        /// </summary>
        float k;
        float c;
        public LinearEquation(Vector2 point1, Vector2 point2)
        {
            // The two points need different x, since the slope divides by their x difference.
            k = (point2.y - point1.y) / (point2.x - point1.x);
            c = point2.y - k * point2.x;
        }
        public LinearEquation(Vector2 point, float k)
        {
            this.k = k;
            c = point.y - k * point.x;
        }
        public LinearEquation(float c, Vector2 point)
        {
            this.c = c;
            // Line through (0, c) and point, so point.x must be nonzero.
            k = (point.y - this.c) / point.x;
        }
        public float EquationK
        {
            get { return k; }
        }
        public float EquationC
        {
            get { return c; }
        }
    }

    public class CircleEquation
    {
        /// <summary>
        /// Circle (x - a)^2 + (y - b)^2 = r^2, with centre (a, b) and radius r.
        /// </summary>
        float r;
        float a;
        float b;
        public CircleEquation(float r, float a, float b)
        {
            this.r = r;
            this.a = a;
            this.b = b;
        }

        public Vector2 LinearCross(LinearEquation linear, Vector2 pos)
        {
            // Substituting y = kx + c into the circle gives A x^2 + B x + C = 0. For example, the
            // unit circle at the origin and the line y = 0 give A 1, B 0 and C -1, with roots 1
            // and -1.
            float A = linear.EquationK * linear.EquationK + 1;
            float B = 2 * (linear.EquationK * linear.EquationC - linear.EquationK * b - a);
            float C = a * a + (linear.EquationC - b) * (linear.EquationC - b) - r * r;

            Vector2 v1 = Vector2.zero;
            Vector2 v2 = Vector2.zero;
            v1.x = (-B + Mathf.Sqrt(B * B - 4 * A * C)) / (2 * A);
            // Each y is taken from the line equation at its root x.
            v1.y = linear.EquationK * v1.x + linear.EquationC;
            v2.x = (-B - Mathf.Sqrt(B * B - 4 * A * C)) / (2 * A);
            v2.y = linear.EquationK * v2.x + linear.EquationC;
            // The intersection nearer pos is returned, so pos (2, 0) in that example picks (1, 0).
            // If the line misses the circle, the square root is NaN and both points come out NaN.
            return Vector2.Distance(pos, v1) < Vector2.Distance(pos, v2) ? v1 : v2;
        }
    }
}
