/*
 * Runs one timed pearl-table round as a state machine driven by Update. SetStartGameData moves
 * None to Start, where the boss effect plays and a three-second timer runs; Game then spawns the
 * large fish and two small ones, counts down, and refreshes the timer label and tip each frame.
 * When the countdown drops below zero, or SetGameResult is called with items, the round clears
 * fish, bullets and auto-fire and moves to PlayResult, first waiting five seconds if there are
 * items. PlayResult hands the comma-joined item text to the result view, whose end callback resets
 * to None and returns to the menu. The single timer field is shared by the Start, Game and
 * WaitingResult states, and EndTimer picks the next state from the current one.
 */
using System;
using System.Collections.Generic;
using com.brabenor.game.fish;
using com.brabenor.commonality.inter;
using com.brabenor.tool.timer;
using UnityEngine;
using com.brabenor.config;
using com.brabenor.ui;
using com.brabenor.cmd_fish;

namespace com.brabenor.game.pearltable
{
    public class PearlTableGame : MonoBehaviour
    {
        /// <summary>
        /// Round phases in the order Update walks them; None is idle and is also where
        /// ResultAnimEnd returns, so a later SetStartGameData can start a new round.
        /// </summary>
        public enum GameState
        {
            None,
            Start,
            Game,
            GameEnd,
            WaitingResult,
            PlayResult,
            GameExit
        }

        [SerializeField]
        private UIPearlTableResult result_ui;
        [SerializeField]
        private UIPearlTableTip pea_monster_tip;
        [SerializeField]
        private UIPearlTableTimer pea_monster_timer_view;
        /// <summary>
        /// Static handle assigned in Start, so the most recently started instance is the one it
        /// holds.
        /// </summary>
        public static PearlTableGame instanse;

        /// <summary>
        /// Round length in seconds; Start replaces this initializer with the configured duration,
        /// and this full value is what the large fish's movement receives.
        /// </summary>
        private float pea_monster_time = 60000f * 3;

        /// <summary>
        /// Seconds left in the round, reduced by unscaled frame time in the Game state; small fish
        /// spawned mid-round receive this remaining value instead of the full length.
        /// </summary>
        private float pea_monster_timeing;

        private GameState curr_state;
        private string result_str = string.Empty;

        /// <summary>
        /// Shared timer: created in the Start state for the three-second intro, disabled by
        /// EndTimer, then resumed by SetGameResult for the five-second wait before the result
        /// plays.
        /// </summary>
        private MyTimer timer;

        /// <summary>
        /// Delay timers for respawning the top and bottom small fish; Update ticks them only while
        /// the state is Game.
        /// </summary>
        private MyTimer timer_create_fish_top;
        private MyTimer timer_create_fish_bottom;

        /// <summary>
        /// Result actually shown: stored by SetGameResult, and null when the round ended by
        /// time-out.
        /// </summary>
        public GameResultData result_data;

        private bool init_fishs;
        private bool init_boss_effect;

        /// <summary>
        /// The large fish starts at start_pos and moves between left_pos and right_pos; the small
        /// fish use the same x values with y minus 200 for the top one and plus 200 for the bottom
        /// one.
        /// </summary>
        Vector2 left_pos = new Vector2(340, 360);
        Vector2 right_pos = new Vector2(940, 360);
        Vector2 start_pos = new Vector2(640, 360);
        Fish big_pea_monster;
        Fish small_fish_top;
        Fish small_fish_bottom;
        /// <summary>
        /// Parsed reward of up to three items. items_data keeps each accepted raw "id^count" value
        /// joined by commas, and PlayResult passes that text to the result view.
        /// </summary>
        public class GameResultData
        {
            public int item1_num;
            public int item2_num;
            public int item3_num;

            public string item1_id;
            public string item2_id;
            public string item3_id;

