/*
 * A treasure box with a countdown. ShowBox stores the callback, shows the view and resumes the
 * idle timer, and each OnUpdate shows the remaining seconds in the label. Either a tap on box or
 * the idle timer running out calls BoxEffectPlay, which reports true, hides go and starts the
 * effect wait timer. When that timer fires, EndTreasueBox reports false, stops both timers and
 * hides the view.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.tool.timer;
using System;

namespace com.brabenor.game.treasure {
    public class UITreasureBox : UIViewM {
        [SerializeField]
        GameObject go;
        [SerializeField]
        GameObject box;
        [SerializeField]
        UILabel time;
        [SerializeField]
        private float minus_wait_time = 10;
        [SerializeField]
        private float play_effect_time = 5;
        private MyTimer unTounch_timer;
        private MyTimer effect_wait_timer;
        private Action<bool> fun;
        void Awake() {
            UITool.RegistClickFun(box, TouchScreen);
            unTounch_timer = new MyTimer(BoxEffectPlay, minus_wait_time);
            effect_wait_timer = new MyTimer(EndTreasueBox,play_effect_time);
            Hide();
        }


        public void OnUpdate(float deltaTime) {
            if (unTounch_timer != null) {
                unTounch_timer.OnUpdate();
                if (unTounch_timer.TimerEnabled) {
                    // GetTime returns whole seconds, so the label counts down: with a 10-second
                    // wait and 3 seconds passed, it shows "7".
                    int time = unTounch_timer.GetTime();
                    SetWaitTime((minus_wait_time - time).ToString());
                }
            }
            if (effect_wait_timer != null) {
                effect_wait_timer.OnUpdate();
            }
        }

        //ClickBack 0 点了箱子 1 收获箱子
        public void ShowBox(Action<bool> fun) {
            this.fun = fun;
            Show();
            GameObjeActive(true);
            // The label shows the full wait before the first tick.
            SetWaitTime(minus_wait_time.ToString());
            if(unTounch_timer!=null){
                unTounch_timer.ResumeTimerEnabled();
            }
            if(effect_wait_timer!=null){
                // The effect timer is disabled in case an earlier showing left it running.
                effect_wait_timer.TimerEnabled = false;
            }
        }

        void SetWaitTime(string text) {
            if (time) {
                time.text = text;
            }
        }

        void TouchScreen(GameObject go) {
            BoxEffectPlay();
        }

        //设置宝箱消失
        void BoxEffectPlay() {
            BackCall(true);
            GameObjeActive(false);
            if (unTounch_timer != null) {
                // The idle timer is stopped so that it cannot call BoxEffectPlay again after a
                // tap.
                unTounch_timer.TimerEnabled = false;
            }
            if (effect_wait_timer != null) {
                effect_wait_timer.ResumeTimerEnabled();
            }
        }

        void EndTreasueBox() {
            // Both timers stop here, so nothing more happens until the next ShowBox.
            if (unTounch_timer != null) {
                unTounch_timer.TimerEnabled = false;
            }
            if (effect_wait_timer != null) {
                effect_wait_timer.TimerEnabled = false;
            }
            BackCall(false);
            Hide();
        }

        void BackCall(bool touch) {
            if (fun != null) {
                fun(touch);
            }
        }

        void GameObjeActive(bool active) {
            if (go) {
                go.SetActive(active);
            }
        }
    }
}
