/*
 * A marker for one path point, with an optional text label, that can also follow a path itself.
 * InitData builds an ActionScene8FishMove from the segments and sets MOVE. Each OnUpdate then
 * steps it and renders its position and angle. When it finishes, the status becomes DESTROY, the
 * object is deactivated and the StopBackFun callback runs if set. Stop sets DESTROY so later
 * updates do nothing.
 */
using UnityEngine;

public class PathPoint : MonoBehaviour
{
    public enum Status
    {
        MOVE,
        DESTROY
    };
    [SerializeField]
    private TextMesh text;
    [SerializeField]
    private float radius;
    protected Status status_;
    protected MyActionInterval action_fish_;
    private System.Action fun;
    private int num = 20;
    public void StopBackFun(System.Action fun)
    {
        this.fun = fun;
    }
    public void SetTag(string str)
    {
        if (this.text != null)
        {
            // A missing TextMesh or empty text leaves the label as it is.
            if (!string.IsNullOrEmpty(str))
            {
                this.text.text = str;
            }
        }
    }
    //初始化
    public void InitData(params BezierPointData[] bcd_s)
    {
        action_fish_ = new ActionScene8FishMove(true, bcd_s);
        this.status_ = Status.MOVE;
    }
    public  void Stop()
    {
        this.status_ = PathPoint.Status.DESTROY;
    }
    public void CreateFormation()
    {
      
    }
    public void OnUpdate(float deltaTime)
    {
        if (this.status_ == Status.MOVE)
        {
            if (this.action_fish_ != null)
            {
                // Steps by Time.deltaTime; the deltaTime argument is not read.
                this.action_fish_.Step(Time.deltaTime);
                this.Render();
                if (this.action_fish_.IsDone() && this.status_ == Status.MOVE)
                {
                    this.status_ = Status.DESTROY;
                    this.gameObject.SetActive(false);
                    if (this.fun != null)
                        this.fun();
                }
                this.Render();
            }
        }
    }
    public virtual void Render()
    {
        Vector2 position = this.action_fish_.position();
        float localEulerAnglesZ = MathFix.FixToUnity(this.action_fish_.angle());
        this.transform.localPosition = BuildPathPoint.ConvertToUI(position);
        this.transform.localEulerAngles = new Vector3(0, 0, localEulerAnglesZ);

    }

    public Status CurrStatus
    {
        get
        {
            return status_;
        }
    }
}