            public string items_data = string.Empty;
            /// <summary>
            /// Only the keys item1, item2 and item3 are read; any other key is ignored. A value is
            /// split on '^' and accepted when it has at least two parts: the first is the id and
            /// the second goes through int.Parse, which throws on non-numeric text. Example:
            /// {item1:"pea1^10", item2:"pea5^5"} gives item1_id "pea1", item1_num 10, item2_num 5
            /// and items_data "pea1^10,pea5^5", in the order the dictionary enumerates its keys.
            /// </summary>
            public GameResultData(Dictionary<string, object> result)
            {
                foreach (var key in result.Keys)
                {
                    if (key.Equals("item1"))
                    {
                        string res0 = result[key] as string;
                        string[] res1 = res0.Split('^');
                        if (res1.Length >= 2)
                        {
                            this.item1_id = res1[0];
                            this.item1_num = int.Parse(res1[1]);
                            // The comma goes only between entries, so the first accepted item is
                            // stored without a leading separator.
                            if (!string.IsNullOrEmpty(items_data))
                            {
                                items_data += "," + res0;
                            }
                            else
                            {
                                items_data = res0;
                            }
                        }
                    }
                    if (key.Equals("item2"))
                    {
                        string res0 = result[key] as string;
                        string[] res2 = res0.Split('^');
                        if (res2.Length >= 2)
                        {
                            this.item2_id = res2[0];
                            this.item2_num = int.Parse(res2[1]);
                            if (!string.IsNullOrEmpty(items_data))
                            {
                                items_data += "," + res0;
                            }
                            else
                            {
                                items_data = res0;
                            }
                        }
                    }
                    if (key.Equals("item3"))
                    {
                        string res0 = result[key] as string;
                        string[] res3 = res0.Split('^');
                        if (res3.Length >= 2)
                        {
                            this.item3_id = res3[0];
                            this.item3_num = int.Parse(res3[1]);
                            if (!string.IsNullOrEmpty(items_data))
                            {
                                items_data += "," + res0;
                            }
                            else
                            {
                                items_data = res0;
                            }
                        }
                    }
                }
            }
        }

        private GameResultData result;

        private static Dictionary<string, int> ez;
        // Use this for initialization
        void Start()
        {
            // result_ui is optional, but the timer view and the tip are used without a check and
            // must be assigned in the scene.
            instanse = this;
            this.result = null;
            if (result_ui)
            {
                result_ui.Init();
                result_ui.RegistCallBack(ResultAnimEnd);
            }

            pea_monster_timer_view.Init();
            pea_monster_tip.Init();

            init_fishs = false;
            init_boss_effect = false;
            // Dividing by 1000 gives the countdown in seconds, the unit from which Update
            // subtracts Time.unscaledDeltaTime and which it splits into minutes and seconds.
            pea_monster_time = GlobalObject.pearl_table_duration / 1000;
            pea_monster_timeing = pea_monster_time;
        }

        void GameEnd()
        {
            // Reached from EndTimer when the countdown runs out; passing null makes SetGameResult
            // go straight to PlayResult, with no five-second wait.
            this.curr_state = GameState.GameEnd;
            SetGameResult(null);
        }

        public void StartGame()
        {
            SetStartGameData();
        }

        void TreasureTitleAnimEnd()
        {
            // A false return means no tutorial is shown, so the round starts at once; otherwise
            // starting is left to OnTutorialCallBack.
            if (!TutorialUIManager.ShowTutorialBack(OnTutorialCallBack,TutorialType.TreasureGameExplain)) 
            {
                SetStartGameData();
            }
        }

        void OnTutorialCallBack(TutorialType type,int id)
        {
            // Only the TreasureGameExplain tutorial starts the round; any other type reaching this
            // callback is ignored.
            if (type == TutorialType.TreasureGameExplain)
            {
                if (PlayerManager.instance.CurrPlayer())
                {
                    PlayerManager.instance.CurrPlayer().ShowArrow();
                }
                SetStartGameData();
            }
        }

        void SetStartGameData()
        {
            // Only an idle game moves to Start, so repeated calls from the tutorial, StartGame or
            // the debug button cannot restart a round already in progress.
            if (curr_state == GameState.None)
            {
                this.curr_state = GameState.Start;
            }
        }

