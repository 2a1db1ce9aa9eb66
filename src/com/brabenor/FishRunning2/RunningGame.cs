/*
 * Runs one race of three fish on a UI panel. The host calls Init once with its FishRunning owner,
 * then GameReady with the swim-time string and the result deadline, and then calls OnUpdate every
 * frame. OnUpdate steps a state machine from Ready to Game to Result to GameEnd, comparing the
 * shared MyTimer against the configured ready time, the longest swim time and stop_time. In the
 * Game state it updates every FishRun, ends the race early once a moving fish crosses end_line,
 * and scrolls the camera and the panel clipping to follow the leading fish.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brabenor.FishRunning2.config;
using com.brabenor.tool;
using com.brabenor.tool.timer;
using System;

namespace com.brabenor.FishRunning2
{
    public class RunningGame : MonoBehaviour
    {
        [SerializeField]
        private Transform Camera_Pos;
        [SerializeField]
        private UIPanel game_panel;
        [SerializeField]
        private TweenPosition prompt_anim;

        [SerializeField]
        private GameData data;
        [SerializeField]
        private List<FishRun> fish_list;
 
        /// <summary>
        /// Owner whose ResultActive shows or hides the result display; it is assigned in Init, so
        /// Init must run before the race reaches its end.
        /// </summary>
        private FishRunning fish_running;
        /// <summary>
        /// Not serialized, so the inspector never stores a state; it starts at None, and OnUpdate
        /// does nothing until GameReady moves it to Ready.
        /// </summary>
        [NonSerialized]
        public RunningGameState game_state;
        private MyTimer my_timer;
        /// <summary>
        /// Largest value returned by FishRun.Play for the current race; the Game state lasts until
        /// the timer passes FaccReadyTime plus this value.
        /// </summary>
        private int fish_swin_time = 0;
        /// <summary>
        /// Timer value at which the Result state hides the result and moves to GameEnd; it is 18
        /// until GameReady replaces it.
        /// </summary>
        private int stop_time = 18;
        /// <summary>
        /// Per-fish strings separated by '|' and set by GameReady; PlayFishAnim consumes them once
        /// and then clears them.
        /// </summary>
        private string fish_times = string.Empty;

        /// <summary>
        /// Resets the GameData widgets, creates the timer and hands each fish the shared GameData
        /// and the configured animation time.
        /// </summary>
        public void Init(FishRunning fish_running)
        {
            data.InitData();
            my_timer = new MyTimer(MyTimer.TimerType.Normal);
            this.fish_running = fish_running;
            foreach(FishRun fr in fish_list)
            {
                fr.Init(data,FishRunningConfig.FaccAnimationTime);
            }
        }

        public void OnUpdate(float deltaTime)
        {
            switch(game_state)
            {
                case RunningGameState.None:
                    break;
                case RunningGameState.InitGame:
                    break;
                case RunningGameState.Ready:
                    // The race starts only once the timer reaches the configured ready time, and
                    // the prompt tween plays forward over 2 at that moment.
                    if(my_timer.GetTime() >= FishRunningConfig.FaccReadyTime)
                    {
                        game_state = RunningGameState.Game;
                        PromptAnimPlay(true,2);
                        PlayFishAnim();
                    }
                    break;
                case RunningGameState.Game:
                    // Example: with a ready time of 3 and a longest swim of 15, the race runs
                    // until the timer exceeds 18. The check is strictly greater, while the other
                    // states use greater-or-equal.
                    int fish_start_time = FishRunningConfig.FaccReadyTime+fish_swin_time;
                    if(my_timer.GetTime() > fish_start_time)
                    {
                        FishAnimEnd();
                    }
                    else
                    {
                        // FishAnimUpdate can also end the race early, when a fish reaches the end
                        // line.
                        FishAnimUpdate(deltaTime);
                    }             
                    break;
                case RunningGameState.Result:
                    // stop_time is measured on the same timer as the race, so it has to be larger
                    // than the ready time plus the swim time, or the result closes on the next
                    // frame.
                    if(my_timer.GetTime() >= stop_time)
                    {
                        fish_running.ResultActive(false);
                        game_state = RunningGameState.GameEnd;
                    }
                    break;
                case RunningGameState.GameEnd:
                    break;
            }
        }

        /// <summary>
        /// Always rewinds the prompt tween to its start, but plays it only when forward is true, so
        /// PromptAnimPlay(false,0) just snaps the prompt back.
        /// </summary>
        private void PromptAnimPlay(bool forward,float duration)
        {
            if(prompt_anim)
            {
                prompt_anim.duration = duration;
                prompt_anim.ResetToBeginning();
                if(forward)
                {
                    prompt_anim.PlayForward();
                }
            }
        }
        /// <summary>
        /// Lets outside code close the result before stop_time is reached; it reaches the same
        /// GameEnd state as the timed path in OnUpdate.
        /// </summary>
        public void ResultEnd()
        {
            fish_running.ResultActive(false);
            game_state = RunningGameState.GameEnd;
        }

        /// <summary>
        /// Prepares a new race: stores the deadline and the swim strings, returns every fish to its
        /// start through Resume, rewinds the prompt and resets the view to x = 0 (clamped by
        /// SetCameraPos).
        /// </summary>
        public void GameReady(string times,int stop_time)
        {
            this.stop_time = stop_time;
            fish_times = times;
            game_state = RunningGameState.Ready;
            my_timer.StopTimer();
            ResumeFish();
            PromptAnimPlay(false,0);
            SetCameraPos(Vector3.zero);
        }

        private void ResumeFish()
        {
            foreach(FishRun fr in fish_list)
            {
               if(fr != null)
               {
                  fr.Resume();
               }
            }
        }

        /// <summary>
        /// Advances every fish by one frame, then points the camera at the leader. The end line's x
        /// is read once per frame and compared with each fish's position.
        /// </summary>
        private void FishAnimUpdate(float deltaTime)
        {
            Vector3 end = data.end_line.localPosition;
            List<FishRun>.Enumerator it = fish_list.GetEnumerator();
            FishRun fr = null;
            int more = 0;
            while(it.MoveNext())
            {
                fr = it.Current;
                fr.OnUpdate(deltaTime);

                if(fr != null && fr.GetStatus() == FishRun.Status.MOVE)
                {
                    if(fr.Position().x >= end.x)
                    {
                        more++;
                    }
                }
                // A single moving fish past the line is enough to pause all the fish and switch to
                // Result; the loop stops, so the later fish are not updated this frame.
                if(more >= 1)
                {
                    FishAnimEnd();
                    break;
                }
            }

            // GetFastOrLater returns -1 when it finds no single leader (for example, all fish
            // level at the start); that case falls back to the first fish.
            int index = GetFastOrLater(true);
            if(index < fish_list.Count)
            {
                fr = fish_list[(index == -1 ? 0 : index)];
            }
            if(fr != null)
            {
               SetCameraPos(fr.Position());
            }
        }

        private void SetFishIcon(string result)
        {
            BetData temp = FishRunningConfig.GetBetData(result);
            if(temp != null)
            {
                if(temp.tip)
                {
                    data.SetTip();
                }
                else
                {
                    data.SetFirst(temp.fish_type,temp.fish_num);
                }              
            }
        }
        /// <summary>
        /// Only fish still in MOVE are paused; fish in any other status keep their status.
        /// </summary>
        private void FishPause()
        {
            List<FishRun>.Enumerator it = fish_list.GetEnumerator();
            FishRun fr = null;
            while(it.MoveNext())
            {
                fr = it.Current;
                if(fr != null && fr.GetStatus() == FishRun.Status.MOVE)
                {
                    fr.SetStatus(FishRun.Status.PAUSE);
                }
            }
        }

        /// <summary>
        /// Keeps the camera's y and z and clamps x to the range 0 to 3840. Example: a fish at x =
        /// 1000 gives 1000 - 640 + 384 = 744; a fish at x = 100 gives -156, which is clamped to 0.
        /// </summary>
        private void SetCameraPos(Vector3 position)
        {
            Vector3 pos = this.Camera_Pos.localPosition;
            float min_x = 0f;
            float max_x = 640f * 6;
            pos.x = position.x - 640f + 384f;
            if(pos.x < min_x)
            {
                pos.x = min_x;
            }
            if(pos.x > max_x)
            {
                pos.x = max_x;
            }
            // The panel's clip offset takes the same x as the camera, so the clipped area scrolls
            // together with the view.
            this.game_panel.clipOffset = new Vector2(pos.x,0);
            this.Camera_Pos.localPosition = pos;
        }
        /// <summary>
        /// Starts the first three fish with their own strings and records the longest swim time
        /// they report. It returns without changes when no strings are stored.
        /// </summary>
        private void PlayFishAnim()
        {
            if(string.IsNullOrEmpty(fish_times))
            {
                return;
            }
            string[] array = fish_times.Split('|');
            // Exactly three fish are played. The method needs at least three strings and three
            // fish; any extra entries are ignored.
            int min = 3;
            if(array.Length < min || fish_list.Count < min)
            {
                return;
            }
            fish_swin_time = 0;
            for(int i = 0;i < min;i++)
            {
                if(fish_list[i] && !string.IsNullOrEmpty(array[i]))
                {
                   // Example: if Play returns 12, 15 and 14, fish_swin_time ends at 15.
                   int swim_time = fish_list[i].Play(array[i]);
                   if(swim_time > fish_swin_time)
                   {
                       fish_swin_time = swim_time;
                   }
                }
            }
            // Clearing the strings means a second call before the next GameReady plays nothing.
            fish_times = string.Empty;
        }
        /// <summary>
        /// Pauses the fish before switching state, so later frames in Result leave the fish where
        /// they stopped, and then asks the owner to show the result.
        /// </summary>
        private void FishAnimEnd()
        {
            FishPause();
            game_state = RunningGameState.Result;
            fish_running.ResultActive(true);
        }
        /// <summary>
        /// Scans every fish's x for the rightmost (bFast) or leftmost index; on equal x the earlier
        /// index is kept. Requires a non-empty list.
        /// </summary>
        private int GetFastOrLater(bool bFast)
        {
            FishRun fr = fish_list[0];
            int max = fish_list.Count;
            int min_i = 0;
            int max_i = 0;
            float min_x = fr.Position().x;
            float max_x = fr.Position().x;
            int length = 1;
            for(int i = 1;i < max;i++)
            {
                fr = fish_list[i];
                if(fr.Position().x < min_x)
                {
                    min_x = fr.Position().x;
                    min_i = i;
                }
                if(fr.Position().x > max_x)
                {
                    max_x = fr.Position().x;
                    max_i = i;
                }
                else if(fr.Position().x == max_x)
                {
                    length++;
                }
            }
            // length starts at 1 and grows for each later fish whose x equals the running maximum.
            // Example: three fish all at x = 0 give length 3, which equals the count, so the
            // method returns -1.
            if(length == max)
            {
                return -1;
            }
            if(bFast)
            {
                return max_i;
            }
            else
            {
                return min_i;
            }
        }

        /// <summary>
        /// Scene markers and two mutually exclusive widget groups, 'first' and 'tip'. Showing one
        /// group hides the other.
        /// </summary>
        [System.Serializable]
        public class GameData
        {
            public Transform stop_pos;
            public Transform start_line;
            public Transform end_line;

            [SerializeField]
            private GameObject first_go;
            [SerializeField]
            private GameObject tip_go;
            [SerializeField]
            private UISprite first;
            [SerializeField]
            private UISprite tip;
            [SerializeField]
            private UISprite first_num;

            /// <summary>
            /// Hides both groups so that nothing shows before a result is set.
            /// </summary>
            public void InitData()
            {
                SetFirstState(false);
                SetTipState(false);
            }

            /// <summary>
            /// Switches to the 'first' group and sets its two sprites by name. A missing sprite
            /// reference is skipped.
            /// </summary>
            public void SetFirst(string type,string num)
            {
                SetFirstState(true);
                SetTipState(false); 
                if(first)
                {
                    first.spriteName = type;
                }
                if(first_num)
                {
                    first_num.spriteName = num;
                }
            }

            public void SetTip()
            {
                SetFirstState(false); 
                SetTipState(true);
            }

            private void SetFirstState(bool active)
            {
                if(first_go)
                {
                    first_go.SetActive(active);
                }
            }

            private void SetTipState(bool active)
            {
                if(tip_go)
                {
                    tip_go.SetActive(active);
                }
            }
        }
    }
}
