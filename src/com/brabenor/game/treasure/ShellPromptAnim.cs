/*
 * A looping hint animation driven by two MyTimer instances that are ticked from the owner's
 * OnUpdate. PlayAnim shows the text and restarts the rotation and scale tweens; after 3 seconds
 * the pause timer hides the text and arms the 5-second timer, which calls PlayAnim again. InitData
 * must run before OnUpdate or PlayAnim because it creates both timers, and StopAnim disables both
 * to break the loop.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.tool.timer;

namespace com.brabenor.game.treasure {
    public class ShellPromptAnim : UIViewM {
        [SerializeField]
        TweenScale scale;
        [SerializeField]
        TweenRotation rotation;
        private MyTimer timer;
        private MyTimer timer_pause;

        public void InitData() {
            timer = new MyTimer(RotationPlay, 5.0f);
            timer_pause = new MyTimer(PauseTimer, 3f);
            Hide();
        }

        public void OnUpdate(float deltaTime) {
            if (timer != null) {
                timer.OnUpdate();
            }
            if (timer_pause != null) {
                timer_pause.OnUpdate();
            }
        }

        public void PlayAnim() {
            TextAcitve(true);
            timer_pause.ReSetTime();
            // Only one of the two timers is enabled at a time, so the showing and waiting phases
            // alternate instead of overlapping.
            timer.TimerEnabled = false;
            timer_pause.TimerEnabled = true;
            rotation.ResetToBeginning();
            rotation.PlayForward();
            scale.ResetToBeginning();
            scale.PlayForward();
        }

        public void StopAnim() {
            timer.TimerEnabled = false;
            timer_pause.TimerEnabled = false;
            TextAcitve(false);
            Hide();
        }

        private void RotationPlay() {
            Debug.Log("RotationPlay");
            
            PlayAnim();
        }

        private void PauseTimer() {
            timer.ReSetTime();
            timer.TimerEnabled = true;
            timer_pause.TimerEnabled = false;
            TextAcitve(false);
        }

        /// <summary>
        /// The text is shown or hidden through the scale tween's GameObject, so anything under that
        /// object goes with it.
        /// </summary>
        private void TextAcitve(bool active) {
            if (scale) {
                scale.gameObject.SetActive(active);
            }
        }


    }
}