        // Update is called once per frame
        void Update()
        {
            switch (this.curr_state)
            {
                case GameState.None: break;

                case GameState.Start: {
                        // The boss effect and the three-second intro timer are set up once; when
                        // the timer fires, EndTimer moves Start to Game.
                        if (!init_boss_effect)
                        {
                            init_boss_effect = true;
                            GameScene.Instance.game_ui_.PlayEffectBoss(FishKind.FISH_25);
                            timer = new MyTimer(EndTimer, 3.0f, MyTimer.TimerType.DetalTime);
                            timer.TimerEnabled = true;
                        }
                        if (timer != null)
                        {
                            timer.OnUpdate();
                        }

                    }
                    break;
                case GameState.Game:
                    {
                        // Spawns the fish on the first Game frame only; later calls return at
                        // once.
                        OneFishUpdate();
                        pea_monster_timeing -= Time.unscaledDeltaTime;
                        // The tip reads the large fish's position, so OneFishUpdate must already
                        // have spawned it earlier in this frame.
                        pea_monster_tip.UpdateTips(pea_monster_timeing,big_pea_monster.position,Time.unscaledDeltaTime);
                        if (pea_monster_timeing < 0)
                        {
                            // EndTimer sees the Game state and calls GameEnd, which clears the
                            // board and sets PlayResult; the timer updates below still run for the
                            // rest of this frame.
                            EndTimer();
                            pea_monster_timer_view.SetTimeLabel(string.Format("00:00"));
                        }
                        else
                        {
                            // Example: 75.2 seconds left rounds up to 76, giving min 1, sec 16 and
                            // the label 01:16; rounding up keeps the label off 00:00 while time
                            // remains.
                            int time = Mathf.CeilToInt(pea_monster_timeing);
                            int min = time / 60;
                            int sec = time % 60;
                            string strmin = min.ToString("00");
                            string strsec = sec.ToString("00");
                            pea_monster_timer_view.SetTimeLabel(string.Format("{0}:{1}", strmin, strsec));
                        }

                        if (timer != null)
                        {
                            timer.OnUpdate();
                        }
                        if (timer_create_fish_top != null)
                        {
                            timer_create_fish_top.OnUpdate();
                        }
                        if (timer_create_fish_bottom != null)
                        {
                            timer_create_fish_bottom.OnUpdate();
                        }
                    }
                    break;

                case GameState.GameEnd: break;
                case GameState.WaitingResult:
                    {
                        // Ticks the five-second timer resumed by SetGameResult; when it fires,
                        // EndTimer switches to PlayResult.
                        if (timer != null)
                        {
                            timer.OnUpdate();
                        }
                    }
                    break;
                case GameState.PlayResult:
                    {
                        // The state changes to GameExit before PlayResult runs, so the result
                        // animation starts only once; ResultAnimEnd later returns to None.
                        this.curr_state = GameState.GameExit;
                        PlayResult();
                    }
                    break;

                case GameState.GameExit: break;
            }
        }


        void EndTimer()
        {
            // Disabling first keeps the shared timer from firing again while the state changes;
            // SetGameResult resumes it when a wait is needed.
            this.timer.TimerEnabled = false;
            if (curr_state == GameState.Start)
            {
                this.curr_state = GameState.Game;
            }
            else if (curr_state == GameState.Game)
            {
                GameEnd();
            }
            else if (curr_state == GameState.WaitingResult)
            {
                this.curr_state = GameState.PlayResult;
            }
        }

        void ClearGame()
        {
            // Removes all fish and bullets and turns off auto-fire and target lock, so no play
            // continues behind the result screen.
            if (PlayerManager.instance.CurrPlayer())
            {
                PlayerManager.instance.CurrPlayer().HideTurretEffect();
                PlayerManager.instance.CurrPlayer().SetLockState(false);
            }
            FishManager.Instance.FreeAllFish();

            PlayerManager.instance.CurrPlayer().SetAutoFire(false);
            GameScene.Instance.OnCloseAutoFire();
            GameScene.Instance.game_ui_.SetLockFireSwitch(true);
            BulletManager.Instance.FreeAllBullet();
        }

        void ResultAnimEnd()
        {
            this.curr_state = GameState.None;
            GameScene.Instance.BackMenu();
        }

