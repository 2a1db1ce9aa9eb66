/*
 * Loads saved Bezier paths from path_treasure.xml through BuildPathPoint.PathConfig. It turns one
 * of them into PathPoint scene objects and draws an IMGUI panel for editing, previewing,
 * test-running and saving it. InitData rebuilds path_data_ from curr_bezierPath. Every OnGUI pass
 * then reads the objects' positions back, samples the curves into move_points_ and draws them with
 * GL, so the line follows the objects. Edits land in path_data_ and curr_bezierPath, and Save
 * writes them to the file, rereads it and reloads path 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.tool.timer;
using System.Xml;
using UnityEngine.UI;

/// <summary>
/// Editor for one saved path at a time: each group in path_data_ holds 2 to 4 points, and every
/// group after the first reuses the previous group's end point as its own first point, so
/// consecutive groups join up.
/// </summary>
public class PathOption : MonoBehaviour
{
    /// <summary>
    /// One loaded path: id matches the BezierPath it was built from, and point_list holds its
    /// groups in drawing order.
    /// </summary>
    public class PathData
    {
        public string id;
        public List<PathPointData> point_list = new List<PathPointData>();
    }
    /// <summary>
    /// One curve segment. point_list is ordered start, end, then up to two control points, which is
    /// not the curve order MovePoint builds. show_child only decides whether the panel expands this
    /// group.
    /// </summary>
    public class PathPointData
    {
        public bool show_child = false;
        public float speed;
        public string id;
        public List<PathPoint> point_list = new List<PathPoint>();
    }

    private Vector2 scrollPosition = Vector2.zero;
    public PathData path_data_ = new PathData();
    /// <summary>
    /// Sampled curve points, rebuilt from scratch by MovePoint on each GUI pass and read only by
    /// DrawLine.
    /// </summary>
    private List<BuildPathPoint.MovePoint> move_points_ = new List<BuildPathPoint.MovePoint>();
    public Transform path_parent;
    /// <summary>
    /// Keeps the prompt label visible: ShowPrampt re-enables it and EndTimer switches it off when
    /// it fires.
    /// </summary>
    MyTimer timer;
    private string prampt = string.Empty;
    [SerializeField]
    private UnityEngine.UI.ComboBox drop_box_;

    [NonSerialized]
    public List<BuildPathPoint.BezierPath> curr_bezierPath = new List<BuildPathPoint.BezierPath>();
    [NonSerialized]
    public string path_id = "0";
    [NonSerialized]
    public bool OpenSetView = false;
    /// <summary>
    /// File name used for every PathConfig read and write; the two copy keys below are used only in
    /// Save.
    /// </summary>
    const string path_key = "path_treasure.xml";
    const string path_copy_key = "copy/path_treasure_copy.xml";
    const string path_enabled_copy_key = "copy/path_treasure_enabled_copy.xml";
    [SerializeField]
    private RunTest path_move_;
    /// <summary>
    /// Environment.TickCount values in milliseconds; their difference is the test-run time shown in
    /// the panel.
    /// </summary>
    int curr_move_time;
    int start_move_time;
    /// <summary>
    /// While set, the save and new_path buttons show a busy prompt instead of acting; Save sets it
    /// on entry and clears it on exit.
    /// </summary>
    bool save_state = false;
    bool start_move = false;
    public bool canDrawLines = false;
    /// <summary>
    /// Design resolution that every GUI size is laid out in; ScreenRate scales it to the real
    /// screen.
    /// </summary>
    public Vector2 screen = new Vector2(1280, 720);

    [SerializeField]
    private PathPoint  point_;
    [SerializeField]
    private GameObject fish;
    [SerializeField]
    private Material lineMaterial;

    private bool point_ret = false;     //是否更新新路径

    void Start()
    {
        Init();

    }
    public void Init()
    {
        // The timer must exist before Update and PramptLabelGUI touch it, and the XML text must be
        // read before InitData asks PathConfig for paths, hence this order.
        timer = new MyTimer(EndTimer, 3f, MyTimer.TimerType.Normal);
        BuildPathPoint.PathConfig.ReadText(path_key);
        InitData(0, false);
    }
    void SeletPath(string id)
    {
        path_id = id;
    }
    void Update()
    {
        // Both the prompt timer and the test-run clock advance once per frame from here.
        timer.OnUpdate();
        PathTimer();
    }
    void PathTimer()
    {
        if (start_move)
        {
            // Sampled only while a run is active. When TestPathStop or Stop clears start_move the
            // value freezes, so the panel keeps showing the last run's duration.
            curr_move_time = System.Environment.TickCount;
        }
    }
    void EndTimer()
    {
        timer.TimerEnabled = false;
    }
    /// <summary>
    /// 提示框
    /// </summary>
    public void PramptLabelGUI()
    {
        // Drawn only while the timer is enabled, which lasts from ShowPrampt until EndTimer fires.
        if (timer.TimerEnabled)
        {
            // A full-width band that starts at the vertical middle of the screen and is 100 design
            // pixels tall, scaled by ScreenRate.
            Rect rectLabel = new Rect(0, screen.y * 0.5f * ScreenRate().y, screen.x * ScreenRate().x, 100 * ScreenRate().y);
            GUIStyle backStyle = GUIStyle.none;
            backStyle.alignment = TextAnchor.MiddleCenter;
            backStyle.fontSize = 25;
            GUI.Label(rectLabel, prampt, backStyle);
        }
    }
    void ShowPrampt(string parm)
    {
        // Null or empty text is ignored, leaving the previous message and timer state unchanged.
        if (!string.IsNullOrEmpty(parm))
        {
            prampt = parm;
            timer.ResumeTimerEnabled();
        }
    }
    void DisposeAll()
    {
        // Destroys the scene object of each point in every group, then empties the group list;
        // path_data_.id is not touched.
        for (int i = 0; i < path_data_.point_list.Count; i++)
        {
            int count = path_data_.point_list[i].point_list.Count;
            for (int j = 0; j < count; j++)
            {
                if (path_data_.point_list[i].point_list[j] != null)
                {
                    UnityEngine.Object.Destroy(path_data_.point_list[i].point_list[j].gameObject);
                }
            }
        }
        path_data_.point_list.Clear();
    }
    /// <summary>
    /// /删除固定点
    /// </summary>
    /// <param name="data"></param>
    void DisposePoint(PathPointData data )
    {
        // Removes one group while keeping the chain joined. With groups A[a0,a1], B[a1,b1],
        // C[b1,c1], deleting B gives C the start a1 and destroys b1, leaving A[a0,a1], C[a1,c1].
        // Index 0 is never destroyed here because that object belongs to the previous group.
        // Relinking only happens for groups after the first, and the panel offers no delete for
        // group 0.
        for (int i = 0; i < path_data_.point_list.Count; i++)
        {
            if (data.id == path_data_.point_list[i].id)
            {
                int count = path_data_.point_list[i].point_list.Count;
                for (int j = 0; j < count; j++)
                {
                    if (i > 0)
                    {
                        if (j == 0)
                        {
                            if (i + 1 < path_data_.point_list.Count)
                            {
                                // The next group currently starts on this group's end point, which
                                // is destroyed below. It is handed this group's start instead.
                                path_data_.point_list[i + 1].point_list[j] = path_data_.point_list[i].point_list[j];
                            }
                        }
                    }
                    if (path_data_.point_list[i].point_list[j] != null)
                    {
                        if (j != 0)
                        {
                            Debug.Log("i = " + i + "       j=" + j);
                            UnityEngine.Object.Destroy(path_data_.point_list[i].point_list[j].gameObject);
                        }
                    }
                }
                // Remove compares references, so data must be the very object held in
                // path_data_.point_list.
                path_data_.point_list.Remove(data);
                break;
            }
        }
    }

    /// <summary>
    /// Registers one combo item per loaded path, passing SeletPath as the callback along with the
    /// list index, id and type. It then shows that many items.
    /// </summary>
    void InitComboBox(bool Reread)
    {
        Debug.Log("curr_bezierPath.Count = " + curr_bezierPath.Count);
        for (int i = 0; i < curr_bezierPath.Count; i++)
        {
            BuildPathPoint.BezierPath path = curr_bezierPath[i];
            drop_box_.SetComboItem(SeletPath, i, path.id, path.type, Reread);
        }

        drop_box_.ShowComboItem(curr_bezierPath.Count);
    }
    void InitData(int index, bool Reread)
    {
        // The old path's markers are destroyed before any new ones are created.
        DisposeAll();
        curr_bezierPath = BuildPathPoint.PathConfig.GetFishPath(path_key);

        // With no paths in the file, path_data_ stays as the emptied old object and no combo items
        // are added.
        if (curr_bezierPath.Count > 0)
        {
            path_data_ = new PathData();
            InitComboBox(Reread);
            // index must be a valid position in curr_bezierPath; callers pass 0 or an id already
            // checked against the list count.
            List<BuildPathPoint.BezierPathData> data_list = curr_bezierPath[index].data;
            for (int i = 0; i < data_list.Count; i++)
            {
                PathPointData point_data = new PathPointData();
                BuildPathPoint.BezierPathData data = data_list[i];
                point_data.speed = data.speed;
                point_data.id = data.id;
                for (int j = 0; j < data.points_count; j++)
                {
                    if (j == 0)
                    {
                        // Only the very first group creates its own start point; later groups take
                        // the end point of the group before, so moving a joint moves both
                        // segments.
                        if (i == 0)
                        {
                            // Names follow group_point, so the second point of group 2 is "2_1".
                            // CreateFish also shows the name as the marker's label.
                            point_data.point_list.Add(this.CreateFish(data.points[j], 0, i + "_" + j));
                        }
                        else
                        {
                            PathPointData path_point = path_data_.point_list[i - 1];
                            // Takes index 1 because point_list stores start, end, then control
                            // points.
                            point_data.point_list.Add(path_point.point_list[1]);
                        }
                    }
                    else
                    {
                        point_data.point_list.Add(this.CreateFish(data.points[j], 0, i + "_" + j));
                    }
                }
                // Set inside the loop, so a path with no groups leaves path_data_.id null.
                path_data_.id = curr_bezierPath[index].id;
                path_data_.point_list.Add(point_data);
            }
        }

    }

    public void DrawPathLine()
    {
        // Runs on every OnGUI event and rebuilds the curve from the objects' current positions, so
        // panel edits show at once. Groups with fewer than 2 or more than 4 points are skipped.
        if (path_data_.point_list.Count > 0)
        {
            List<BuildPathPoint.BezierPointData> bpd_s = new List<BuildPathPoint.BezierPointData>();
            for (int i = 0; i < path_data_.point_list.Count; i++)
            {
                PathPointData data = path_data_.point_list[i];
                BuildPathPoint.BezierPointData bpd = null;
                Vector2 start = Vector2.zero;
                Vector2 end = Vector2.zero;
                Vector2 lerp1 = Vector2.zero;
                Vector2 lerp2 = Vector2.zero;
                if (data.point_list.Count == 2)
                {
                    // localPosition is mapped back to path coordinates with ConvertToUI, the same
                    // call CreateFish used to place the point.
                    start = BuildPathPoint.ConvertToUI((Vector2)data.point_list[0].transform.localPosition);
                    end = BuildPathPoint.ConvertToUI((Vector2)data.point_list[1].transform.localPosition);
                    bpd = new BuildPathPoint.BezierPointData(0, 0, data.speed, start, end);
                }
                else if (data.point_list.Count == 3)
                {
                    start = BuildPathPoint.ConvertToUI((Vector2)data.point_list[0].transform.localPosition);
                    end = BuildPathPoint.ConvertToUI((Vector2)data.point_list[1].transform.localPosition);
                    lerp1 = BuildPathPoint.ConvertToUI((Vector2)data.point_list[2].transform.localPosition);
                    bpd = new BuildPathPoint.BezierPointData(0, 0, data.speed, start, end, lerp1);
                }
                else if (data.point_list.Count == 4)
                {
                    start = BuildPathPoint.ConvertToUI((Vector2)data.point_list[0].transform.localPosition);
                    end = BuildPathPoint.ConvertToUI((Vector2)data.point_list[1].transform.localPosition);
                    lerp1 = BuildPathPoint.ConvertToUI((Vector2)data.point_list[2].transform.localPosition);
                    lerp2 = BuildPathPoint.ConvertToUI((Vector2)data.point_list[3].transform.localPosition);
                    bpd = new BuildPathPoint.BezierPointData(0, 0, data.speed, start, end, lerp1, lerp2);
                }
                if (bpd != null)
                {
                    bpd_s.Add(bpd);
                }
            }
            if (bpd_s.Count>0)
            {
                // MovePoint must run first, because DrawLine only reads move_points_.
                MovePoint(bpd_s.ToArray());
                this.DrawLine();
            }
          
        }
    }
    void OnGUI()
    {
        // Call order sets draw order within each GUI event: panel first, then the prompt label,
        // then the GL path line.
        ShowPathList();
        PramptLabelGUI();
        DrawPathLine();
    }
    public void ShowPathList()
    {
        // Nothing is drawn until at least one path has been loaded, including Save, Exit and the
        // test controls.
        if (curr_bezierPath.Count > 0)
        {
            float xx = 0;
            Vector2 btn_size = new Vector2(50 * ScreenRate().x, 20 * ScreenRate().y);
            Rect rect = new Rect(0, 0, btn_size.x, btn_size.y);
            if (OpenSetView)
            {
                if (GUI.Button(rect,"close"))
                {
                    OpenSetView = false;
                }
            }
            else
            {
                if (GUI.Button(rect, "open"))
                {
                    OpenSetView = true;
                }
            }
            // Save sits to the right of the open/close button; both are 50 by 20 design pixels.
            rect.x = btn_size.x;
            if (GUI.Button(rect, "save"))
            {
                if (save_state) { ShowPrampt("数据保存中,请稍后再试"); }
                else
                {
                    SavePath();
                }
            }
            // A failed parse of path_id, or any exception from the per-path drawing below, lands
            // in the catch and shows the input-error prompt.
            try
            {
                int id;
                id = int.Parse(path_id);
                bool find = false;
                for (int i = 0; i < curr_bezierPath.Count; i++)
                {
                    bool show_child = false;
                    // Only the path currently loaded into path_data_ gets its edit controls;
                    // SetButton is still called for every other path.
                    if (path_data_.id == curr_bezierPath[i].id)
                    {
                        show_child = true;
                    }
                    if (show_child)
                    {
                        // find is set when the combo selection differs from the loaded path, which
                        // is the case that offers show_path.
                        if (curr_bezierPath[i].id != path_id)
                        {
                            find = true;
                        }
                    }
                    // type is passed by reference, so text typed into SetButton's field is stored
                    // directly on the BezierPath that UpdatePathData later returns for saving.
                    SetButton(show_child, ref curr_bezierPath[i].type);
                }

                // The parsed id is used directly as a list index, which relies on ids matching
                // positions; NewPath creates ids that way. For example, with 3 paths, id 3 fails
                // this check and no show_path button appears.
                if (id >= 0 && id < curr_bezierPath.Count)
                {
                    if (find)
                    {
                        rect.width = 100;
                        rect.x = 190 * ScreenRate().x + rect.width;
                        if (GUI.Button(rect, "show_path"))
                        {
                            InitData(id, true);
                            // Returns at once because InitData has just replaced path_data_ and
                            // curr_bezierPath during this pass.
                            return;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ShowPrampt("输入数据错误，请输入数字");
            }

            // Exit is right-aligned using whatever width rect has at this point: 50 design pixels
            // scaled, or 100 if show_path was laid out.
            rect.x = screen.x * ScreenRate().x - rect.width;
            if (GUI.Button(rect, "Exit"))
            {
                Application.Quit();
            }
            rect.width = 120 * ScreenRate().x;
            rect.x = rect.x - rect.width * 2;
            // TickCount is in milliseconds; a start of 10000 and a current value of 12500 display
            // 2.5s.
            GUI.Label(rect, "路程总时间:" + ((curr_move_time - start_move_time) / 1000f) + "s");
            TestPathGUI(rect);
        }
    }
    void SetButton(bool show_child, ref string type)
    {
        // Draws the edit panel for one path inside a scroll view, and only the loaded path gets
        // controls. Every early return closes the scroll view first, because BeginScrollView and
        // EndScrollView must pair up within a GUI pass. Each such return follows a change to
        // path_data_, so the rest of the pass does not lay out the old list.
        Vector2 btn_size = new Vector2(50 * ScreenRate().x, 200 * ScreenRate().y);
        if (OpenSetView)
        {
            Vector2 view_size = new Vector2(screen.x * 0.3f * ScreenRate().x, screen.y * ScreenRate().y - (btn_size.y));
            Vector2 btn_rect_size = new Vector2(80 * ScreenRate().x, 30 * ScreenRate().y);
            Vector2 pos_btn = new Vector2(0, 0);
            scrollPosition = GUI.BeginScrollView(new Rect(0, btn_size.y, view_size.x, view_size.y), scrollPosition, new Rect(0, 0, screen.x * ScreenRate().x * 0.3f, screen.y * ScreenRate().y * 0.5f));
            int index = 0;
            // index counts rows; each row's y is index times the 30-design-pixel row height.
            pos_btn.y = btn_rect_size.y * index;
            Rect rect = new Rect(pos_btn.x, pos_btn.y, 100 * ScreenRate().x, btn_rect_size.y);

            if (show_child)
            {
                GUI.Box(new Rect(rect.x,rect.y, screen.x*  ScreenRate().x, btn_rect_size.y), string.Empty);
                /// /新路径
                rect.width = 80*ScreenRate().x;
                if (GUI.Button(rect, "new_path"))
                {
                    if (save_state) { ShowPrampt("路径生成中,请稍后再试"); }
                    else
                    {
                        NewPath();
                    }
                    GUI.EndScrollView();
                    return;
                }
                rect.x += rect.width;
                rect.width = rect.width * 1.95f;
                GUI.Label(rect, "修改当前路径类型:");
                rect.x += rect.width;
                rect.width = 120 * ScreenRate().x;
                // A null type is shown as empty and is stored back as whatever the field returns,
                // capped at 25 characters.
                type = GUI.TextField(rect, type == null ? string.Empty : type, 25);
                rect.y += rect.height;
                rect.x = 0;

                GUI.Box(new Rect(rect.x, rect.y, screen.x * ScreenRate().x, btn_rect_size.y), string.Empty);
                ///// 新的路径点
                rect.width = 80 * ScreenRate().x;
                if (GUI.Button(rect, "lerp_group"))
                {
                    AddPointGrounp();
                    GUI.EndScrollView();
                    return;
                }
                // Row 0 holds new_path and the type field and row 1 holds lerp_group, so group
                // rows start at 2.
                index += 2;
                float x = 0 ;
                float x_ = x * ScreenRate().x;

                for (int j = 0; j < path_data_.point_list.Count; j++)
                {
                    PathPointData data = path_data_.point_list[j];
                    pos_btn.y = btn_rect_size.y * index;
                    GUI.Box(new Rect(x_, pos_btn.y, screen.x * ScreenRate().x, btn_rect_size.y), string.Empty);
                    GUI.Label(new Rect(x_, pos_btn.y, btn_rect_size.x, btn_rect_size.y), "group_" + data.id + " :");
                    Rect btn_rect = new Rect(btn_rect_size.x+ x_, pos_btn.y, 100*ScreenRate().x, btn_rect_size.y);
                    // Short-circuit evaluation draws exactly one of the two buttons, labelled by
                    // the group's current state.
                    if (!data.show_child && GUI.Button(btn_rect, "show_child") || data.show_child && GUI.Button(btn_rect, "hide_child"))
                    {
                        ReseyPointListChildShow(j, data.show_child);
                    }
                    btn_rect.x += btn_rect.width;
                    if (GUI.Button(btn_rect, "lerp_point"))
                    {
                        // Inserting at index 1 makes the new object the group's end and pushes the
                        // old end into the first control slot. For example, [start, end] becomes
                        // [start, new, old end], and in group 1 the new point is named "1_3".
                        if (data.point_list.Count < 4)
                        {
                            data.point_list.Insert(1, this.CreateFish(BuildPathPoint.ConvertToUI(data.point_list[1].transform.localPosition), 0, j + "_" + (data.point_list.Count + 1)));
                        }
                        else
                        {
                            ShowPrampt("增加点错误，点不能超过四个");
                        }
                    }
                    btn_rect.x += btn_rect.width;
                    // The first group gets no delete_group button.
                    if (j != 0)
                    {
                        if (GUI.Button(btn_rect, "delete_group"))
                        {
                            DisposePoint(data);
                            GUI.EndScrollView();
                            return;
                        }
                    }

                    /// 添加子集（点位置设置，删除点，增加点）
                    if (data.show_child)
                    {
                        float child_x = x * 2 * ScreenRate().x;
                        try
                        {
                            // Speed is shown as a floored whole percentage of normal_speed and
                            // parsed back on every pass, so expanding a group snaps the stored
                            // speed to a whole percentage. If normal_speed were 70, a speed of 36
                            // shows 51 and is written back as 35.7. Empty or non-numeric text
                            // throws and leaves speed unchanged.
                            string speed_str = Mathf.FloorToInt(data.speed / BuildPathPoint.PathConfig.normal_speed * 100).ToString();
                            index += 1;
                            pos_btn.y = btn_rect_size.y * index;
                            Rect rect1 = new Rect(child_x, pos_btn.y, btn_rect_size.x, btn_rect_size.y);
                            GUI.Box(new Rect(child_x, pos_btn.y, screen.x * ScreenRate().x, btn_rect_size.y), string.Empty);
                            GUI.Label(rect1, "speed：");
                            rect1.x += rect1.width;
                            speed_str = GUI.TextField(rect1, speed_str, 25);
                            rect1.x = rect1.x + rect1.width;
                            GUI.Label(rect1, "%");
                            data.speed = int.Parse(speed_str) * BuildPathPoint.PathConfig.normal_speed / 100.0f;
                        }
                        catch (System.Exception ex)
                        {
                            ShowPrampt("输入数据错误，请输入数字");
                        }
 
                        for (int k = 0; k < data.point_list.Count; k++)
                        {
                            PathPoint point = data.point_list[k];
                            index += 1;
                            pos_btn.y = btn_rect_size.y * index;
                            Rect basic_rect = new Rect(child_x, pos_btn.y, btn_rect_size.x, btn_rect_size.y);
                            GUI.Box(new Rect(ScreenRate().x* 40, pos_btn.y, screen.x * ScreenRate().x, btn_rect_size.y), string.Empty);
                            basic_rect.x = ScreenRate().x * 40;
                            GUI.Label(basic_rect, point.name + " :");
                            basic_rect.x += ScreenRate().x*30;
                            // The fields show the raw localPosition, not the ConvertToUI
                            // coordinates that get saved.
                            Vector3 vect = point.transform.localPosition;

                            try
                            {
                                string x_str = vect.x.ToString();
                                string y_str = vect.y.ToString();
                                Rect tab_x_y = new Rect(basic_rect.x, basic_rect.y, 30 * ScreenRate().x, basic_rect.height);
                                GUI.Label(tab_x_y, "    x");
                                basic_rect.x += tab_x_y.width;
                                x_str = GUI.TextField(basic_rect, x_str, 25);
                                basic_rect.x += basic_rect.width;
                                tab_x_y.x = basic_rect.x;
                                GUI.Label(tab_x_y, "    y");
                                basic_rect.x += tab_x_y.width;
                                y_str = GUI.TextField(basic_rect, y_str, 25);
                                // If x parses and y does not, the new x is kept and y stays as it
                                // was, because vect is written back after the catch.
                                vect.x = float.Parse(x_str);
                                vect.y = float.Parse(y_str);
                            }
                            catch (Exception ex)
                            {
                                ShowPrampt("输入数据错误，请输入数字");
                            }
                            point.transform.localPosition = vect;
                            basic_rect.x += basic_rect.width;
                            // Only control points at index 2 and 3 can be deleted. The start and
                            // end stay, so the group keeps at least two points and its links to
                            // neighbouring groups.
                            if (k > 1 && data.point_list.Count > 2)
                            {
                                if (GUI.Button(basic_rect, "delete"))
                                {
                                    UnityEngine.Object.Destroy(point.gameObject);
                                    data.point_list.Remove(point);
                                    GUI.EndScrollView();
                                    return;
                                }
                            }
                        }
                    }
                    index += 1;
                }
            }
            GUI.EndScrollView();
        }
    }

    /// <summary>
    /// show is the group's current state. Opening a group (show false) also closes every other
    /// group, so exactly one is expanded afterwards. Closing only flips the chosen group.
    /// </summary>
    void ReseyPointListChildShow(int index,bool show)
    {
        for (int i = 0; i < path_data_.point_list.Count; i++)
        {
            if (i != index)
            {
                if (!show)
                {
                    if (path_data_.point_list[i].show_child)
                    {
                        path_data_.point_list[i].show_child = false;
                    }
                }
            }
            if (i == index)
            {
                path_data_.point_list[i].show_child = !show;
            }
        }
    }
    void MovePoint(params BuildPathPoint.BezierPointData[] bcd_s)
    {
        // Clears move_points_ and reorders each group's points into curve order: start, controls,
        // end. A 3-point group stored as [start, end, lerp1] becomes [start, lerp1, end].
        // BuildBezier2 adds the samples to move_points_, and its last argument is true only for
        // the first group.
        int group = bcd_s.Length;
        this.move_points_.Clear();
        for (int i = 0; i < group; i++)
        {
            BuildPathPoint.BezierPointData bpd = bcd_s[i];
            Vector2[] points_init = new Vector2[bpd.count];
            points_init[0] = bcd_s[i].start;
            if (bpd.count == 2)
            {
                points_init[1] = bcd_s[i].end;
            }
            else if (bpd.count == 3)
            {
                points_init[1] = bcd_s[i].lerp1;
                points_init[2] = bcd_s[i].end;
            }
            else if (bpd.count == 4)
            {
                points_init[1] = bcd_s[i].lerp1;
                points_init[2] = bcd_s[i].lerp2;
                points_init[3] = bcd_s[i].end;
            }
            BuildPathPoint.BuildBezier2(points_init, bpd.count, ref this.move_points_, bpd.fish_speed * 0.033333335f * Action_fish_move.Bezier_Fix2, Action_fish_move.Bezier_Fix2, 0, 0f, 0f, i == 0);
        }
    }

    /// <summary>
    /// 绘制路径线
    /// </summary>
    void DrawLine()
    {
        // GL.LoadOrtho makes the viewport span 0 to 1. Each sample is therefore converted with
        // ConvertToUI, scaled by ScreenRate and divided by the real screen size. For example, a
        // converted x of 640 on a 1920-wide screen becomes 960, then 0.5.
        GL.PushMatrix();
        GL.LoadOrtho();
        // The material pass is set before GL.Begin so the lines are drawn with lineMaterial.
        lineMaterial.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(Color.white);
        // GL.LINES consumes vertex pairs, so each sample after the first adds one segment from its
        // predecessor, and n samples draw n - 1 segments.
        for (int i = 0; i < move_points_.Count; i++)
        {
            if (i != 0)
            {
               
                Vector3 from = BuildPathPoint.ConvertToUI(move_points_[i - 1].position_);
                Vector3 to = BuildPathPoint.ConvertToUI(move_points_[i].position_);
                from.x = from.x * ScreenRate().x;
                from.y = from.y * ScreenRate().y;
                to.x = to.x * ScreenRate().x;
                to.y = to.y * ScreenRate().y;
                from.x /= Screen.width;
                from.y /= Screen.height;
                to.x /= Screen.width;
                to.y /= Screen.height;


                GL.Vertex3(from.x, from.y, from.z);
                GL.Vertex3(to.x, to.y, to.z);
            }
        }
        GL.End();
        GL.PopMatrix();
    }
    public PathPoint CreateFish(Vector2 position_, int angle_, string name = "GameObject")
    {
        // Clones the point_ template under path_parent, copies the template's scale, labels it
        // with name through SetTag and positions it with ConvertToUI. angle_ goes through
        // FixToUnity into the z rotation, and every caller in this class passes 0.
        GameObject go = GameObject.Instantiate(this.point_.gameObject);
        go.name = name;
        PathPoint script = go.GetComponent<PathPoint>();
        script.transform.parent = this.path_parent;
        script.transform.localEulerAngles = Vector3.zero;
        script.transform.localPosition = Vector3.zero;
        script.transform.localScale = this.point_.transform.localScale;
        script.SetTag(go.name);
        script.transform.localPosition = BuildPathPoint.ConvertToUI(position_);
        float angle = BuildPathPoint.FixToUnity(angle_);
        script.transform.localEulerAngles = new Vector3(0, 0, angle);
        return script;
    }

    //计算屏幕比率
    public Vector2 ScreenRate()
    {
        // Ratio of real to design resolution per axis. A 1920x1080 screen against 1280x720 gives
        // (1.5, 1.5); the float screen fields keep the division from truncating.
        return new Vector2(Screen.width / screen.x, Screen.height / screen.y);
    }
    /// <summary>
    /// Needs at least one group. The new group starts at the previous group's end point and gets
    /// the next numeric id, so group ids must parse as integers.
    /// </summary>
    void AddPointGrounp()
    {
        // The new group's start is the last group's end object itself (index 1), so moving that
        // joint moves both groups. Its end is a fresh point created from that object's
        // localPosition. Speed is fixed at 70 rather than normal_speed.
        int count = path_data_.point_list.Count;
        int last = path_data_.point_list[count - 1].point_list.Count;
        PathPoint point = path_data_.point_list[count - 1].point_list[1];
        Vector2 point_pos = point.transform.localPosition;
        PathPointData data = new PathPointData();
        data.id = (int.Parse(path_data_.point_list[count - 1].id) + 1).ToString();
        data.show_child = false;
        data.speed = 70; 
        data.point_list.Add(point);
        data.point_list.Add(CreateFish(point_pos, 0, count + "_" + 0));
        path_data_.point_list.Add(data);

    }

    List<BuildPathPoint.BezierPath> UpdatePathData()
    {
        // Writes path_data_ back into the curr_bezierPath entry with the same id, replacing its
        // groups. The returned list is curr_bezierPath itself, so the loaded data changes too.
        // Groups outside 2 to 4 points are dropped. Points are stored start, end, then controls,
        // the order InitData reads them back in. With no groups, a new empty list is returned.
        if (path_data_.point_list.Count > 0)
        {
            List<BuildPathPoint.BezierPath> paths = curr_bezierPath;
            XmlDocument xmlDoc = BuildPathPoint.PathConfig.ResetXml(path_key);
            for (int i = 0; i < paths.Count; i++)
            {
                if (paths[i].id == path_data_.id)
                {
                    paths[i].data.Clear();
                    for (int j = 0; j < path_data_.point_list.Count; j++)
                    {
                        PathPointData point_data = path_data_.point_list[j];
                        BuildPathPoint.BezierPathData data = new BuildPathPoint.BezierPathData();
                        if (point_data.point_list.Count >= 2 && point_data.point_list.Count <= 4)
                        {
                            data.id = point_data.id;
                            data.speed = point_data.speed;
                            data.points_count = point_data.point_list.Count;
                            data.points[0] = BuildPathPoint.ConvertToUI((Vector2)point_data.point_list[0].transform.localPosition);
                            data.points[1] = BuildPathPoint.ConvertToUI((Vector2)point_data.point_list[1].transform.localPosition);
                            if (point_data.point_list.Count >= 3)
                            {
                                data.points[2] = BuildPathPoint.ConvertToUI((Vector2)point_data.point_list[2].transform.localPosition);
                                if (point_data.point_list.Count == 4)
                                {
                                    data.points[3] = BuildPathPoint.ConvertToUI((Vector2)point_data.point_list[3].transform.localPosition);
                                }
                            }
                            paths[i].data.Add(data);
                        }
                    }
                }
            }
            return paths;
        }
        return new List<BuildPathPoint.BezierPath>();
    }

    private void TestPathGUI(Rect rect)
    {
        // Placed at the left of the second row; only one of Start and Stop is drawn, chosen by
        // start_move.
        rect.x = 0;
        rect.y = rect.height;
        rect.width = 100 * ScreenRate().x;
        if (!start_move && GUI.Button(rect, "Start"))
        {
            start_move = true;
            TestPathMove();
            // The start time is taken after TestPathMove has handed the groups to path_move_.
            start_move_time = System.Environment.TickCount;
        }
        else if (start_move && GUI.Button(rect, "Stop"))
        {
            start_move = false;
            path_move_.StopAll();
        }
    }

    void TestPathMove()
    {
        // Builds the same groups as DrawPathLine, but as BezierPointData for path_move_, with
        // TestPathStop as the callback that ends the run.
        if (path_data_.point_list.Count > 0)
        {
            List<BezierPointData> bpd_s = new List<BezierPointData>();
            for (int i = 0; i < path_data_.point_list.Count; i++)
            {
                PathPointData data = path_data_.point_list[i];
                BezierPointData bpd = null;
                Vector2 start = Vector2.zero;
                Vector2 end = Vector2.zero;
                Vector2 lerp1 = Vector2.zero;
                Vector2 lerp2 = Vector2.zero;
                if (data.point_list.Count == 2)
                {
                    start = BuildPathPoint.ConvertToUI(data.point_list[0].transform.localPosition);
                    end = BuildPathPoint.ConvertToUI(data.point_list[1].transform.localPosition);
                    bpd = new BezierPointData(0, 0, data.speed, start, end);
                }
                else if (data.point_list.Count == 3)
                {
                    start = BuildPathPoint.ConvertToUI(data.point_list[0].transform.localPosition);
                    end = BuildPathPoint.ConvertToUI(data.point_list[1].transform.localPosition);
                    lerp1 = BuildPathPoint.ConvertToUI(data.point_list[2].transform.localPosition);
                    bpd = new BezierPointData(0, 0, data.speed, start, end, lerp1);
                }
                else if (data.point_list.Count == 4)
                {
                    start = BuildPathPoint.ConvertToUI(data.point_list[0].transform.localPosition);
                    end = BuildPathPoint.ConvertToUI(data.point_list[1].transform.localPosition);
                    lerp1 = BuildPathPoint.ConvertToUI(data.point_list[2].transform.localPosition);
                    lerp2 = BuildPathPoint.ConvertToUI(data.point_list[3].transform.localPosition);
                    bpd = new BezierPointData(0, 0, data.speed, start, end, lerp1, lerp2);
                }
                if (bpd != null)
                {
                    bpd_s.Add(bpd);
                }
            }
            if (bpd_s.Count > 0)
            {
                path_move_.Move(TestPathStop, bpd_s.ToArray());
            }
        }
    }

    void TestPathStop()
    {
        start_move = false;
    }

    void SavePath()
    {
        // Does nothing when the loaded path has no groups. Otherwise UpdatePathData folds the
        // edits into curr_bezierPath before Save writes them.
        if (path_data_.point_list.Count > 0)
        {

            XmlDocument xmlDoc = BuildPathPoint.PathConfig.ResetXml(path_key);
            Debug.Log("   xmlDoc.InnerXml=" + xmlDoc.InnerXml);
            this.Save(xmlDoc, this.UpdatePathData());
        }
    }
    void NewPath()
    {
        // Current edits are folded in first so they are saved along with the new path. The new
        // path's id and type equal the old path count, which keeps ids equal to list positions. It
        // gets one group with id 0, two points at (500, 500) and normal_speed.
        List<BuildPathPoint.BezierPath> path = UpdatePathData();
        XmlDocument xmlDoc = BuildPathPoint.PathConfig.ResetXml(path_key);
        BuildPathPoint.BezierPath create = new BuildPathPoint.BezierPath();
        BuildPathPoint.BezierPathData data = new BuildPathPoint.BezierPathData();
        create.id = path.Count.ToString();
        create.type = create.id;
        data.id = "0";
        data.points_count = 2;
        data.show_child = false;
        data.speed = BuildPathPoint.PathConfig.normal_speed;
        data.points[0] = new Vector2(500, 500);
        data.points[1] = new Vector2(500, 500);
        create.data.Add(data);
        path.Add(create);

        int count = path_data_.point_list.Count;
        int last = path_data_.point_list[count - 1].point_list.Count;
        PathPoint point = path_data_.point_list[count - 1].point_list[last - 1];
        Vector2 point_pos = point.transform.localPosition;
        PathPointData path_point1 = new PathPointData();
        path_point1.id = (int.Parse(path_data_.point_list[count - 1].id) + 1).ToString();
        path_point1.show_child = false;
        path_point1.speed = 70;
        this.Save(xmlDoc, path);
    }
    void Save(XmlDocument xmlDoc, List<BuildPathPoint.BezierPath> paths)
    {
        // path_enabled_copy is static, so only the first Save in the process copies the document
        // to the enabled-copy file, across all instances.
        save_state = true;
        if (!path_enabled_copy)
        {
            path_enabled_copy = true;
            BuildPathPoint.PathConfig.SavaPathCopy(xmlDoc, path_enabled_copy_key);
        }
        BuildPathPoint.PathConfig.UpdateNode(xmlDoc, paths, path_copy_key, "Path");
        BuildPathPoint.PathConfig.SaveXml(xmlDoc, path_key);
        BuildPathPoint.PathConfig.RereadPathFild(path_key);
        // Reloads from the saved file at index 0, so after any save, including NewPath, the first
        // path is shown with fresh point objects.
        InitData(0, true);
        save_state = false;
    }
    static bool path_enabled_copy = false;
}
