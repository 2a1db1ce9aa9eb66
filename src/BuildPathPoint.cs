using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Bezier paths in view coordinates (1280x720, y down), kept per XML file. A file holds
/// &lt;Data&gt;&lt;Path id type&gt;&lt;Bezier id speed&gt;&lt;Position x y/&gt;... with 2 to 4
/// positions per Bezier, in the order start, end, then the control points.
/// </summary>
public class BuildPathPoint
{
    public class MovePoint : global::MovePoint
    {
    }

    /// <summary>
    /// One segment; the constructors take start and end before the control points.
    /// </summary>
    public class BezierPointData : global::BezierPointData
    {
        public BezierPointData(int path_id, int path_type, float fish_speed, Vector2 start, Vector2 end)
            : base(path_id, path_type, fish_speed, start, end) { }
        public BezierPointData(int path_id, int path_type, float fish_speed, Vector2 start, Vector2 end, Vector2 lerp1)
            : base(path_id, path_type, fish_speed, start, lerp1, end) { }
        public BezierPointData(int path_id, int path_type, float fish_speed, Vector2 start, Vector2 end, Vector2 lerp1, Vector2 lerp2)
            : base(path_id, path_type, fish_speed, start, lerp1, lerp2, end) { }
    }

    public class BezierPathData
    {
        public string id;
        public float speed;
        public bool show_child;
        public int points_count;
        public Vector2[] points = new Vector2[4];
    }

    public class BezierPath
    {
        public string id;
        public string type;
        public List<BezierPathData> data = new List<BezierPathData>();
    }

    public static class PathConfig
    {
        public static float normal_speed = 100f;
        private static Dictionary<string, List<BezierPath>> paths_ = new Dictionary<string, List<BezierPath>>();
        private static readonly System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;

        /// <summary>
        /// Loads Data/&lt;key without extension&gt; from Resources, replacing what was read before.
        /// </summary>
        public static void ReadText(string key)
        {
            Parse(key, Resources.Load("Data/" + key.Split('.')[0].Trim()).ToString());
        }

        /// <summary>
        /// Reads the file back from disk after the editor has saved it.
        /// </summary>
        public static void RereadPathFild(string key)
        {
            Parse(key, File.ReadAllText(GetFilePath(key)));
        }

        private static void Parse(string key, string text)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(text);
            List<BezierPath> list = new List<BezierPath>();
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.Name != "Path")
                {
                    continue;
                }
                BezierPath path = new BezierPath();
                path.id = ((XmlElement)node).GetAttribute("id");
                path.type = ((XmlElement)node).GetAttribute("type");
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.Name != "Bezier")
                    {
                        continue;
                    }
                    BezierPathData data = new BezierPathData();
                    data.id = ((XmlElement)child).GetAttribute("id");
                    data.speed = float.Parse(((XmlElement)child).GetAttribute("speed"), ci);
                    foreach (XmlNode pos in child.ChildNodes)
                    {
                        // Positions past the fourth are dropped.
                        if (pos.Name == "Position" && data.points_count < 4)
                        {
                            data.points[data.points_count++] = new Vector2(
                                float.Parse(((XmlElement)pos).GetAttribute("x"), ci),
                                float.Parse(((XmlElement)pos).GetAttribute("y"), ci));
                        }
                    }
                    path.data.Add(data);
                }
                list.Add(path);
            }
            paths_[key] = list;
        }

        /// <summary>
        /// Every path of the file; empty when the file was never read.
        /// </summary>
        public static List<BezierPath> GetFishPath(string key)
        {
            List<BezierPath> list;
            return paths_.TryGetValue(key, out list) ? list : new List<BezierPath>();
        }

        /// <summary>
        /// The path whose id is path_id, or null.
        /// </summary>
        public static BezierPath GetFishPath(string key, int path_id)
        {
            return GetFishPath(key).Find(p => p.id == path_id.ToString());
        }

        public static XmlDocument ResetXml(string key)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(GetFilePath(key));
            return doc;
        }

        public static void SaveXml(XmlDocument doc, string key)
        {
            doc.Save(GetFilePath(key));
        }

        public static void SavaPathCopy(XmlDocument doc, string path_copy)
        {
            doc.Save(GetFilePath(path_copy));
        }

        /// <summary>
        /// Saves the document to path_copy first, then replaces every root child named node_key
        /// with one element per path.
        /// </summary>
        public static XmlDocument UpdateNode(XmlDocument doc, List<BezierPath> paths, string path_copy, string node_key)
        {
            XmlNode root = doc.DocumentElement;
            SavaPathCopy(doc, path_copy);
            List<XmlNode> old = new List<XmlNode>();
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name == node_key)
                {
                    old.Add(node);
                }
            }
            foreach (XmlNode node in old)
            {
                root.RemoveChild(node);
            }
            foreach (BezierPath path in paths)
            {
                XmlElement path_node = doc.CreateElement(node_key);
                path_node.SetAttribute("id", path.id);
                path_node.SetAttribute("type", path.type);
                foreach (BezierPathData data in path.data)
                {
                    XmlElement bezier = doc.CreateElement("Bezier");
                    bezier.SetAttribute("id", data.id);
                    bezier.SetAttribute("speed", data.speed.ToString(ci));
                    for (int i = 0; i < data.points_count; i++)
                    {
                        XmlElement pos = doc.CreateElement("Position");
                        pos.SetAttribute("x", data.points[i].x.ToString(ci));
                        pos.SetAttribute("y", data.points[i].y.ToString(ci));
                        bezier.AppendChild(pos);
                    }
                    path_node.AppendChild(bezier);
                }
                root.AppendChild(path_node);
            }
            return doc;
        }

        /// <summary>
        /// The editable copy of a Resources data file.
        /// </summary>
        private static string GetFilePath(string key)
        {
            return Application.dataPath + "/Resources/Data/" + key;
        }
    }

    public static Vector3 ConvertToUI(Vector2 position)
    {
        return MyMath.ConvertToUI(position);
    }

    public static Vector2 ConvertToUI(Vector3 position)
    {
        return MyMath.ConvertToUI(position);
    }

    public static float FixToUnity(int angle)
    {
        return MathFix.FixToUnity(angle);
    }

    /// <summary>
    /// Samples the curve through points into move_points, as Action_fish_move.BuildBezier2 does,
    /// after moving every point by (offset_x, offset_y); angle is added to each sampled heading.
    /// Without add_first the curve continues from the last point already in move_points.
    /// </summary>
    public static void BuildBezier2(Vector2[] points, int points_count, ref List<MovePoint> move_points, float distance, float bezier_fix,
                                    int angle, float offset_x, float offset_y, bool add_first)
    {
        Vector2[] moved = new Vector2[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            moved[i] = points[i] + new Vector2(offset_x, offset_y);
        }
        List<global::MovePoint> temp = new List<global::MovePoint>();
        if (!add_first && move_points.Count > 0)
        {
            MovePoint last = move_points[move_points.Count - 1];
            temp.Add(new global::MovePoint(last.position_, last.angle_));
        }
        Action_fish_move.BuildBezier2(Action_fish_move.Null_Path_ID, 0, moved, points_count, ref temp, distance, bezier_fix, add_first);
        for (int i = add_first ? 0 : 1; i < temp.Count; i++)
        {
            MovePoint point = new MovePoint();
            point.position_ = temp[i].position_;
            point.angle_ = temp[i].angle_ + angle;
            move_points.Add(point);
        }
    }
}