        public void BuildGameResult(string items)
        {
            // Converts comma-separated "id#count#..." entries into the item1, item2 and later keys
            // that GameResultData reads. Each entry needs at least two '#' parts, or args[1]
            // throws. Example: "pea1#10#0,pea5#5#0" becomes item1 "pea1^10" and item2 "pea5^5"; a
            // fourth entry would get key item4, which GameResultData ignores. The result is only
            // stored here and is applied by ResponseGameClose.
            Dictionary<string, object> result2 = new Dictionary<string, object>();
            string[] items0 = items.Split(',');

            for (int i = 0; i < items0.Length; i++)
            {
                string[] args = items0[i].Split('#');
                string key = "item" + (i + 1);

                string item_id = args[0];
                string num = args[1];
                result2.Add(key, item_id + "^" + num);
            }
            this.result = new GameResultData(result2);
            result_str = items;
        }

        public void ResponseGameClose()
        {
            // Does nothing unless BuildGameResult has stored a result beforehand.
            if (result != null)
            {
                SetGameResult(result);
            }
        }


        public void SetGameResult(GameResultData result_data)
        {
            // Called from GameEnd with null, from ResponseGameClose, or from the debug GUI. No
            // items means PlayResult on the next Update; otherwise the state is WaitingResult for
            // five seconds. ResumeTimer relies on the timer created in the Start state.
            pea_monster_tip.ShowOrHide(false);
            ClearGame();
            this.result_data = result_data;
            if (result_data == null || string.IsNullOrEmpty(result_data.items_data))
            {
                this.curr_state = GameState.PlayResult;
            }
            else
            {
                this.curr_state = GameState.WaitingResult;
                timer.ResumeTimer(EndTimer, 5f);
                // In test builds only, a fixed set of items is also flown to the player.
                if (GlobalObject.isTest)
                {
                    ShowEffectGotPea();
                }
            }
        }

        void ShowEffectGotPea()
        {
            // Test-only effect: sends the fixed item text from this object's local position to the
            // coin position of the player at the view index SwitchView gives for MECHAIRID, or to
            // the origin when that slot holds no player.
            if (!GlobalObject.isTest)
            {
                return;
            }
            int index = PlayerManager.SwitchView(PlayerManager.instance.MECHAIRID);
            Player player = PlayerManager.instance.players[index];
            Vector3 pos = player ? player.coin_pos : Vector3.zero;
            string items_data = "pea1#10#0,pea5#5#0";
            CoinMngr.Instance.CreateItems(this.transform.localPosition,
                                            pos, items_data, true);
        }

        void PlayResult()
        {
            if (result_ui)
            {
                // With no result data the view still plays its animation, but with an empty
                // string.
                string items = string.Empty;
                if (result_data != null)
                {
                    items = result_data.items_data;
                }
                result_ui.PlayResultAnim(items);
            }
        }

        public void OneFishUpdate()
        {
            // On the first call of a round, spawns the large fish with id "BS", which moves from
            // start_pos between left_pos and right_pos over the full round length, then the two
            // small fish. init_fishs is reset only in Start.
            if (!init_fishs)
            {
                init_fishs = true;
                pea_monster_tip.FirstShow();
                FishConfig fishconfig = GameConfig.GetFishfig(FishKind.FISH_34, GameScene.game_mode_);
                string id1 = "BS";
                ActionFishMove action1 = new ActionFishPeaMonster(100, start_pos, left_pos, right_pos, pea_monster_time, false, id1, RotateFish);
                big_pea_monster = FishManager.Instance.ActiveFish(
                    FishKind.FISH_34,
                    id1,
                    0,
                    fishconfig,
                    action1);
                big_pea_monster.SpecialFlip = true;


                //创建两个小食人鱼
                CreateSmallPeaMonster(pea.D1);
                CreateSmallPeaMonster(pea.D2);
            }
        }

