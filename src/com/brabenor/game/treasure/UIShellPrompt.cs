/*
 * A tap-to-fill progress prompt. curr_state advances from the owner's OnUpdate: StartPrompt, then
 * PromptTouch with the hint shown, then StartTouch, Touching, PromptEnd and back to None. Each tap
 * on box raises the target curr_amount, and AmountAddAnim moves the sprite fill toward it a step
 * per update. When taps stop, the idle timer switches on draining. Amounts are kept on a 0–100
 * scale internally, while fillAmount and the callbacks use 0–1; RegistFunction supplies the
 * per-change and per-tap callbacks.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.tool.timer;
using System;

namespace com.brabenor.game.treasure {
    public class UIShellPrompt : UIViewM {
        [SerializeField]
        ShellPromptAnim text_anim;
        [SerializeField]
        UISprite progress_sprite;
        [SerializeField]
        GameObject hand;
        [SerializeField]
        GameObject game_box;
        [SerializeField]
        GameObject box;
        [SerializeField]
        AudioSource audio_soure;

        /// <summary>
        /// This is the amount added to the target per tap on the 0–100 scale; with the default of
        /// 2, 50 taps fill the bar.
        /// </summary>
        [SerializeField]
        float amount_touch_speed = 2;
        /// <summary>
        /// This is the number of updates over which the gap between the fill and the target is
        /// closed after a tap.
        /// </summary>
        [SerializeField]
        int amount_add_num = 5;
        /// <summary>
        /// This is subtracted from curr_amount on each update while draining; at 0.3, a full bar
        /// takes about 334 updates to empty.
        /// </summary>
        [SerializeField]
        float amount_minus_speed = 0.3f;
        [SerializeField]
        float minus_wait_time = 0.4f;

        /// <summary>
        /// This is the fill step per update, recomputed on every tap from the current gap.
        /// </summary>
        float amount_add_elapsed = 1;
        /// <summary>
        /// This is the full scale: a value of 100 maps to a fillAmount of 1.
        /// </summary>
        float percent = 100;

        private bool isTouch = false;
        private float curr_amount = 0;
        private MyTimer progress_unTounch_timer;
        private bool amount_minus = false;
        private ShellPromptState curr_state = ShellPromptState.None;
        private Action<float> fun_progress;
        private Action<float> fun_touch;

        public enum ShellPromptState {
            None,
            StartPrompt,
            PromptTouch,
            StartTouch,
            Touching,
            PromptEnd
        }

        void Awake() {
            UITool.RegistClickFun(box, TouchScreen);
            progress_unTounch_timer = new MyTimer(StartMinusAnim, minus_wait_time);
            text_anim.InitData();
            SetTextActive(false);
            Hide();
        }


        public void RegistFunction(Action<float> fun_progress, Action<float> fun_touch) {
            this.fun_progress = fun_progress;
            this.fun_touch = fun_touch;
        }

        /// <summary>
        /// There is no transition check; the owner starts the sequence by setting StartPrompt.
        /// </summary>
        public void SetPromptState(ShellPromptState state) {
            curr_state = state;
        }

        public float GetProgressAmount() {
            return progress_sprite ? progress_sprite.fillAmount : 0;
        }

        public void OnUpdate(float deltaTime) {

            switch (curr_state) {
                case ShellPromptState.None:

                    break;
                case ShellPromptState.StartPrompt:
                    StartTouch();
                    break;
                case ShellPromptState.PromptTouch:
                    // The hint animation only advances while the prompt waits for the first tap.
                    text_anim.OnUpdate(Time.deltaTime);
                    break;

                case ShellPromptState.StartTouch:
                    // StartTouch lasts a single update: it switches to Touching and hides the
                    // hint.
                    SetPromptState(ShellPromptState.Touching);
                    SetTextActive(false);
                    break;
                case ShellPromptState.Touching:
                    // Draining runs before adding in each update, but after a tap amount_minus is
                    // false, so only the add step moves the fill.
                    progress_unTounch_timer.OnUpdate();
                    AmountMinusAnim();
                    AmountAddAnim();
                    break;
                case ShellPromptState.PromptEnd:
                    // Further taps are now ignored, and the fill stays where it reached.
                    isTouch = false;
                    SetPromptState(ShellPromptState.None);
                    break;
            }
        }

        void PlaySoure(float volume) {
            // The clip is started only when it is not already playing, so rising fill changes the
            // volume without restarting it. A fill of 0.4 plays at volume 0.4.
            if (!audio_soure.isPlaying) {
                audio_soure.Play();
            }
            audio_soure.volume = volume;

        }

        void SetTextActive(bool active) {
            if (active) {
                text_anim.Show();
                text_anim.PlayAnim();
            } else {
                text_anim.Hide();
            }
            if (hand) {
                hand.SetActive(active);
            }
        }

        void TouchScreen(GameObject go) {
            // Taps count only between StartTouch setting isTouch and PromptEnd clearing it.
            if (isTouch) {
                curr_amount += amount_touch_speed;
                if (curr_amount >= percent) {
                    curr_amount = percent;
                }
                // The step is the gap between the target and the shown fill, divided by
                // amount_add_num. For example, a target of 34 against a shown fill of 0.3, which
                // is 30, gives (34 − 30) / 5 = 0.8 per update.
                amount_add_elapsed = (curr_amount - (progress_sprite.fillAmount * percent)) / amount_add_num;

                // A tap cancels any draining and re-enables the idle timer.
                amount_minus = false;
                progress_unTounch_timer.ResumeTimerEnabled();
                // The first tap moves the prompt from PromptTouch to StartTouch, which hides the
                // hint on the next update.
                if (curr_state == ShellPromptState.PromptTouch) {
                    SetPromptState(ShellPromptState.StartTouch);
                }

                if (fun_touch != null) {
                    // fun_touch receives the fill as it stood before this tap, because the fill
                    // only moves later in AmountAddAnim.
                    fun_touch(progress_sprite.fillAmount);
                }
            }
        }



        void StartTouch() {
            Show();
            isTouch = true;
            curr_amount = 0;
            // This resets the fill to 0 and reports 0 to fun_progress; SourceType.None keeps the
            // sound from playing.
            SetProgressAmount(0, SourceType.None);
            SetPromptState(ShellPromptState.PromptTouch);
            if (game_box) {
                game_box.gameObject.SetActive(false);
            }
            SetTextActive(true);
        }


        void StartMinusAnim() {
            amount_minus = true;
            // The target is synced to the visible fill so that draining starts from what is shown,
            // not from a target that was never reached.
            curr_amount = progress_sprite.fillAmount * percent;
            // The timer is disabled so that each idle spell starts the drain only once, until the
            // next tap re-enables it.
            progress_unTounch_timer.TimerEnabled = false;
        }


        void AmountMinusAnim() {
            if (amount_minus && progress_sprite) {
                curr_amount -= amount_minus_speed;
                // Draining stops at 0.
                if (curr_amount <= 0) {
                    curr_amount = 0;
                    amount_minus = false;
                }
                SetProgressAmount(curr_amount / percent, SourceType.Minus);
            }
        }

        void AmountAddAnim() {
            if (progress_sprite) {
                float amount = progress_sprite.fillAmount * percent;
                // This step only moves the fill upward. While draining, SetProgressAmount keeps
                // the fill equal to curr_amount, so this branch stays idle.
                if (curr_amount > amount) {
                    amount += amount_add_elapsed;
                    if (amount >= curr_amount) {
                        amount = curr_amount;
                    }
                    // Reaching 100 sets PromptEnd, which is handled on the next update.
                    if (amount >= percent) {
                        SetPromptState(ShellPromptState.PromptEnd);
                    }
                    SetProgressAmount(amount / percent, SourceType.Add);
                }
            }
        }

        void SetProgressAmount(float amount, SourceType type) {
            if (progress_sprite) {
                // The value is clamped to 0–1, and the clamped value is also what fun_progress
                // receives.
                if (amount <= 0) {
                    amount = 0;
                } else if (amount >= 1) {
                    amount = 1;
                }
                progress_sprite.fillAmount = amount;
            }
            if (fun_progress != null) {
                fun_progress(amount);
            }
            // Sound plays only when the fill is rising.
            if (amount > 0 && type == SourceType.Add) {
                PlaySoure(amount);
            }

        }

        enum SourceType {
            None,
            Add,
            Minus
        }
    }
}
