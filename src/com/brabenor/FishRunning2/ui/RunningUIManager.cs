/*
 * Runs the running-game screen's UI layer. It gives its serialized info manager back to the
 * caller, forwards per-frame updates to it, and runs a countdown timer that can end the game.
 * There are three ways to leave: the Escape key and the info manager's callback both pass BackMenu
 * to GlobalUI.instance.EscapeGame, and the countdown calls BackMenu directly. BackMenu checks and
 * sets fish_running.isBackMenu so the teardown runs once, and that same flag stops the timer from
 * ticking. InitData must run first, because it creates my_timer and stores fish_running.
 */
using com.brabenor.tool;
using com.brabenor.tool.timer;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.FishRunning2.ui
{
    public class RunningUIManager : MonoBehaviour
    {
        [SerializeField]
        FishRunningUIManager info_mngr;
        [SerializeField]
        MainUIAnimation anim;
        FishRunning fish_running;
        MyTimer my_timer;
        /// <summary>
        /// The ref parameter hands the caller this component's serialized info_mngr, so both sides
        /// share one manager instance.
        /// </summary>
        internal void InitData(FishRunning fish_running,ref FishRunningUIManager fishrun_ui_mngr)
        {
            my_timer = new MyTimer(MyTimer.TimerType.Normal);
            this.fish_running = fish_running;
            fishrun_ui_mngr = info_mngr;
            info_mngr.InitData(fish_running,HandBackMenu);            
        }
        public void EnabledExitTimer(int second)
        {
            info_mngr.Showfacc1v1_invalid(true);
            my_timer.ResumeTimer(this.TimerBackMenu, second);
        }
        public bool TimerEnabled()
        {
            return my_timer.TimerEnabled;
        }
        internal void OnUpdate(float deltaTime)
        {
            info_mngr.OnUpdate(deltaTime);
            // Once leaving has begun, the countdown stops advancing, so it cannot fire
            // TimerBackMenu after the menu switch.
            if(!fish_running.isBackMenu)
                my_timer.OnUpdate();
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                HandBackMenu();
            }
        }
        private void HandBackMenu()
        {
            GlobalUI.instance.EscapeGame(BackMenu);
        }
        private void TimerBackMenu()
        {
            BackMenu(true);
        }
        public void BackMenu(bool b)
        {
            info_mngr.Showfacc1v1_invalid(false);
            // Repeated calls from Escape, the menu callback or the timer only hide the invalid
            // notice after the first call.
            if( !fish_running.isBackMenu)
            {
                GlobalUI.instance.CloseAllBox();
                fish_running.isBackMenu = true;
                GlobalObject.instance.sound.StopBGM();
                fish_running.FaccLeaveTable();
                GlobalObject.instance.BackToMenu();
                GlobalUI.instance.com.ShowConnect(false, string.Empty);
            }
        }
        public void PlayAnim(bool playForward)
        {
            if(anim!=null)
                anim.Play(playForward, false, new EventDelegate());
        }
        public void ResumePoint()
        {
            if (anim != null)
                anim.ResumePoint();
        }
    }
}
