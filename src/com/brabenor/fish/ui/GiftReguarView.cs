/*
 * Shows a countdown for a recurring gift and switches the apply button between a waiting look and
 * a ready look. TimerUpdate receives the remaining seconds from outside. While the time is
 * positive it shows mm:ss and restores the waiting look; at zero it hides the timer and starts the
 * button animation and effects. A click opens the shared gift dialog, and OnReguarGiftValue
 * reports the result: success resets the view, failure shows a message.
 */
using com.brabenor.ui;
using com.brabenor.commonality;
using com.brabenor.commonality.inter;

using UnityEngine;

namespace com.brabenor.fish.ui
{
    public class GiftReguarView : UIViewM
    {
        [SerializeField]
        private GameObject btn_apply;

        [SerializeField]
        private GameObject timer;

        [SerializeField]
        private GameObject effect_appply;

        [SerializeField]
        private UILabel timer_text;

        [SerializeField]
        private TweenAlpha btn_effect;

        [SerializeField]
        private Animation btn_anim;

        /// <summary>
        /// Written on reset, when the countdown ends and on failure; only TimerUpdate reads it.
        /// </summary>
        private GiftApply curr_apply;

        void Start()
        {
            ResetGiftRegaur();
            UITool.RegistClickFun(btn_apply, StartApply);
        }

        public void TimerUpdate(float clock)
        {
            // Rounding up keeps 0.2 seconds displayed as 00:01 rather than 00:00, so the ready
            // state begins only when clock reaches 0 or below.
            int round = Mathf.CeilToInt(clock);
            if (round <= 0)
            {
                if (curr_apply == GiftApply.Waiting)
                {
                    curr_apply = GiftApply.ApplyArrow;
                }
                // Runs on every tick at or below zero; the active-state checks inside leave things
                // as they are on repeated calls.
                StartGiftReguar();
                return;
            }
            else
            {
                // For example, clock 125.3 rounds up to 126, giving min 2 and second 6, shown as
                // 02:06. Minutes are not capped, so 6000 seconds shows as 100:00.
                int min = round / 60;
                int second = round % 60;

                string min_s = min.ToString();
                string second_s = second.ToString();
                if (min < 10)
                {
                    min_s = "0" + min_s;
                }

                if (second < 10)
                {
                    second_s = "0" + second_s;
                }

                if (timer_text)
                {
                    timer_text.text = min_s + ":" + second_s;
                }
                // Every positive tick reapplies the waiting look, which also undoes the ready look
                // if the clock restarts.
                ResetGiftRegaur();
            }
        }

        public void OnReguarGiftValue(bool b, int p)
        {
            if (b)
            {
                ResetGiftRegaur();
            }
            else
            {
                GlobalUI.instance.ShowMessage(GlobalUI.instance.GetText("Gift_Get_Fail"));
                // On failure the state becomes Apply_ing and the ready visuals stay as they were.
                curr_apply = GiftApply.Apply_ing;
            }
        }

        private void StartGiftReguar()
        {
            if (timer && timer.activeSelf)
            {
                timer.SetActive(false);
            }

            if (timer_text)
            {
                timer_text.text = string.Empty;
            }

            if (btn_anim && !btn_anim.isPlaying)
            {
                btn_anim.Play();
            }

            if (btn_effect && !btn_effect.gameObject.activeSelf)
            {
                btn_effect.gameObject.SetActive(true);
            }

            if (effect_appply && !effect_appply.activeSelf)
            {
                effect_appply.SetActive(true);
            }
        }

        private void ResetGiftRegaur()
        {
            curr_apply = GiftApply.Waiting;

            if (btn_anim && btn_anim.isPlaying)
            {
                btn_anim.Stop();
            }

            if (btn_effect && btn_effect.gameObject.activeSelf)
            {
                btn_effect.gameObject.SetActive(false);
            }

            if (effect_appply && effect_appply.activeSelf)
            {
                effect_appply.SetActive(false);
            }

            if (timer && !timer.activeSelf)
            {
                timer.SetActive(true);
            }
        }

        private void StartApply(GameObject go)
        {
            GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Gift_Reguar);
            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_GetMoney);
            // Records the clicked button in GiftReguarUIView's static last-focus field.
            GiftReguarUIView.lastFocusGameObject = go;
        }
    }
}
