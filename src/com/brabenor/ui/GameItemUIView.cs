/*
 * Skill item bar with lock, frozen, rage and horn items, plus three dantou items shown and hidden
 * together by a toggle button. RegistFun must come first: it stores the state callback,
 * initialises each item with its start and end states, and requests knapsack data. The reply fills
 * the item manager, after which InitItemNum sets the dantou and horn counts. InitSkillItem later
 * sets counts, purchase values, usability and cooldown times, and OnUpdate advances the cooldowns
 * of the lock, frozen and rage items.
 */
using System;
using com.brabenor.commonality.protocol;
using com.brabenor.game.fish;
using com.brabenor.socket;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.ui
{
    [Serializable]
    public class DantouBtn
    {
        //存储当前胆包摆炮数值
        [SerializeField]
        private GameToolItem dantou;
        public DantouBtn()
        {

        }

        /// <summary>
        /// 初始化胆包摆炮
        /// </summary>
        public void Init(Action<GameItemState> fun, GameItemState state_start, GameItemState state_end)
        {
            // Registers the callback with the given start state and NONE as the end state, and
            // marks the item usable with zero cooldown time. The seeded count of 3 is replaced by
            // InitDantou with the item manager's count.
            dantou.Init(fun, state_start, state_end);
            dantou.SetSkillItemUsable(true);
            dantou.SetSkillItemTime(0);

            //初始化胆包数量
            dantou.InitData(3, 0);
        }
        public void Show(bool show)
        {
            dantou.gameObject.SetActive(show);
        }

        //更新胆包摆炮数量
        internal void UpdateDantouSkillItemNum(int num)
        {
            dantou.UpdateItemNum(num);
        }

        //使用胆包摆炮道具
        internal void UseOneDantouSkillItem()
        {
            dantou.UseOneItem();
        }
        internal GameToolItem GetItem()
        {
            return dantou;
        }
    }
    [System.Serializable]
    public class GameItemUIView : UIView
    {
        public GameToolItem lock_item;

        public GameToolItem frozen_item;

        public GameToolItem rage_item;

        public GameToolItem horn_item;

        /// <summary>
        /// Toggle for all three dantou items; is_dantous_show records whether they are currently
        /// shown.
        /// </summary>
        public GameObject DantouSwitchBtn;

        [SerializeField]
        private DantouBtn dantou1;
        [SerializeField]
        private DantouBtn dantou5;
        [SerializeField]
        private DantouBtn dantou9;

        /// <summary>
        /// Set by RegistFun. InitDantou, the dantou items and the auto-fire handlers all use it, so
        /// it must be set before any of them run.
        /// </summary>
        private Action<GameItemState> item_fun;

        public bool is_dantous_show = false;

        /// <summary>
        /// Uses item_fun, so it must run after RegistFun; InitItemNum calls it once knapsack data
        /// has arrived. The three items start hidden, and their counts come from the pea1, pea5 and
        /// pea9 entries of the item manager.
        /// </summary>
        internal void InitDantou()
        {
            UITool.RegistClickFun(DantouSwitchBtn, OnBtnDantouSwitchClick);

            dantou1.Init(item_fun, GameItemState.DANTOU1, GameItemState.NONE);
            dantou5.Init(item_fun, GameItemState.DANTOU5, GameItemState.NONE);
            dantou9.Init(item_fun, GameItemState.DANTOU9, GameItemState.NONE);

            AllShowDantouBtns(false);

            int dantou1_num = 0;
            int dantou5_num = 0;
            int dantou9_num = 0;

            //存储当前胆包摆炮数量
            dantou1_num = GlobalUI.instance.com.GetGameAssets().GetItemManager().GetItem("pea1").num;
            dantou5_num = GlobalUI.instance.com.GetGameAssets().GetItemManager().GetItem("pea5").num;
            dantou9_num = GlobalUI.instance.com.GetGameAssets().GetItemManager().GetItem("pea9").num;
            //更新胆包摆炮数量
            dantou1.UpdateDantouSkillItemNum(dantou1_num);
            dantou5.UpdateDantouSkillItemNum(dantou5_num);
            dantou9.UpdateDantouSkillItemNum(dantou9_num);
        }

        public void OnBtnDantouSwitchClick(GameObject go)
        {
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);
            // Flips the shared visibility state, so one click shows all three items and the next
            // click hides all three.
            AllShowDantouBtns(!is_dantous_show);
        }

        public void AllShowDantouBtns(bool show)
        {
            dantou1.Show(show);
            dantou5.Show(show);
            dantou9.Show(show);
            is_dantous_show = show;
        }

        /// <summary>
        /// Any state other than the three dantou states returns null.
        /// </summary>
        internal GameToolItem GetDantouItem(GameItemState dantou_state)
        {
            switch (dantou_state)
            {
                case GameItemState.DANTOU1:
                    return dantou1.GetItem();
                case GameItemState.DANTOU5:
                    return dantou5.GetItem();
                case GameItemState.DANTOU9:
                    return dantou9.GetItem();
                default:
                    {
                        return null;
                    }
            }
        }

        internal GameObject getSwitchBtn()
        {
            return DantouSwitchBtn;
        }

        #region Function

        #region Init


        internal void RegistFun(Action<GameItemState> fun)
        {
            item_fun = fun;

            // Each item gets a start state and an end state. The horn uses NONE as its end state.
            lock_item.Init(fun, GameItemState.LOCK, GameItemState.UN_LOCK);

            frozen_item.Init(fun, GameItemState.FROZEN, GameItemState.UN_FROZEN);

            rage_item.Init(fun, GameItemState.RAGE, GameItemState.UN_RAGE);

            if (horn_item)
            {
                horn_item.Init(fun, GameItemState.HORN, GameItemState.NONE);
            }

            //刷新背包数量（在房间中还未请求背包数据前的默认背包显示）
            GlobalUI.instance.InGameRequestKnapsackData(ResponseFlashKnapsack);
        }
        /// <summary>
        /// Expects the knapsack payload at head[1]. The item manager parses it before InitItemNum
        /// reads counts from it, so this order is required.
        /// </summary>
        internal void ResponseFlashKnapsack(object[] head)
        {
            PayloadKnapsackItemList payload = head[1] as PayloadKnapsackItemList;
            ItemManager manager = GlobalUI.instance.com.GetGameAssets().GetItemManager();
            manager.ParseItems(payload);
            InitItemNum();
        }
        public void InitItemNum()
        {
            // Dantou items are set up only when a switch button is assigned. The horn count comes
            // from the item manager's horn entry, with a purchase value of 0.
            if (DantouSwitchBtn)
            {
                InitDantou();
            }

            int horn_num = GlobalUI.instance.com.GetGameAssets().GetItemManager().GetItem("horn").num;
            if (horn_item)
            {
                horn_item.InitData(horn_num, 0);
            }
        }
        /// <summary>
        /// Only the three timed skills are ticked here; the horn and dantou items get no per-frame
        /// update.
        /// </summary>
        internal void OnUpdate(float deltaTime)
        {
            lock_item.OnUpdate(deltaTime);
            frozen_item.OnUpdate(deltaTime);
            rage_item.OnUpdate(deltaTime);
        }
        #endregion

        #region SetData
        /// <summary>
        /// Counts come from the caller, while purchase values come from the item manager keys skls,
        /// sklb and sklk. Cooldown times are set to 30 for lock, 8 for frozen and 30 for rage, and
        /// the horn gets 0.
        /// </summary>
        internal void InitSkillItem(int lock_num, int frozen_num, int rage_num)
        {
            int l_num = GlobalUI.instance.com.GetGameAssets().GetItemManager().GetItemBuy("skls");
            int f_num = GlobalUI.instance.com.GetGameAssets().GetItemManager().GetItemBuy("sklb");
            int r_num = GlobalUI.instance.com.GetGameAssets().GetItemManager().GetItemBuy("sklk");
            lock_item.InitData(lock_num, l_num);
            frozen_item.InitData(frozen_num, f_num);
            rage_item.InitData(rage_num, r_num);
            SetLockSkillItemUsable();
            SetFrozenSkillItemUsable();
            SetRageSkillItemUsable();
            // Unlike the other items, the horn is optional, so it is checked before use.
            if (horn_item)
            {
                SetHornSkillItemUsable();
            }

            SetLockSkillTime(30);
            SetFrozenSkillTime(8);
            SetRageSkillTime(30);
            if (horn_item)
            {
                SetHornSkillTime(0);
            }
        }
        internal void SetLockSkillTime(float time)
        {
            lock_item.SetSkillItemTime(time);
        }
        internal void SetLockSkillItemUsable()
        {
            lock_item.SetSkillItemUsable(true);
        }
        internal void UpdateLockSkillItemNum(int num)
        {
            lock_item.UpdateItemNum(num);
        }
        /// <summary>
        /// The lock, frozen and rage Use methods call CoolingSkill, whereas the horn and dantou
        /// items call UseOneItem.
        /// </summary>
        internal void UseLockSkillItem()
        {
            lock_item.CoolingSkill();
        }

        internal void SetFrozenSkillTime(float time)
        {
            frozen_item.SetSkillItemTime(time);
        }
        internal void SetFrozenSkillItemUsable()
        {
            frozen_item.SetSkillItemUsable(true);
        }
        internal void UpdateFrozenSkillItemNum(int num)
        {
            frozen_item.UpdateItemNum(num);
        }
        internal void UseFrozenSkillItem()
        {
            frozen_item.CoolingSkill();
        }

        internal void SetRageSkillTime(float time)
        {
            rage_item.SetSkillItemTime(time);
        }

        internal void SetRageSkillItemUsable()
        {
            // Usable only when e8_vip is 3 or above. For example, with e8_vip at 2 the rage item
            // is unusable while lock and frozen stay usable.
            rage_item.SetSkillItemUsable(GlobalUI.instance.com.GetGameInfo().ext_config.e8_vip >= 3);
        }
        internal void UpdateRagSkillItemeNum(int num)
        {
            rage_item.UpdateItemNum(num);
        }
        internal void UseRagSkillItem()
        {
            rage_item.CoolingSkill();
        }

        internal void SetHornSkillTime(float time)
        {
            horn_item.SetSkillItemTime(time);
        }
        internal void SetHornSkillItemUsable()
        {
            horn_item.SetSkillItemUsable(true);
        }
        internal void UseOneHornSkillItem()
        {
            horn_item.UseOneItem();
        }

        /// <summary>
        /// Invokes the callback with AUTO_FIRE before logging the analytics event; item_fun must
        /// already be set by RegistFun.
        /// </summary>
        internal void OnOpenAutoFire(GameObject go)
        {
            item_fun.Invoke(GameItemState.AUTO_FIRE);
            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_Autofire);
        }

        internal void OnCloseAutoFire(GameObject go)
        {
            // Switches back with MANUAL_FIRE; no analytics event is logged on this path.
            item_fun.Invoke(GameItemState.MANUAL_FIRE);
        }
        #endregion
        #endregion
    }
}
