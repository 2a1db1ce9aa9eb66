/*
 * Loops a banner animation: PlayAnim shows the text and restarts the scale and rotation tweens,
 * timer_pause (created with 3f) then hides the text and arms timer (created with 10f), whose
 * callback calls PlayAnim again. The loop runs until StopAnim disables both timers and hides the
 * view. InitData must run first, since PlayAnim and StopAnim use the timers without null checks.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.tool.timer;
namespace com.brabenor.fish.ui
{
    public class PirateWandted : UIViewM
    {
        [SerializeField]
        TweenScale scale;
        [SerializeField]
        TweenRotation rotation;

        MyTimer timer;
        MyTimer timer_pause;

        public void InitData()
        {
            timer = new MyTimer(RotationPlay, 10f);
            timer_pause = new MyTimer(PauseTimer, 3f);
            Hide();
        }

        /// <summary>
        /// Timers only advance when the owner calls this each frame.
        /// </summary>
        public void OnUpdate(float deltaTime)
        {
            if (timer != null)
            {
                timer.OnUpdate();
            }
            if (timer_pause != null)
            {
                timer_pause.OnUpdate();
            }
        }
        public void PlayAnim()
        {
            TextAcitve(true);
            timer_pause.ReSetTime();
            // Only one timer is enabled at a time, so the pause and the wait between plays never
            // overlap.
            timer.TimerEnabled = false;
            timer_pause.TimerEnabled = true;
            rotation.ResetToBeginning();
            rotation.PlayForward();
            scale.ResetToBeginning();
            scale.PlayForward();
        }

        public void StopAnim()
        {
            timer.TimerEnabled = false;
            timer_pause.TimerEnabled = false;
            TextAcitve(false);
            Hide();
        }

        private void RotationPlay()
        {
            PlayAnim();
        }

        private void PauseTimer()
        {
            timer.ReSetTime();
            timer.TimerEnabled = true;
            timer_pause.TimerEnabled = false;
            TextAcitve(false);
        }

        private void TextAcitve(bool active)
        {
            // The text shown and hidden is the scale tween's own object.
            if (scale)
            { scale.gameObject.SetActive(active); }
        }
    }
}
