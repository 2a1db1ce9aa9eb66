using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Test runs for the path editor: each Move sends a copy of the marker template along the given
/// Bezier segments, calling stop_fun when it arrives.
/// </summary>
public class RunTest : MonoBehaviour
{
    [SerializeField]
    private PathPoint fish_;
    private List<PathPoint> runs_ = new List<PathPoint>();

    public void Move(System.Action stop_fun, params BezierPointData[] bcd_s)
    {
        GameObject go = GameObject.Instantiate(fish_.gameObject);
        go.transform.parent = transform;
        go.transform.localScale = fish_.transform.localScale;
        go.SetActive(true);
        PathPoint run = go.GetComponent<PathPoint>();
        run.StopBackFun(stop_fun);
        run.InitData(bcd_s);
        runs_.Add(run);
    }

    void Update()
    {
        foreach (PathPoint run in runs_)
        {
            run.OnUpdate(Time.deltaTime);
        }
    }

    public void StopAll()
    {
        foreach (PathPoint run in runs_)
        {
            run.Stop();
            Destroy(run.gameObject);
        }
        runs_.Clear();
    }
}
