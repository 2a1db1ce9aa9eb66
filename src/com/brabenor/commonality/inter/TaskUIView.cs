/*
 * Task dialog with four task cards and a row of liveness gift boxes along a progress bar that runs
 * from position1 to position2. Awake places the boxes and builds the cards once. SetRmbBonus must
 * run before SetTaskList, which reads the bonus thresholds. Box clicks raise TaskGift with the box
 * index, card OK buttons raise SelectOk with the task ID, and close raises Close. Update checks
 * the back key and advances the bubble effect every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.commonality.protocol;
using com.brabenor.commonality;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
	/// <summary>
	/// 任务界面。
	/// </summary>
	public class TaskUIView : BaseDialogUIView
	{
		public enum Event
		{
			Close,
			OptionChange,
			TaskGift,
			SelectOk,
		};
		
		[SerializeField] private TaskCard prefab_task;
		private TaskCard[] m_taskCard;//用于挑战的任务卡
		public GameObject m_closeBtn;//关闭按钮
		public KeyNavScrollGridView m_scrollView;
		public UIGrid m_gridView;
		public UILabel m_tip;
		[SerializeField] UIPlayAnimation anim;
		[SerializeField] UIPlayAnimationController anim_ctl;
		[SerializeField] TweenPosition tween_act;
		[SerializeField] TaskBubbleEffect bubbleEffect;
		private float m_x;
		
		public BtnTaskBox[] m_BtnBox;
		public Transform position1;
		public Transform position2;
		
		public UILabel act_label;
		public GameObject act_go;
		public UISprite m_spriteSlider;

        private List<PayloadGameInfo.TaskLivenessGift> bonus;
        private void Awake() 
		{
			
			m_x = position2.transform.position.x - position1.transform.position.x;
			UIEventListener.Get(m_closeBtn).onClick = OnClickClose;
			for (int i = 0; i < m_BtnBox.Length; i++) 
			{
				m_BtnBox[i].Init(RequestTaskGift, i);
				Vector3 v = m_BtnBox[i].gameObject.transform.position;
				// Box i sits at (i + 1)/5 of the bar. With a bar 500 wide, box 0 is at +100 and
				// box 3 is at +400.
				v.x = position1.transform.position.x + (m_x * (i + 1)) / 5;
				m_BtnBox[i].gameObject.transform.position = v;
				
			}
			
			InitTask();
		}
		private void Update() {
			
			if (GamePadUtils.IsBackKeyDown())
            {
                Debug.Log(this.GetType().Name + ": IsBackKeyDown()");
                OnClickClose(this.gameObject);
            }
			
			bubbleEffect.OnUpdate(Time.deltaTime);
		}
		/**
		 * @brief 初始化任务
		 */
		public void InitTask() 
		{
			// Cards are built only once, however often this is called.
			if (m_taskCard != null) {
				return;
			}
			m_taskCard = new TaskCard[4];
			for (int i = 0; i < m_taskCard.Length; i++) 
			{
				TaskCard taskCard = Instantiate(prefab_task);
				taskCard.transform.parent = m_gridView.transform;
				taskCard.transform.localScale = Vector3.one;
				// The grid sorts only when the last card is added, not on every add.
				m_gridView.AddChild(taskCard.transform, i == m_taskCard.Length - 1);
				m_taskCard[i] = taskCard;
			}
			m_gridView.Reposition();
			
			for (int i = 0; i < m_taskCard.Length; i++) 
			{
				m_taskCard[i].RegisterOkBtn(SelectOk);
			}
		}
		private void RequestTaskGift(int index) {
			CallEvent(Event.TaskGift, index);
		}
		public void ResponseTaskGift(int index) {
			m_BtnBox[index].SetGet(true);
		}
		public void SetRmbBonus(List<PayloadGameInfo.TaskLivenessGift> bonus)
        {
			if (bonus != null)
            {
				for (int i = 0, iLength = m_BtnBox.Length; i < iLength; i++)
                {
					// A null list is ignored, and boxes beyond bonus.Count keep their earlier
					// value.
					if (i < bonus.Count)
						m_BtnBox[i].SetRmbBonus(bonus[i].rmb);
				}

				this.bonus = bonus;
            }
        }
		public void SetTaskList(PayloadTaskInfo list) 
		{
			for (int i = 0; i < m_taskCard.Length; i++) 
			{
				// Cards without a matching task keep their earlier content.
				if (i < list.taskList.Count)
					m_taskCard[i].SetTaskCard(list.taskList[i]);
			}
			m_gridView.Reposition();
			
			m_scrollView.AttachGridItemsKeyNavigation(m_gridView);

			for (int i = 0; i < list.gifts.Length; i++)
            {
				// A gift flag of "1" marks that box as collected.
				m_BtnBox[i].SetGet(list.gifts[i].ToString() == "1");
			}

			for (int i = 0; i < m_BtnBox.Length; i++)
            {
				// A box turns on once p_act reaches its liveness threshold; p_act 60 with
				// threshold 50 turns it on.
				if (i < this.bonus.Count)
					m_BtnBox[i].SetState(list.p_act >= this.bonus[i].liveness);
			}

			m_x = position2.transform.position.x - position1.transform.position.x;
			
			act_label.text = list.p_act.ToString();
			// p_act is read on a 0–100 scale, so 50 puts the marker at the middle of the bar and
			// fills the slider to 0.5.
			act_go.transform.position = new Vector3(position1.transform.position.x + (m_x * list.p_act) / 100, act_go.transform.position.y, act_go.transform.position.z);
			m_spriteSlider.fillAmount = list.p_act > 0 ? ((float)list.p_act) / 100 : 0;
			
			bubbleEffect.SetMovePosX(act_go.transform.position);
			bubbleEffect.ActiveBubbleTimer(0, true);
			
			// Gives keypad focus to the first card.
			UICamera.hoveredObject = m_taskCard[0].gameObject;
		}
		
		public void PlayActTween()
		{
			tween_act.ResetToBeginning();
			tween_act.PlayForward();
			
			bubbleEffect.ContinueMove(act_go.transform.position);
		}
		
		public void OnClickClose(GameObject obj) 
		{
			
			if (anim_ctl.Playing() == false)
				CallEvent(Event.Close);
		}
		
		/*
		 * 播放挑战任务动画
		 * index 挑战任务列表中的第几个任务（从上往下，从0开始数。
		 */
		public void PlayTaskGetAnim(string taskID, int num) 
		{
			// An ID that no card holds falls back to card 0.
			int index = 0; 
			for (int i = 0; i < m_taskCard.Length; i++) {
				if (m_taskCard[i].taskID.Equals(taskID))
				{
					index = i;
					break;
				}//if
			}//for
			
			PlayCardAnim(index);
		}
		
		/*
		 * 播放单张任务卡动画
		 */
		public void PlayCardAnim(int index) 
		{
			TweenScale tweenScale = TweenScale.Begin(m_taskCard[index].gameObject, 0.2f, new Vector3(0, 1, 1));
			tweenScale.style = UITweener.Style.Once;
			// The curve goes 0, 1, 0, so over 0.2 s the card narrows to zero width and comes back,
			// like a flip.
			tweenScale.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1.0f), new Keyframe(1, 0));
		}
		
		public int CardCount
		{
			get {
				return m_taskCard.Length;
			}
		}
		
		public void PlayAnim() {
			Show();
			anim_ctl.Play(true, false);
		}
		public void HideTask()
		{
			Hide();
			bubbleEffect.RecycleAll();
		}
		private void SelectOk(string m_taskID) {
			// Task selection is ignored while the animation plays.
			if (anim_ctl.Playing() == false)
			{
				CallEvent(Event.SelectOk, m_taskID);
			}
		}
	}
}
