/*
 * Tracks which lobby icons may show. FlagSwitch holds each icon's default on or off state, and
 * FlagData holds the icon sprites; each of its Active methods toggles one sprite and writes the
 * result into the static GlobalUI.flag_switch. The exercise, exchange, ranking-list and trumpet
 * switches can only be turned off this way, while the task and mail switches follow the argument
 * both ways.
 */
using System;
using UnityEngine;

namespace com.brabenor.ui
{
    /// <summary>
    /// 管理图标是否显示
    /// </summary>
    public class FlagSwitch
    {
        public FlagSwitch()
        {
            switch_exercise = true;         // 练习开关
            switch_exchange = true;         // 兑换开关
            switch_rankinglist = true;      // 排行榜
            switch_trumpet = false;         // 小喇叭默认关闭
            switch_task = false;            // 任务默认关闭
            switch_mail = false;             // 邮件默认关闭
        }

        public bool switch_exercise;
        public bool switch_exchange;
        public bool switch_rankinglist;
        public bool switch_trumpet;
        public bool switch_task;
        public bool switch_mail;
    };

    /// <summary>
    /// Serializable so the sprite fields can be assigned in the Unity inspector as part of an
    /// owning component.
    /// </summary>
    [Serializable]
    public class FlagData
    {
        public FlagData()
        {
        }

        /// <summary>
        /// The Unity object check skips the SetActive call when no sprite is assigned, but the
        /// switch is still updated.
        /// </summary>
        public void FlagExerciseActive(bool active)
        {
            if (flag_exercise)
            {
                flag_exercise.gameObject.SetActive(active);
            }
            // A true argument shows the sprite without resetting the switch, so after a false call
            // the switch stays false.
            if (!active)
            {
                GlobalUI.flag_switch.switch_exercise = false;
            }
        }

        public void FlagExchangeActive(bool active)
        {
            if (this.flag_exchange)
            {
                this.flag_exchange.gameObject.SetActive(active);
            }
            if (!active)
            {
                GlobalUI.flag_switch.switch_exchange = false;
            }
        }

        public void FlagRankingListActive(bool active)
        {
            if (this.flag_RankingList)
            {
                this.flag_RankingList.gameObject.SetActive(active);
            }
            if (!active)
            {
                GlobalUI.flag_switch.switch_rankinglist = false;
            }
        }

        public void FlagTumpetActive(bool active)
        {
            if (this.flag_trumpet)
            {
                this.flag_trumpet.gameObject.SetActive(active);
            }
            if (!active)
            {
                GlobalUI.flag_switch.switch_trumpet = false;
            }
        }

        public void FlagTaskActive(bool active)
        {
            if (this.flag_task)
            {
                this.flag_task.gameObject.SetActive(active);
            }
            
            // Unlike the first four flags, this switch is set to the argument, so it can turn back
            // on.
            GlobalUI.flag_switch.switch_task = active;
        }
        public void FlagMailActive(bool active)
        {
            if (flag_mail)
            {
                // The sprite shows only when the app switch is also on, but the flag records
                // active alone. For example, active true with app_switch false hides the sprite
                // yet sets switch_mail to true.
                flag_mail.gameObject.SetActive(active && GlobalObject.g_switch.app_switch);
            }
            
            GlobalUI.flag_switch.switch_mail = active;
        }

        public UISprite flag_exercise;
        public UISprite flag_exchange;
        public UISprite flag_RankingList;
        public UISprite flag_trumpet;
        public UISprite flag_task;
        public UISprite flag_mail;
    };
}
