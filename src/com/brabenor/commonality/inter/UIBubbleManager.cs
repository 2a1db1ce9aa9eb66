/*
 * Abstract base that spawns pooled bubble effects at a set of parent transforms, with one timer
 * per parent. Awake lets the subclass initialise through OnAwake, builds the ObjectPool with
 * create, activate, deactivate and destroy callbacks, and pairs each parent index with a MyTimer
 * on ActiveBubble. Timers advance only through OnUpdate2, which is left to the subclass's OnUpdate
 * to call. When ActiveBubble fires it spawns a bubble, parents it under the matching transform,
 * records its ParentID, tracks it and hands it to BubbleMove for the subclass's path. Bubbles go
 * back through RecycleBubble, which each one is given on creation.
 */
using UnityEngine;
using com.brabenor.tool;
using com.brabenor.tool.timer;
using System.Collections.Generic;
using System;

namespace com.brabenor.commonality.inter
{
	/// <summary>
	/// Bubble管理类气泡管理类
	/// </summary>
	[Serializable]
	public abstract class UIBubbleManager : MonoBehaviour {
		/// <summary>
		/// Bounds handed to the ObjectPool constructor together with pool_min.
		/// </summary>
		public int pool_max=40;
		public BubbleEffect bubble_;
		public int pool_min;
	    public float scale_max=1f;
	    public float scale_min=0.6f;

        public UIAtlas atlas;
        /// <summary>
        /// 精灵的名字
        /// </summary>
        public string spritename;
        /// <summary>
        /// When set, each new bubble gets the sprite named spritename from atlas.
        /// </summary>
        public bool reset_sprite;
        //出生位置父节点
        /// <summary>
        /// 父物体
        /// </summary>
	    public Transform[] parents;
	    public float pos_y_min=-10;
	    public float pos_y_max=10;
	    //一个气泡运动周期
	    public float create_time=0.7f;
	    /// <summary>
	    /// Kept out of Unity serialization; the list is filled in Awake.
	    /// </summary>
	    [NonSerialized]
	    public List<MyTimer> timers=new List<MyTimer>();
	    //位置
	    public float pos_x_move=80;
	    /// <summary>
	    /// 气泡池
	    /// </summary>
	    public ObjectPool<BubbleEffect> bubble_pool;
	    /// <summary>
	    /// 气泡集合
	    /// </summary>
	    private List<BubbleEffect> bubble_vector_;
	    /// <summary>
	    /// Depth given to every bubble as it is created.
	    /// </summary>
	    public int dapth=23;
		