        public void RotateFish(string fish_id, bool horizontally)
        {
            // Passed as the callback to each ActionFishPeaMonster along with that fish's id; the
            // id selects which fish field to flip, and any other id does nothing.
            switch (fish_id)
            {
                case "BS":
                    {
                        big_pea_monster.SetFishFlipHorizontally(horizontally);
                    }
                    break;
                case "D1":
                    {
                        small_fish_top.SetFishFlipHorizontally(horizontally);
                    }
                    break;
                case "D2":
                    {
                        small_fish_bottom.SetFishFlipHorizontally(horizontally);
                    }
                    break;
            }
        }
        //创建食人鱼
        public void CreateSmallPeaMonster(float delaytime, int top)
        {
            // A zero delay spawns at once. Otherwise top 0 uses the top timer and any other value
            // the bottom timer; each timer is created on first use and reused through ResumeTimer
            // afterwards, and it calls CreateSmallPeaMonster(int) with 0 or 1.
            if (delaytime == 0)
            {
                CreateSmallPeaMonster(top);
            }
            else
            {
                if (top == 0)
                {
                    if (timer_create_fish_top == null)
                    {
                        timer_create_fish_top = new MyTimer(CreateSmallPeaMonster, delaytime, 0, MyTimer.TimerType.DetalTime);
                    }
                    else
                    {
                        timer_create_fish_top.ResumeTimer(CreateSmallPeaMonster, delaytime, 0);
                    }
                    timer_create_fish_top.TimerEnabled = true;
                }
                else
                {
                    if (timer_create_fish_bottom == null)
                    {
                        timer_create_fish_bottom = new MyTimer(CreateSmallPeaMonster, delaytime, 1, MyTimer.TimerType.DetalTime);
                    }
                    else
                    {
                        timer_create_fish_bottom.ResumeTimer(CreateSmallPeaMonster, delaytime, 1);
                    }
                    timer_create_fish_bottom.TimerEnabled = true;
                }
            }
        }

        public void CreateSmallPeaMonster(int top)
        {
            // top 0 builds fish "D1" and any other value "D2". Each call first disables its delay
            // timer so a respawn fires once, and gives the movement the remaining round time
            // rather than the full length.
            FishConfig fishconfig = GameConfig.GetFishfig(FishKind.FISH_35, GameScene.game_mode_);
            string id1 = top == 0 ? "D1" : "D2";
            ActionFishMove action1;
            if (top == 0)
            {
                if (timer_create_fish_top != null)
                {
                    timer_create_fish_top.TimerEnabled = false;
                }

                // With the default points the top fish starts at (340,160) and moves between
                // (340,160) and (940,160).
                action1 = new ActionFishPeaMonster(100, new Vector2(left_pos.x, left_pos.y - 200), new Vector2(left_pos.x, left_pos.y - 200), new Vector2(right_pos.x, right_pos.y - 200), pea_monster_timeing, false, id1, RotateFish);
                small_fish_top = FishManager.Instance.ActiveFish(
                FishKind.FISH_35,
                id1,
                0,
                fishconfig,
                action1);
                small_fish_top.SpecialFlip = true;
            }
            else
            {
                if (timer_create_fish_bottom != null)
                {
                    timer_create_fish_bottom.TimerEnabled = false;
                }

                // The bottom fish starts on the right at (940,560), moves between (340,560) and
                // (940,560), and is flipped at spawn, mirroring the top one.
                action1 = new ActionFishPeaMonster(100, new Vector2(right_pos.x, right_pos.y + 200), new Vector2(left_pos.x, left_pos.y + 200), new Vector2(right_pos.x, right_pos.y + 200), pea_monster_timeing, true, id1, RotateFish);
                small_fish_bottom = FishManager.Instance.ActiveFish(
                FishKind.FISH_35,
                id1,
                0,
                fishconfig,
                action1);
                small_fish_bottom.SpecialFlip = true;
                small_fish_bottom.SetFishFlipHorizontally(true);
            }
        }

        public GameState GetCurrGameState()
        {
            return this.curr_state;
        }


