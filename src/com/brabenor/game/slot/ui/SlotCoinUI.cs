/*
 * Animates two coin labels with per-frame tweens driven from Update. PlayWinTween writes the
 * tween's floored value to the win label until the tween reports over, then resets the label to
 * "0" and hides it. PlayNowCoinTween counts the current-coin label up from temp by the floored
 * tween value, then snaps it to money_new and reports SlotState.wait through the callback set by
 * RegistDel. Start publishes the component as the static instance, so other code can reach it
 * through instance only after Start has run.
 */
using System;
using UnityEngine;
using com.brabenor.tool;
using com.brabenor.game.slot.game;

namespace com.brabenor.game.slot.ui
{
    public class SlotCoinUI : MonoBehaviour
    {
        [SerializeField]
        private UILabel win_label;
        [SerializeField]
        private UILabel now_coin_label;

        /// <summary>
        /// Each tween is configured by SetParam and advanced only while its matching play flag is
        /// true.
        /// </summary>
        private ITweenFunction win_label_tween = new ITweenFunction();
        private ITweenFunction now_coin_label_tween = new ITweenFunction();

        private bool win_label_tween_play = false;
        private int win_label_add = 0;


        private bool now_coin_label_tween_play = false;
        /// <summary>
        /// Base amount the running count is added to; now_coin_label_new is the exact final value
        /// shown when the tween ends, so rounding during the count-up never leaves a wrong total on
        /// screen.
        /// </summary>
        private int now_coin_label_temp = 0;
        private int now_coin_label_add = 0;
        private int now_coin_label_new = 0;

        /// <summary>
        /// Set by RegistDel and called without a null check when the now-coin tween ends, so it
        /// must be registered before a PlayNowCoinTween finishes.
        /// </summary>
        private Action<SlotState>StateChangeFun;

        public static SlotCoinUI instance;
        void Start()
        {
            win_label.gameObject.SetActive(false);
            instance = this;
        }

        public void RegistDel(Action<SlotState> StateChange)
        {
            StateChangeFun = StateChange;
        }

        public void PlayWinTween(int add_num,float time)
        {
            win_label_tween.SetParam(add_num, 0, ITweenFunction.EaseType.linear, time);
            win_label_add = add_num;
            win_label_tween_play = true;
        }

        public void PlayNowCoinTween(int temp,int add_num,float time,int money_new)
        {
            GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "Slot/A_score_2", false);
            now_coin_label.gameObject.SetActive(true);
            now_coin_label_tween.SetParam(0, add_num, ITweenFunction.EaseType.easeInQuad, time);
            now_coin_label_add = add_num;
            now_coin_label_temp = temp;
            now_coin_label_new = money_new;
            now_coin_label_tween_play = true;
        }

        // Update is called once per frame
        void Update()
        {
            if (win_label_tween_play)
            {
                if (win_label_tween.IsOver())
                {
                    win_label_tween_play = false;
                    win_label.text = "0";
                    win_label.gameObject.SetActive(false);
                }
                else
                {
                    float temp = win_label_tween.Update(Time.deltaTime);
                    win_label.text = Mathf.FloorToInt(temp).ToString();
                }
            }

            if (now_coin_label_tween_play)
            {
                if (now_coin_label_tween.IsOver())
                {
                    now_coin_label_tween_play = false;
                    now_coin_label.text = now_coin_label_new.ToString();
                    GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "Slot/A_score_3", false);
                    StateChangeFun(SlotState.wait);
                }
                else
                {
                    float temp = now_coin_label_tween.Update(Time.deltaTime);
                    // Example: temp 100 with a tween value of 37.8 shows 137.
                    now_coin_label.text = (now_coin_label_temp + Mathf.FloorToInt(temp)).ToString();
                }
            }
        }

        public void SetPlayerNowCoin(int money)
        {
            now_coin_label.text = money.ToString();
        }

        public void SetWinLabel(int win)
        {
            win_label.gameObject.SetActive(true);
            win_label.text = win.ToString();
        }
    }
}