        /// <summary>
        /// 子类实现初始化
        /// </summary>
        protected abstract void OnAwake();
        /// <summary>
        /// 每个气泡都需要去实现气泡运动轨迹
        /// </summary>
        /// <param name="bubble"></param>
        protected abstract void BubbleMove(BubbleEffect bubble);
	    /// <summary>
	    /// 更新方法
	    /// </summary>
	    /// <param name="deltaTime"></param>
	    public abstract void OnUpdate(float deltaTime);
        /// <summary>
        /// 初始化
        /// </summary>
	    private void Awake () {
            // Runs before the pool and timers are built, so pool sizes or parents it sets take
            // effect.
            OnAwake();
	        bubble_pool = new ObjectPool<BubbleEffect>(pool_min, pool_max, OnCreate, OnActive, OnDeactive, BubbleDestroy);
	        bubble_vector_ = new List<BubbleEffect>();
	        for (int i = 0,count=parents.Length; i < count; i++)
	        {
	            timers.Add(new MyTimer(ActiveBubble, create_time, i) );
	        }
	    }
        /// <summary>
        /// 刷新计时器
        /// </summary>
        /// <param name="deltaTime"></param>
	    protected void OnUpdate2(float deltaTime)
	    {
	        foreach (MyTimer timer in timers)
	        {
	            timer.OnUpdate();
	        }
	    }
        /// <summary>
        /// 激活泡泡计时器，0是Idle气泡，1为Happy气泡
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="active">激活</param>
	    public void ActiveBubbleTimer(int index,bool active)
	    {
	        // Indexes past the timer list are ignored.
	        if (timers.Count > 0 && index<timers.Count)
	        {
	            timers[index].ReSetTime();
	            timers[index].TimerEnabled = active;
	        }
	    }
        /// <summary>
        /// 激活所有泡泡计时器
        /// </summary>
        /// <param name="active">激活</param>
        public void ActiveBubbleTimerAll(bool active)
        {
            // Applies the same reset and flag to each parent's timer in turn.
            for(int i=0;i<timers.Count;i++)
            {
                ActiveBubbleTimer(i,active);
            }
        }
        /// <summary>
        /// 回收所有气泡
        /// </summary>
	    public void RecycleAll()
	    {
	        // The checks let this run before Awake has built the pool and list.
	        if (bubble_pool != null)
	        {
                bubble_pool.RecycleAll();
            }
	        if (bubble_vector_ != null)
	        {
                bubble_vector_.Clear();
	        }
	    }
        /// <summary>
        /// 退出时候调用
        /// </summary>
	    public void OnDestory()
	    {
            // The method name is not a Unity message, so this pool teardown runs only when called
            // directly.
            bubble_pool.DestroyPool();
	    }
        /// <summary>
        /// 继续运动泡泡设置目的地
        /// </summary>
        /// <param name="to"></param>
	    public void ContinueMove(Vector3 to)
	    {
            if (bubble_vector_ != null)
	        {
	            foreach (BubbleEffect e in bubble_vector_)
	            {
	                // Bubbles whose ParentID is outside parents are skipped; the rest get the
	                // target in their own parent's local space.
	                if (e.ParentID < parents.Length)
	                {
	                    e.ContinueMove(parents[e.ParentID].InverseTransformPoint(to));
	                }
	            }
	        }
	    }
        /// <summary>
        /// 设置泡泡移动的长度
        /// </summary>
        /// <param name="to"></param>
        public void SetMovePosX(Vector3 to)
        {
            if (parents.Length>0)
            {
                // Only the first parent's local frame is used, and only its x.
                pos_x_move = parents[0].InverseTransformPoint(to).x;
            }
        }
        /// <summary>
        /// 创建泡泡
        /// </summary>
        /// <returns></returns>
        private BubbleEffect OnCreate()
        {
            //创建新的气泡
            GameObject tmp_obj = (GameObject)Instantiate(bubble_.gameObject);
            //气泡物体父节点为当前父节点
            tmp_obj.transform.parent = transform;
            //本地位置为（0.0.0）
            tmp_obj.transform.localPosition = Vector3.zero;
            //本地角度(0.0.0)
            tmp_obj.transform.localEulerAngles = Vector3.zero;
            //本地缩放（1.1.1）
            tmp_obj.transform.localScale = Vector3.one;
            BubbleEffect tmp_bubble = tmp_obj.GetComponent<BubbleEffect>();
            // Gives the bubble its way back to the pool and out of the tracked list.
            tmp_bubble.RegistFun(RecycleBubble);
            if (reset_sprite)
            {
                tmp_bubble.SetSprite(atlas, spritename);
            }

            tmp_bubble.SetDepth(dapth);
            return tmp_bubble;
        }
        /// <summary>
        /// spawn的时候
        /// </summary>
        /// <param name="bubble"></param>
        private void OnActive(BubbleEffect bubble)
        {
            if (bubble != null)
            {
                bubble.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// recycle, reset的时候
        /// </summary>
        /// <param name="bubble"></param>
        private void OnDeactive(BubbleEffect bubble)
        {
            if (bubble != null)
            {
                bubble.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 消毁
        /// </summary>
        /// <param name="bubble"></param>
        private void BubbleDestroy(BubbleEffect bubble)
        {
            if (bubble != null)
            {
                Destroy(bubble.gameObject);
            }
        }
        /// <summary>
        /// 激活泡泡
        /// </summary>
        /// <param name="index"></param>
        private void ActiveBubble(int index)
        {
            if (parents != null && index < parents.Length)
            {
                Transform tmp_trans = parents[index];
                // Re-enables and resets this parent's timer, so each firing keeps the cycle going.
                ActiveBubbleTimer(index, true);
                // A null parent still keeps the timer running but spawns nothing.
                if (tmp_trans != null)
                {
                    BubbleEffect tmp_bubble = bubble_pool.Spawn();
                    // The check keeps one entry per bubble when the pool hands out one already
                    // tracked.
                    if (!bubble_vector_.Contains(tmp_bubble))
                    {
                        bubble_vector_.Add(tmp_bubble);
                    }
                    // Moves the bubble from this manager, where OnCreate put it, to the parent it
                    // belongs to.
                    tmp_bubble.transform.parent = tmp_trans;
                    tmp_bubble.ParentID = index;
                    BubbleMove(tmp_bubble);
                }
                if (timers.Count > 0 && index < timers.Count)
                {
                    timers[index].ReSetTime();
                }
            }
        }
        /// <summary>
        /// 回收
        /// </summary>
        /// <param name="bubble"></param>
        private void RecycleBubble(BubbleEffect bubble)
        {
            bubble_pool.Recycle(bubble);
            // Only tracked bubbles are removed; an untracked one is just recycled.
            if (bubble_vector_.Contains(bubble))
            {
                bubble_vector_.Remove(bubble);
            }
        }
		
	}
}
