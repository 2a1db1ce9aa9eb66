/*
 * Shows the chips won at each of four seats as a short row of pooled Jetton objects that age out
 * and slide into place. Awake sets the static Instance and creates the pool and one queue per
 * seat, so it must run before AddJetton or FreeAllJetton. AddJetton spawns a jetton from the pool,
 * parents it under the seat's node at the next slot and queues it, dropping the oldest once more
 * than three are shown. Each frame, Update recycles the head of each queue after its interval and
 * steps every flagged jetton along x until it reaches the slot given by GetJettonPos.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.tool;
using com.brabenor.cmd_fish;

namespace com.brabenor.game.fish
{
    public class JettonManager : MonoBehaviour
    {
        [SerializeField]
        private Jetton jetton_Pre;
        [SerializeField]
        private Transform[] jetton_parents; //4个金币的父节点

        private UISprite spr_jetton_;//金币图片 //metal_score
        private UISprite spr_jetton_num_;//金币上面的子弹数量图 //metal_score2
        private UISprite spr_bg_c1_;//金币背景图，方块 //light_menu
        private UISprite spr_bg_c2_;//金币背景图 //score_bg_menu

        /// <summary>
        /// One list per seat, oldest first; index 0 holds the jetton that is aged out or dropped
        /// next.
        /// </summary>
        private List<Jetton>[] jetton_queue_; //金币队列
        public ObjectPool<Jetton> jetton_pool; //金币对象池

        private UISpriteAnimation g_top_coin;//每个鱼打掉的第一次分数添加特效
        //暂时每3个一移动
        private int kMaxShowJettonCount = 3; //显示超出3个时移动
        /// <summary>
        /// How long a queue head stays before Update recycles it, compared against
        /// TimerManager.SysCurrTime in that timer's units.
        /// </summary>
        private int kJettonMoveInterval = 2000;
        /// <summary>
        /// Distance a sliding jetton moves along x each frame. It is not scaled by deltaTime, so
        /// slide speed follows the frame rate.
        /// </summary>
        private float kJettonMoveOffset = 7;
        //menu显示层数
        private int kMaxLayerCount = 41;

        public static JettonManager Instance; //实例

        void Awake()
        {
            Instance = this;
            // Pool hooks: OnCreate builds a new instance, OnActive and OnDeactive toggle it on
            // spawn and recycle, and OnDestroyJetton destroys its GameObject when the pool
            // discards it.
            jetton_pool = new ObjectPool<Jetton>(8, 12, OnCreate, OnActive, OnDeactive, OnDestroyJetton);
            // Four fixed queues; every loop over ChairId.kChairIdMax indexes them, so that value
            // must not exceed four.
            jetton_queue_ = new List<Jetton>[4] { new List<Jetton>(), new List<Jetton>(), new List<Jetton>(), new List<Jetton>() };
        }

        //创建时
        Jetton OnCreate()
        {
            // New instances start under this manager with zero position and unit scale; AddJetton
            // reparents them to a seat node afterwards.
            GameObject go = GameObject.Instantiate(jetton_Pre.gameObject) as GameObject;
            go.transform.parent = transform;
            go.transform.localPosition = Vector2.zero;
            go.transform.localScale = Vector3.one;
            Jetton jetton = go.GetComponent<Jetton>();
            return jetton;
        }

        //再对象池中删除时调用
        public void OnDestroyJetton(Jetton jetton)
        {
            if (null != jetton)
            {
                GameObject.Destroy(jetton.gameObject);
            }
        }


        void OnActive(Jetton jetton)
        {
            jetton.gameObject.SetActive(true);
        }
        void OnDeactive(Jetton jetton)
        {
            if (null != jetton)
            {
                jetton.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 在init_pos位置处创建一个Jetton
        /// </summary>
        /// <param name="init_pos"></param>
        /// <returns></returns>
        Jetton CreateJetton(Vector3 init_pos)
        {
            // A pooled jetton may keep the position and scale from its last use, so both are reset
            // on every spawn.
            Jetton jetton = jetton_pool.Spawn();
            jetton.transform.localPosition = init_pos;
            jetton.transform.localScale = Vector3.one;
            return jetton;
        }

        /// <summary>
        /// onDestory
        /// </summary>
        public void OnDestory()
        {
            // 清空所有的子弹
            FreeAllJetton();
            // The pool is destroyed only after everything is recycled and the queues are cleared,
            // so no queue keeps a destroyed jetton.
            jetton_pool.DestroyPool();
        }

        public void FreeAllJetton()
        {
            // 回收所有
            jetton_pool.RecycleAll();
            // Queues are cleared after recycling so that Update never touches a jetton that is
            // back in the pool.
            for (UInt16 chair_id = 0; chair_id < (int)ChairId.kChairIdMax; ++chair_id)
            {
                jetton_queue_[chair_id].Clear();
            }
        }

        void Update()
        {
            //多个玩家
            for (UInt16 chair_id = 0; chair_id < (int)ChairId.kChairIdMax; ++chair_id)
            {
                if (0 == jetton_queue_[chair_id].Count)
                {
                    continue;
                }
                int sys_time = TimerManager.SysCurrTime;
                Vector2 to_pos = Vector2.zero;

                Jetton jetton = jetton_queue_[chair_id][0];
                // Once the head has been shown longer than kJettonMoveInterval it is recycled. A
                // head added at 10000 goes on the first frame after 12000.
                if (jetton.add_tick + kJettonMoveInterval < sys_time)
                {
                    //回收超出显示数的第一个金币
                    jetton_pool.Recycle(jetton);
                    jetton_queue_[chair_id].Remove(jetton);
                    if (0 == jetton_queue_[chair_id].Count)
                    {
                        continue;
                    }
                    //时间重新添加
                    jetton = jetton_queue_[chair_id][0];
                    // The new head's timer restarts here, so one jetton leaves per interval per
                    // seat rather than every old one at once.
                    jetton.add_tick = sys_time;

                    //移动标志重新置真
                    foreach (Jetton jetton_move in jetton_queue_[chair_id])
                    {
                        // Every remaining jetton now has a slot one step nearer the origin, so all
                        // of them are flagged to slide.
                        jetton_move.move = true;
                    }
                }

                // i is each jetton's slot in the queue, which GetJettonPos turns into its target
                // x.
                int i = 0;
                foreach (Jetton jetton_move in jetton_queue_[chair_id])
                {
                    jetton_move.OnUpdate(Time.deltaTime);
                    //另一个位置
                    to_pos = GetJettonPos(chair_id, i++, jetton_move.CellWidth);
                    if (jetton_move.move)
                    {
                        // Seats 0 and 2 lay slots along positive x, so sliding lowers x; seats 1
                        // and 3 use negative x and raise it. The step is clamped at the target:
                        // with an offset of 7, a jetton at 80 heading for 40 goes 73, 66 and so on
                        // to 45, then stops at 40 and clears move.
                        switch (chair_id)
                        {
                            case 0:
                            case 2:
                                {
                                    jetton_move.postion.x -= kJettonMoveOffset;
                                    if (jetton_move.postion.x <= to_pos.x)
                                    {
                                        jetton_move.postion.x = to_pos.x;
                                        jetton_move.move = false;
                                    }
                                }
                                break;

                            case 1:
                            case 3:
                                {
                                    jetton_move.postion.x += kJettonMoveOffset;
                                    if (jetton_move.postion.x >= to_pos.x)
                                    {
                                        jetton_move.postion.x = to_pos.x;
                                        jetton_move.move = false;
                                    }
                                }
                                break;
                        }
                        jetton_move.SetPositionX(jetton_move.postion.x);
                    }
                }
            }
        }

        public void AddJetton(int chair_id, int score, FishKind fish_kind, int color_index, int kJettonLayer)
        {
            // Seats out of range and scores of zero or less are ignored. Any color other than blue
            // or purple becomes blue.
            if (chair_id >= (int)ChairId.kChairIdMax)
            {
                return;
            }
            if (score <= 0)
            {
                return;
            }
            if (color_index != (int)JettonColor.JetConBlue && color_index != (int)JettonColor.JetConPurple)
            {
                color_index = (int)JettonColor.JetConBlue;
            }

            // Queues and parent nodes are indexed by the view seat from SwitchView, while
            // GetJettonPos takes the raw chair id and converts it itself.
            int switch_id = PlayerManager.SwitchView(chair_id);
            // 从子弹或者推出队列中创建一个金币
            Jetton jetton = CreateJetton(Vector3.zero);
            // 初始位置
            Vector2 init_pos = GetJettonPos(chair_id, jetton_queue_[switch_id].Count, jetton.CellWidth);
            Vector3 local_pos = Vector3.zero;
            jetton.transform.parent = jetton_parents[switch_id];
            jetton.transform.localEulerAngles = Vector3.zero;

            //这次结算赢的分数相当于多少个层数的显示
            float layer_ = (float)kJettonLayer / (float)kMaxLayerCount;
            // A move from zero by up to one unit in y over a duration of 0.5, handed to the
            // jetton's Init as its animation.
            ActionMoveTo action_to = new ActionMoveBy(0.5f, Vector2.zero, new Vector2(0, layer_ > 1 ? 1 : layer_));
            jetton.Init(switch_id, action_to, score, false, kMaxLayerCount);
            jetton.SetPosition(init_pos.x, init_pos.y);
            jetton.add_tick = TimerManager.SysCurrTime;
            jetton.color_index = color_index;
            jetton.score = score;
            // 放到金币队列中
            jetton_queue_[switch_id].Add(jetton);
            // With more than three shown, the oldest is recycled at once and the rest are flagged
            // to slide one slot toward the origin.
            if (jetton_queue_[switch_id].Count > kMaxShowJettonCount)
            {
                //回收超出显示数的第一个金币
                jetton = jetton_queue_[switch_id][0];
                jetton_pool.Recycle(jetton);
                jetton_queue_[switch_id].Remove(jetton);

                //移动标志重新置真
                foreach (Jetton jetton_move in jetton_queue_[switch_id])
                {
                    jetton_move.move = true;
                }
            }
        }

        /// <summary>
        /// Target x for a slot is width times the slot index, positive for view seats 0 and 2 and
        /// negative for 1 and 3, with y always 0. An out-of-range chair id returns the origin.
        /// </summary>
        Vector2 GetJettonPos(int chair_id, int size, int width)
        {
            Vector2 pos = Vector2.zero;
            if (chair_id >= (int)ChairId.kChairIdMax)
            {
                return pos;
            }
            int switch_id = PlayerManager.SwitchView(chair_id);
            switch (switch_id)
            {
                case 0:
                    pos.x = width * size;
                    break;
                case 1:
                    pos.x = -width * size;
                    break;
                case 2:
                    pos.x = width * size;
                    break;
                case 3:
                    pos.x = -width * size;
                    break;
            }
            return pos;
        }
    }
}
