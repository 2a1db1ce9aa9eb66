/*
 * Drives one tool button: a lock button, a cooldown overlay, and a label showing either the owned
 * count or the price. Init stores a callback and two state values. Clicking the lock button plays
 * a sound and passes the start state to the callback, and a finished cooldown passes the end
 * state. CoolingSkill only sets a state. OnUpdate then steps it from Start through Ing and End
 * back to NONE, filling the overlay down from 1 to 0 over lock_time seconds. Clicking the overlay
 * shows a cooling hint on the current player.
 */
using com.brabenor.game;
using com.brabenor.game.fish;
using System;
using UnityEngine;

namespace com.brabenor.ui
{
    public class GameToolItem : MonoBehaviour
    {
        [SerializeField]
        private GameObject btn_lock;
        [SerializeField]
        private UISprite lock_ing;
        [SerializeField]
        private UISprite lock_ui;
        [SerializeField]
        private UILabel num_label;
        [SerializeField]
        private GameObject rmb_icom;
        /// <summary>
        /// Cooldown length in seconds, set by SetSkillItemTime. It is also the divisor for the
        /// overlay fill ratio.
        /// </summary>
        private float lock_time = 0;
        /// <summary>
        /// Seconds left in the running cooldown, counted down by OnUpdate.
        /// </summary>
        private float curr_lock_time = 0;
        private Action<GameItemState> item_fun;
        private LockTimerState curr_lock_state;
        private GameItemState game_item_state_start;
        private GameItemState game_item_state_end;

        public int ItemNum{get;set;}

        public int ItemPrice{get;set;}

        internal void OnUpdate(float deltaTime)
        {
            switch (curr_lock_state)
            {
                case LockTimerState.NONE:
                    break;
                case LockTimerState.Item_Timer_Start:
                    // Start lasts a single frame and resets the countdown to full, so calling
                    // CoolingSkill again mid-cooldown restarts it from the beginning.
                    curr_lock_time = lock_time;
                    if (lock_ing)
                    {
                        this.lock_ing.fillAmount=1f;
                        this.lock_ing.gameObject.SetActive(true);
                    }
                    curr_lock_state = LockTimerState.Item_Timer_Ing;
                    break;
                case LockTimerState.Item_Timer_Ing:
                    curr_lock_time -= deltaTime;
                    if (lock_ing)
                    {
                        // Clamping keeps the fill from going negative. For example, with lock_time
                        // 5, 0.3 s left and a 0.5 s frame, the fill becomes 0 instead of -0.04.
                        // Without lock_ing, the value can dip below zero, which the check below
                        // still catches.
                        if (curr_lock_time < 0)
                            curr_lock_time = 0;
                        float fillAmount = curr_lock_time / lock_time;
                        this.lock_ing.fillAmount = fillAmount;
                    }
                    if (curr_lock_time <= 0)
                    {
                        // The end callback runs on the next frame, in the End case, not in this
                        // frame.
                        curr_lock_state = LockTimerState.Item_Timer_End;
                    }
                    break;
                case LockTimerState.Item_Timer_End:
                    if (lock_ing)
                        this.lock_ing.gameObject.SetActive(false);
                    curr_lock_state = LockTimerState.NONE;
                    // Init must have set item_fun, since this call is not null-checked.
                    this.item_fun(game_item_state_end);
                    break;
                default:
                    break;
            }
        }
        internal void Init(Action<GameItemState> fun,GameItemState state_start,GameItemState state_end)
        {
            game_item_state_start = state_start;
            game_item_state_end = state_end;
            this.item_fun = fun;
            UITool.RegistClickFun(btn_lock, OnLOCK);
            // Init needs lock_ing assigned, because its gameObject is read here before the guarded
            // check below.
            UITool.RegistClickFun(lock_ing.gameObject, OnSkillCooling);
            if (btn_lock)
            {
                btn_lock.gameObject.SetActive(true);
            }
            if (lock_ing)
                lock_ing.gameObject.SetActive(false);
        }

        internal void SetSkillItemUsable(bool show)
        {
            if (lock_ui)
                lock_ui.gameObject.SetActive(!show);
        }

        internal void SetSkillItemTime(float skilltime)
        {
            lock_time = skilltime;
        }

        internal void CoolingSkill()
        {
            curr_lock_state = LockTimerState.Item_Timer_Start;
        }

        internal bool IsLock()
        {
            // Reports whether the lock button object itself is active, or false when none is
            // assigned.
            return btn_lock ? btn_lock.activeSelf : false;
        }

        #region 
        private void OnLOCK(UnityEngine.GameObject go)
        {
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);
            this.item_fun(game_item_state_start);
        }

        private void OnSkillCooling(UnityEngine.GameObject go)
        {
            if (PlayerManager.instance.CurrPlayer() != null)
                {
                    PlayerManager.instance.CurrPlayer().ShowPlayerHint("技能正在冷却中");
                }
        }
        public void UseOneItem()
        {
            // The count is only lowered while it stays non-negative. For example, ItemNum 0 gives
            // t = -1, so the count stays 0 and a warning is logged.
            int t = ItemNum - 1;
            if (t >= 0)
            {
                ItemNum = t;
                UpdateItemNum(ItemNum);
            }
            else
            {
                Debug.LogWarning("Skill_Item_Use_Error");
            }
        }
        public void UpdateItemNum(int num)
        {
            // UpdateNumber also writes ItemNum, so this call changes the stored count, not only
            // the label.
            UpdateNumber(num);
        }
        #endregion
        public void InitData(int num, int price)
        {
            this.ItemNum = num;
            // The price must be stored before UpdateNumber runs, because the label choice reads
            // it.
            this.ItemPrice = price;
            UpdateNumber(ItemNum);
        }
        public void UpdateNumber(int num)
        {
            ItemNum = num;
            // The count is shown in white when items remain or the item is free; otherwise the
            // price is shown in yellow with the rmb_icom object. For example, ItemNum 0 with
            // ItemPrice 50 shows "50" in yellow, while ItemNum 0 with ItemPrice 0 shows "0" in
            // white.
            if (this.ItemNum > 0 || this.ItemPrice == 0)
            {
                num_label.text = this.ItemNum.ToString();
                if (rmb_icom)
                    rmb_icom.SetActive(false);
                num_label.color = Color.white;
            }
            else
            {
                num_label.text = this.ItemPrice.ToString();
                if (rmb_icom)
                    rmb_icom.SetActive(true);
                num_label.color = Color.yellow;

            }
        }
    }
}
