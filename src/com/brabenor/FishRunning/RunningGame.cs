/*
 * Drives one fish race through a state machine keyed on the elapsed time of my_timer. GameReady
 * stores a '|'-separated times string and resets every fish. OnUpdate moves from Ready to Game,
 * where PlayFishAnim gives each fish its own comma-separated segment times. While the fish move,
 * this class counts finishers, picks the two leading fish to update the result icons and follows
 * the leader with a clipped camera. The race ends when two fish cross the end line or the timer
 * passes 14, and the result closes at stop_time or through ResultEnd. Init must run first, since
 * it creates the timer and hands the shared GameData to every fish.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.brabenor.tool.timer;
using com.brabenor.ui;
using com.brabenor.FishRunning.config;
using com.brabenor.FishRunning2;


namespace com.brabenor.FishRunning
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
        /// Timer reading at which the Result state closes the result and moves to GameEnd; compared
        /// with my_timer.GetTime() in OnUpdate.
        /// </summary>
        private int stop_time = 21;
        private FishRunning fish_running;

        /// <summary>
        /// Race data from GameReady, '|'-separated with one entry per fish; PlayFishAnim consumes
        /// it and sets it back to empty after a successful start.
        /// </summary>
        private string fish_times = string.Empty;
        private MyTimer my_timer;

        /// <summary>
        /// Current phase. Only Ready, Game and Result do work in OnUpdate.
        /// </summary>
        [NonSerialized]
        public RunningGameState game_state;
        [NonSerialized]
        private int default_move_time;


        /// <summary>
        /// Scene references shared with every FishRun through Init. end_line.x is the finish, both
        /// for counting finishers here and for each fish's path; the fish and rank sprites show the
        /// two leading fish.
        /// </summary>
        [Serializable]
        public class GameData
        {

            public Transform stop_pos;
            public Transform start_line;
            public Transform end_line;
            public UISprite fish1;
            public UISprite fish2;
            public UISprite rank1;
            public UISprite rank2;
           
        }

        /// <summary>
        /// Must run before GameReady or OnUpdate: it creates my_timer and gives each fish the
        /// shared GameData and the default move time, from which the fish derives its base speed.
        /// </summary>
        public void Init(FishRunning fish_running, int default_move_time)
        {
            this.my_timer = new MyTimer(MyTimer.TimerType.Normal);
            this.fish_running = fish_running;
            this.default_move_time = default_move_time;
            foreach (var v in fish_list)
            {
                v.Init(data, this.default_move_time);
            }
        }

        // dev 2.0.1
        public void OnUpdate(float deltaTime)
        {
            switch (game_state)
            {
                case RunningGameState.None:
                    break;
                case RunningGameState.InitGame:
                    break;
                case RunningGameState.Ready:
                    // Ready waits for the timer to reach 4, then plays the prompt tween forward
                    // over 2 and starts the fish; PlayFishAnim does nothing if fish_times is empty
                    // or too short.
                    if (my_timer.GetTime() >= 4)
                    {
                        game_state = RunningGameState.Game;
                        PromptAnimPlay(true, 2.0f);
                        PlayFishAnim();
                    }
                    break;
                case RunningGameState.Game:
                    // Past 14 the race is ended even if fewer than two fish crossed the line;
                    // otherwise the fish move and FishAnimUpdate may end the race early.
                    if (my_timer.GetTime() > 14)
                    {
                        FishAnimEnd();
                    }
                    else
                    {
                        FishAnimUpdate(deltaTime);
                    }
                    break;
                case RunningGameState.Result:
                    // The result stays open until stop_time, unless ResultEnd has already moved
                    // the state to GameEnd.
                    if (my_timer.GetTime() >= stop_time)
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
        /// Always rewinds the prompt tween; with forward false it only rewinds, which GameReady
        /// uses to put the prompt back at its start.
        /// </summary>
        private void PromptAnimPlay(bool forward, float duration)
        {
            prompt_anim.duration = duration;
            prompt_anim.ResetToBeginning();
            if (forward)
                prompt_anim.PlayForward();
        }

        public void ResultEnd()
        {
            fish_running.ResultActive(false);
            game_state = RunningGameState.GameEnd;
        }

        /// <summary>
        /// Starts a new round: stores the race string for later, returns every fish to its start
        /// with its path cleared, rewinds the prompt and places the camera for x 0, which gives 0 -
        /// 640 + 384 = -256, clamped to 0.
        /// </summary>
        public void GameReady(string times)
        {
            fish_times = times;
            game_state = RunningGameState.Ready;
            my_timer.StopTimer();
            ResumeFish();
            PromptAnimPlay(false, 0);
            SetCameraPos(Vector3.zero);
        }


        private void ResumeFish()
        {
            foreach (var v in this.fish_list)
            {
                if (v != null)
                {
                    v.Resume();
                }
            }
        }

        /// <summary>
        /// Moves each fish, then counts fish still in MOVE whose x has reached the end line. Once
        /// two are counted, the race ends and the loop stops, so later fish skip this tick's move.
        /// The icons and the camera are still updated afterwards.
        /// </summary>
        private void FishAnimUpdate(float deltaTime)
        {
            Vector3 stop_position = data.end_line.localPosition;
            var enumerator = this.fish_list.GetEnumerator();
            FishRun fish = null;
            int stop_num = 0;
            while (enumerator.MoveNext())
            {
                fish = enumerator.Current;
                // fish.OnUpdate runs before the null check below, so every entry in fish_list must
                // be non-null here.
                fish.OnUpdate(deltaTime);

                if (fish != null && fish.GetStatus() == FishRun.Status.MOVE)
                {
                    if (fish.Position().x >= stop_position.x)
                    {
                        stop_num++;
                    }
                }
                if (stop_num >= 2)
                {
                    FishAnimEnd();
                    break;
                }
            }

            // The leader's index and the best other index form a key such as "3-5" (indices 2 and
            // 4, each plus one), which is used to look up sprites in FishRunningConfig.
            int fast_later = GetFastOrLater(true);
            int two_fish = GetTwoFish(fast_later);

            string times = (fast_later + 1) + "-" + (two_fish + 1);
            SetFishIcon(times);

            if (fast_later < fish_list.Count)
            {
                fish = fish_list[fast_later];
            }
            if (fish != null)
            {
                SetCameraPos(fish.Position());
            }
        }

        /// <summary>
        /// An unknown key leaves the sprites unchanged, and each sprite is set only if it is
        /// assigned in the scene.
        /// </summary>
        private void SetFishIcon(string id)
        {
            var data = FishRunningConfig.HistoryRateDataTest(id);
            if (data == null)
            {
                return;
            }
            if (this.data.fish1)
            {
                this.data.fish1.spriteName = data.fish_name1;
            }
            if (this.data.fish2)
            {
                this.data.fish2.spriteName = data.fish_name2;
            }
            if (this.data.rank1)
            {
                this.data.rank1.spriteName = data.fish_coin_name1;
            }
            if (this.data.rank2)
            {
                this.data.rank2.spriteName = data.fish_coin_name2;
            }
        }

        /// <summary>
        /// Only fish in MOVE become PAUSE, after which their OnUpdate sets the animation speed to
        /// 0; fish in NONE are left as they are.
        /// </summary>
        private void FishPause()
        {
            var enumerator = this.fish_list.GetEnumerator();
            FishRun fish = null;
            while (enumerator.MoveNext())
            {
                fish = enumerator.Current;
                if (fish != null && fish.GetStatus() == FishRun.Status.MOVE)
                {
                    fish.SetStatus(FishRun.Status.PAUSE);
                }
            }
        }

        /// <summary>
        /// Puts the camera at target x minus 640 plus 384, clamped to 0..3840, and shifts the panel
        /// clip by the same x. Example: a fish at x 2000 gives 1744; a fish at x 100 gives -156,
        /// which is clamped to 0.
        /// </summary>
        private void SetCameraPos(Vector3 position)
        {
            Vector3 camera_pos = this.Camera_Pos.localPosition;
            float MIN_X = 0;
            float MAX_X = 4096 - 256;

            camera_pos.x = position.x - 640 + 384;
            if (camera_pos.x < MIN_X)
                camera_pos.x = MIN_X;
            if (camera_pos.x > MAX_X)
                camera_pos.x = MAX_X;

            game_panel.clipOffset = new Vector2(camera_pos.x, 0);
            this.Camera_Pos.localPosition = camera_pos;
        }


        /// <summary>
        /// Needs at least six entries and six fish. Only the first six fish get a path, empty
        /// entries are skipped, and the string is cleared only after this pass.
        /// </summary>
        private void PlayFishAnim()
        {
            if (string.IsNullOrEmpty(fish_times))
            {
                return;
            }
            var strs = fish_times.Split(new char[] { '|' });
            int count = 6;
            if (strs.Length < count || fish_list.Count < count)
            {
                return;
            }
            for (int i = 0; i < count; i++)
            {
                if (fish_list[i] && !string.IsNullOrEmpty(strs[i]))
                {
                    fish_list[i].Play(strs[i]);
                }
            }
            fish_times = string.Empty;
        }

        /// <summary>
        /// Pauses the fish before switching state, so no fish keeps moving while the result is
        /// shown.
        /// </summary>
        private void FishAnimEnd()
        {
            FishPause();
            game_state = RunningGameState.Result;
            fish_running.ResultActive(true);
        }


        /// <summary>
        /// Starts all fish without a server string: fish 0 runs 9000 ms in total, fish 1 runs 10000
        /// ms, and the rest run a random 10000 to 11000 ms; each is then set to MOVE.
        /// </summary>
        public void TestGame()
        {
            foreach (var v in fish_list)
            {
                if (v.fish_id == 0)
                {
                    v.Play(TestGetTimes(9000));
                }
                else if (v.fish_id == 1)
                {
                    v.Play(TestGetTimes(10000));
                }
                else
                {

                    float temp_time = UnityEngine.Random.Range(10000f, 11000f);
                    v.Play(TestGetTimes(temp_time));
                }
                v.SetStatus(FishRun.Status.MOVE);
            }
        }

        /// <summary>
        /// Splits a total into four segments. The first three are random in 2001 to 3000, and the
        /// last takes the remainder, so the parts sum to the total before flooring. Example: 9000
        /// with 2500, 2200 and 2800 leaves 1500, giving "2500,2200,2800,1500".
        /// </summary>
        private string TestGetTimes(float tatol_time)
        {
            var strs = new string[4];
            float random_time = 0;
            float temp_time = 0;
            int count = strs.Length;
            for (int i = 0; i < count; i++)
            {
                random_time = UnityEngine.Random.Range(2001f, 3000f);
                if (i == count - 1)
                {
                    random_time = tatol_time - temp_time;
                }
                temp_time += random_time;
                strs[i] = Mathf.FloorToInt(random_time).ToString();
            }

            return string.Join(",", strs);

        }

        /**
         * 
         *  获取最快或最慢的鱼
         *  快：true 慢：false
         */
        private int GetFastOrLater(bool bFast)
        {
            // Scans all fish once, tracking the smallest and largest x. Ties keep the earlier
            // index, and index 0 wins when all fish are level. The list must not be empty.
            FishRun fish = fish_list[0];
            int later_i = 0;
            int fast_i = 0;

            float min_nXPos = fish.Position().x;
            float max_nXPos = fish.Position().x;

            int count = fish_list.Count;

            for (int i = 0; i < count; i++)
            {
                fish = fish_list[i];
                if (fish.Position().x < min_nXPos)
                {
                    min_nXPos = fish.Position().x;
                    later_i = i;
                }
                if (fish.Position().x > max_nXPos)
                {
                    max_nXPos = fish.Position().x;
                    fast_i = i;
                }
            }

            if (bFast)
            {
                return fast_i;
            }
            else
            {
                return later_i;
            }
        }

        /**
         * 获取另外一条鱼
         */
        private int GetTwoFish(int bFast)
        {
            // Finds the largest x among all fish except index bFast. The scan is seeded with index
            // 1 when bFast is 0 and index 0 otherwise, so two fish are needed. Because only a
            // strictly greater x replaces the best, ties go to the earliest eligible index.
            FishRun fish = fish_list[0];
            int fish_i = 0;

            if (bFast == 0)
            {
                fish = fish_list[1];
                fish_i = 1;
            }
            float max_nXPos = fish.Position().x;
            int count = fish_list.Count;

            for (int i = 0; i < count; i++)
            {
                if (i != bFast)
                {
                    fish = fish_list[i];
                    if (fish.Position().x > max_nXPos)
                    {
                        max_nXPos = fish.Position().x;
                        fish_i = i;
                    }
                }
            }

            return fish_i;
        }


    }
}
