/*
 * Connects the task view to outside callbacks: it receives the view's events and forwards them,
 * and it passes outside calls straight to the view. m_Fun receives 0 with null on close and 1 with
 * the task id on a selection. A gift request is forwarded at once, and its index is held until
 * ResponseTaskGift.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brabenor.ui;
using com.brabenor.commonality.protocol;

namespace com.brabenor.commonality.inter
{
public class TaskUIController : UIControllerM<TaskUIView, UICommonality>
{
	private float m_x = 0.0f;
	private System.Action<int, string> m_Fun = null;
	private System.Action<int> m_fun_taskgift = null;

    /// <summary>
    /// 领取任务
    /// </summary>
    private int m_GetGift_index = -1;
	
	public TaskUIController(TaskUIView view, UICommonality manager) : base(view, manager)
	{
		view.SetEventDelegate<TaskUIView.Event>(OnTaskEvent);
	}
	

	private void OnTaskEvent(TaskUIView.Event evt, params object[] objs)
	{
		switch(evt)
		{
		case TaskUIView.Event.Close:								//关闭
			GetView().HideTask();
			if(m_Fun != null)
			{
                m_Fun(0, null);
			}
			GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
			break;							
        case TaskUIView.Event.TaskGift:                             //申请任务赠送
            {
                // m_fun_taskgift is called without a null check, so RegisterTaskClickBtn must run
                // first. The index is stored for the reply.
                int index = (int)objs[0];
                m_fun_taskgift(index);
                m_GetGift_index = index;
            }
            break;
		case TaskUIView.Event.SelectOk:
			{
				string taskID = (string)objs[0];
				if(m_Fun != null)
				{
					m_Fun(1, taskID);
				}
			}
			break;
		}
	}
	
	public void HideTask()
	{
		GetView().HideTask();
	}
	
	public void PlayActTween()
	{
		GetView().PlayActTween();
	}
	
	public void RegisterTaskClickBtn(System.Action<int, string> fun, System.Action<int> fun2)
	{
		GetView().InitTask();
		m_Fun = fun;
        m_fun_taskgift = fun2;
	}

    /// <summary>
    /// 播放领取任务的动画
    /// </summary>
    /// <param name="taskID"></param>
    public void PlayTaskGetAnim(string taskID , int num)
    {
        GetView().PlayTaskGetAnim(taskID,num);
    }

    public void PlayAnim()
    {
        GetView().PlayAnim();
    }

    internal void ResponseTaskGift()
    {
        // Applies the stored request once and resets it to -1, so a reply with no pending request
        // does nothing.
        if(this.m_GetGift_index != -1)
        {
            GetView().ResponseTaskGift(this.m_GetGift_index);
            this.m_GetGift_index = -1;
        }
    }

    internal void SetTaskList(PayloadTaskInfo list)
    {
        GetView().SetTaskList(list);
        // The scroll view is reset after the new list is set, so it returns to its start position.
        GetView().m_scrollView.ResetPosition();
    }

    internal void SetRmbBonus(List<PayloadGameInfo.TaskLivenessGift> bonus)
    {
        GetView().SetRmbBonus(bonus);
    }
}
}