        void OnGUI()
        {
            // Debug controls, drawn only when GlobalObject.isTest is set and the fish manager's
            // test type is Treasure: start the round, catch a fish by hashed id, force a result,
            // or switch turret skin.
            if (GlobalObject.isTest)
            {
                if (FishManager.Instance.GetTestType == FishManager.TestFishType.Treasure)
                {
                    if (this.curr_state == GameState.None && GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.4f, Screen.width * 0.3f, Screen.height * 0.2f), "start"))
                    {
                        SetStartGameData();
                    }
                    if (GUI.Button(new Rect(0, Screen.width * 0.05f, Screen.width * 0.1f, Screen.height * 0.05f), "small_top_die"))
                    {
                        string id1 = "fish_small_piranha_top";
                        Debug.LogWarning(string.Format("CatchFish:OnGUI:{0}", id1));
                        FishManager.Instance.CatchFish(PlayerManager.instance.MECHAIRID,
                            id1.GetHashCode(), 10, 0);
                        // After catching the top small fish, schedules its respawn two seconds
                        // later; the timer advances only in the Game state.
                        CreateSmallPeaMonster(2f, 0);
                    }
                    if (GUI.Button(new Rect(Screen.width * 0.1f, Screen.width * 0.05f, Screen.width * 0.1f, Screen.height * 0.05f), "small_bottom_die"))
                    {
                        string id1 = "fish_small_piranha_bottom";
                        Debug.LogWarning(string.Format("CatchFish:OnGUI:{0}", id1));
                        FishManager.Instance.CatchFish(PlayerManager.instance.MECHAIRID,
                            id1.GetHashCode(), 10, 0);
                        CreateSmallPeaMonster(2f, 1);
                    }                    
                    if (GUI.Button(new Rect(Screen.width * 0.1f * 2, Screen.width * 0.05f, Screen.width * 0.1f, Screen.height * 0.05f), "big_die_has_pea"))
                    {
                        string id1 = "fish_big_piranha";
                        Debug.LogWarning(string.Format("CatchFish:OnGUI:{0}", id1));
                        FishManager.Instance.CatchFish(PlayerManager.instance.MECHAIRID,
                            id1.GetHashCode(), 0, 0);


                        // A fixed three-item result sends SetGameResult down the WaitingResult
                        // path.
                        Dictionary<string, object> result_dic = new Dictionary<string, object>();
                        result_dic.Add("item1", "pea1^10");
                        result_dic.Add("item2", "pea5^5");
                        result_dic.Add("item3", "pea9^1");
                        GameResultData result = new GameResultData(result_dic);
                        SetGameResult(result);
                    }
                    Rect rect_btn = new Rect(Screen.width - Screen.width * 0.05f, 000, Screen.width * 0.05f, Screen.height * 0.05f);
                    string text = "p0";
                    // Lays eight buttons along the top edge. Each is 8% of the screen width wide
                    // with a 1% gap, so button i starts at i × 9% of the width. Its label is the
                    // TurretType name for i, and a click sends "p" followed by i.
                    for (int i = 0; i < 8; i++)
                    {
                        rect_btn.width = Screen.width * 0.08f;
                        rect_btn.x = 000 + ((rect_btn.width + Screen.width * 0.01f) * i);

                        TurretSkin.TurretType type = (TurretSkin.TurretType)i;
                        if (i == 0)
                        {
                            text = "p0";
                        }
                        else if (i == 1)
                        {
                            text = "p1";
                        }
                        else if (i == 2)
                        {
                            text = "p2";
                        }
                        else if (i == 3)
                        {
                            text = "p3";
                        }
                        else if (i == 4)
                        {
                            text = "p4";
                        }
                        else if (i == 5)
                        {
                            text = "p5";
                        }
                        else if (i == 6)
                        {
                            text = "p6";
                        }
                        else if (i == 7)
                        {
                            text = "p7";
                        }
                        if (GUI.Button(rect_btn, type.ToString()))
                        {
                            OnSyncTurret(text);
                        }
                    }
                }
            }
        }

        public void OnSyncTurret(string turret)
        {
            // Changes the turret skin of the player at the view index SwitchView gives for
            // MECHAIRID.
            int index = PlayerManager.SwitchView(PlayerManager.instance.MECHAIRID);
            PlayerManager.instance.players[index].ChangeTurretSkin(turret);
        }
    }
}
