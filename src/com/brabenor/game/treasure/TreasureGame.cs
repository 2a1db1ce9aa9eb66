/*
 * Runs a timed treasure mini-game as a state machine that Update advances each frame. StartGame
 * plays the title and possibly a tutorial, then SetStartGameData moves the state from None to
 * Start, and Update starts the round timer. During Game, fish spawn from the level's three lists
 * as their delays pass. The round ends when the timer fires EndTimer, or when every entry has
 * spawned and no fish are left. EndTimer then shows the treasure box, and BoxTouch or GameEnd
 * report to GameScene. SetGameResult stores the reward, and PlayResult shows it; the end of that
 * animation returns to the menu. Level data comes from game_data, or from test_data at test_level
 * when GlobalObject.isTest is set.
 */
using com.brabenor.cmd_fish;
using com.brabenor.config;
using com.brabenor.game.fish;
using com.brabenor.tool.timer;
using com.brabenor.commonality.inter;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
namespace com.brabenor.game.treasure
{
    /// <summary>
    /// Unity calls Start, Update and OnGUI on this component; curr_state alone decides what each
    /// Update does.
    /// </summary>
    public class TreasureGame : MonoBehaviour
    {
        /// <summary>
        /// Fixed id for the treasure box fish: BoxTouch sends it with the hit event, and FISH_32
        /// fish get it when they are spawned here.
        /// </summary>
        public
        const string Fish32_id = "BX";
        /// <summary>
        /// Fixed id for the shell fish (FISH_33); CreateShell spawns it and SetGameResult passes
        /// this string's hash to CatchShell.
        /// </summary>
        public
        const string Fish33_id = "PE";

        /// <summary>
        /// Usual round order is None, Start, Game, TreasureBox, GameEnd, then WaitingResult when a
        /// shell id came back, PlayResult and GameExit; ResultAnimEnd sets None again.
        /// </summary>
        public enum GameState
        {
            /// <summary>
            /// Idle; SetStartGameData only acts from here, and the test start and level buttons are
            /// drawn only in this state.
            /// </summary>
            None = 0,
            /// <summary>
            /// Lasts a single frame: the next Update records the start time, creates the round
            /// timer and switches to Game.
            /// </summary>
            Start = 1,
            Game = 2,
            TreasureBox = 3,
            GameEnd = 4,
            /// <summary>
            /// The shell effect plays while the timer, resumed for 3, runs; EndTimer then moves to
            /// PlayResult.
            /// </summary>
            WaitingResult = 5,
            PlayResult = 6,
            GameExit = 7,
        }

        /// <summary>
        /// One fish spawned alone on a treasure path once delay seconds have passed; speed is a
        /// percent of the path speed, and 0 leaves it unchanged.
        /// </summary>
        [Serializable]
        public class OneFishData
        {
            public FishKind fish_kind;
            public int path;
            public float speed;
            public float delay;
            /// <summary>
            /// Runtime flag set when the entry has fired; NonSerialized so it is not saved with
            /// level data, and reset per round only in test mode.
            /// </summary>
            [NonSerialized]
            public bool active;
        }

        /// <summary>
        /// A batch of num fish of one kind sent one after another down one path through
        /// TestDistributeYuqunFish.
        /// </summary>
        [Serializable]
        public class MoreFishData
        {
            public int num;
            public FishKind fish_kind;
            public int path;
            public float speed;
            public float delay;
            [NonSerialized]
            public bool active;
        }

        /// <summary>
        /// A formation built by SceneFishManager; formation is cast to SceneKind, and only values
        /// up to 6 are built.
        /// </summary>
        [Serializable]
        public class YuQunData
        {
            public int formation;
            public int path;
            public float speed;
            public float delay;

            [NonSerialized]
            public bool active;
            /// <summary>
            /// Id string passed to BuildSceneFish; in test mode SetStartGameData fills it with 35
            /// TestGetSceneFishId blocks joined by '#'.
            /// </summary>
            public string fish_ids;
            public List<FishKind> fishs = new List<FishKind>();
        }

        /// <summary>
        /// One level: its length in seconds plus the three spawn lists that Update walks during
        /// Game.
        /// </summary>
        [Serializable]
        public class GameData
        {
            [NonSerialized]
            public string id;
            [NonSerialized]
            public string name;

            /// <summary>
            /// Seconds given to the round timer when the state leaves Start.
            /// </summary>
            public float game_time;
            public List<FishKind> yunqun_kinds = new List<FishKind>();
            public List<OneFishData> fish_list = new List<OneFishData>();
            public List<MoreFishData> morefish_list = new List<MoreFishData>();
            public List<YuQunData> yuqun_list = new List<YuQunData>();
        }

        /// <summary>
        /// Test-mode level set that InitData loads from TreasureConfig; test_level indexes data and
        /// is picked with the OnGUI level buttons.
        /// </summary>
        [Serializable]
        public class TestTreasureData
        {
            public int test_level;
            public List<GameData> data;
            public Dictionary<int, List<FishKind>> scene_fishs = new Dictionary<int, List<FishKind>>();
            public List<FishKind> scene8 = new List<FishKind>();
        }

        /// <summary>
        /// Round reward built from the result dictionary and shown by PlayResult.
        /// </summary>
        public class GameResultData
        {
            public int money;
            public string shell_id;
            public int item1_num;
            public int item2_num;
            public int item3_num;
            public string item1_id;
            public string item2_id;
            public string item3_id;

            /// <summary>
            /// Comma-joined raw item entries in the order the dictionary yields the keys, e.g.
            /// "a^2,b^5"; passed unchanged to the result animation.
            /// </summary>
            public string items_data = string.Empty;

            /// <summary>
            /// Only the keys money, pearl, item1, item2 and item3 are read; others are ignored.
            /// Each item value is "id^count": "gem^3" sets the id to "gem", the count to 3, and
            /// appends "gem^3" to items_data. A value with no '^' leaves that item's fields at
            /// their defaults and is not appended. A count that is not an integer makes int.Parse
            /// throw.
            /// </summary>
            public GameResultData(Dictionary<string, object> result)
            {
                foreach (string key in result.Keys)
                {
                    if (key.Equals("money"))
                        money = (int)result[key];
                    if (key.Equals("pearl"))
                        shell_id = result[key] as string;
                    if (key.Equals("item1"))
                    {
                        string item1 = result[key] as string;
                        // The first part is the id and the second the count; any further parts are
                        // ignored.
                        string[] item1_v = item1.Split('^');
                        if (item1_v.Length >= 2)
                        {
                            this.item1_id = item1_v[0];
                            this.item1_num = int.Parse(item1_v[1]);
                            // A comma goes in only after the first item, so items_data never
                            // starts with one.
                            if (!string.IsNullOrEmpty(this.items_data))
                            {
                                this.items_data += "," + item1;
                            }
                            else
                            {
                                this.items_data = item1;
                            }
                        }
                    }
                    if (key.Equals("item2"))
                    {
                        string item2 = result[key] as string;
                        string[] item2_v = item2.Split('^');
                        if (item2_v.Length >= 2)
                        {
                            this.item2_id = item2_v[0];
                            this.item2_num = int.Parse(item2_v[1]);
                            if (!string.IsNullOrEmpty(this.items_data))
                            {
                                this.items_data += "," + item2;
                            }
                            else
                            {
                                this.items_data = item2;
                            }
                        }
                    }
                    if (key.Equals("item3"))
                    {
                        string item3 = result[key] as string;
                        string[] item3_v = item3.Split('^');
                        if (item3_v.Length >= 2)
                        {
                            this.item3_id = item3_v[0];
                            this.item3_num = int.Parse(item3_v[1]);
                            if (!string.IsNullOrEmpty(this.items_data))
                            {
                                this.items_data += "," + item3;
                            }
                            else
                            {
                                this.items_data = item3;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Seconds for the box timer in TestShell; the test panel's buttons change it, never below
        /// 5.
        /// </summary>
        [SerializeField]
        private int shell_time = 10;

        [SerializeField]
        private UITreasureResult result;

        [SerializeField]
        private UITreasureTitle title;

        [SerializeField]
        private TestTreasureData test_data;

        [SerializeField]
        private UITreasureBox treasure_box;

        /// <summary>
        /// Lower bound passed with the max below to SetDeadUnAttackNum for each FISH_32 spawned in
        /// OneFishUpdate.
        /// </summary>
        [SerializeField]
        private int fish32_unattack_num_min;

        [SerializeField]
        private int fish32_unattack_num_max;

        /// <summary>
        /// Level data used outside test mode; InitData replaces it with an empty GameData, and
        /// since it is public, callers can set it before a round.
        /// </summary>
        [NonSerialized]
        public GameData game_data;

        [NonSerialized]
        public List<FishKind> scene8 = new List<FishKind>();

        private GameState curr_state = GameState.None;
        /// <summary>
        /// SysCurrTime taken when the round entered Game; every spawn delay is measured against it.
        /// </summary>
        private int curr_time;
        /// <summary>
        /// One timer reused across phases: round length during Game, a 3 resumed in SetGameResult;
        /// its callback is EndTimer in both.
        /// </summary>
        private MyTimer timer = null;
        /// <summary>
        /// Turns true once every spawn entry has fired; from then on the round ends as soon as
        /// FishManager reports no fish.
        /// </summary>
        private bool curr_level_all_active = false;
        private FishShell shell;
        /// <summary>
        /// Last value given to SetGameResult; it may be null, and PlayResult then shows 0 money and
        /// empty strings.
        /// </summary>
        public GameResultData result_data;

        /// <summary>
        /// True only while Save runs.
        /// </summary>
        private bool save_state = false;
        /// <summary>
        /// Makes Save write the path copy only the first time per component instance.
        /// </summary>
        private bool path_enabled_copy = false;

        // Use this for initialization
        void Start()
        {
            // InitData runs first so test_data.data is loaded before OnGUI draws one button per
            // level.
            InitData();
            if (result)
            {
                result.Init();
                // The end of the result animation calls ResultAnimEnd, which resets the state and
                // goes back to the menu.
                result.RegistCallBack(ResultAnimEnd);
            }
            if (title)
            {
                title.Init();
            }
        }


        /// <summary>
        /// Jumps straight to the box phase with a Normal timer of shell_time seconds, whose
        /// callback is EndTimer, and shows the box with BoxTouch as its callback.
        /// </summary>
        private void TestShell()
        {
            this.curr_state = GameState.TreasureBox;
            this.timer = new MyTimer(EndTimer, shell_time, MyTimer.TimerType.Normal);
            if (this.treasure_box)
            {
                this.treasure_box.ShowBox(BoxTouch);
            }
        }

        /// <summary>
        /// Box callback: true reports a hit on the box id to GameScene, and false ends the game
        /// with amount "0".
        /// </summary>
        private void BoxTouch(bool touch)
        {
            if (touch)
            {
                GameScene.Instance.SendData(Fish32_id, fish_event.F_EVENT_HIT);
            }
            else
            {
                GameEnd("0");
            }
        }

        /// <summary>
        /// Needs timer set, by the Start state or TestShell, since it is dereferenced first; the
        /// state then stays GameEnd until SetGameResult moves it on.
        /// </summary>
        private void GameEnd(string amount)
        {
            this.timer.TimerEnabled = false;
            this.curr_state = GameState.GameEnd;
            GameScene.Instance.SendData(amount, fish_event.F_EVENT_ATTACK);
        }

        /// <summary>
        /// Public entry point: with a title, the round continues in TreasureTitleAnimEnd once the
        /// title animation ends; without one it continues at once.
        /// </summary>
        public void StartGame()
        {
            if (this.title)
            {
                this.title.Play(TreasureTitleAnimEnd);
            }
            else
            {
                this.TreasureTitleAnimEnd();
            }
        }

        /// <summary>
        /// Only the treasure explanation tutorial continues the start: it shows the local player's
        /// arrow and then calls SetStartGameData.
        /// </summary>
        private void OnTutorialCallBack(TutorialType type, int id)
        {
            if (type == TutorialType.TreasureGameExplain)
            {
                if (PlayerManager.instance.CurrPlayer())
                {
                    PlayerManager.instance.CurrPlayer().ShowArrow();
                }
                this.SetStartGameData();
            }
        }

        private void SetStartGameData()
        {
            // Works only from None, so a repeated start during a round does nothing.
            if (this.curr_state == GameState.None)
            {
                // In test mode, a test_level past the last level leaves the state at None.
                if (GlobalObject.isTest && test_data.test_level >= test_data.data.Count)
                {
                    return;
                }
                // Test mode clears every active flag so the same level can be replayed; each
                // formation also gets a fresh id string.
                if (GlobalObject.isTest)
                {
                    foreach (OneFishData fish in test_data.data[test_data.test_level].fish_list)
                    {
                        fish.active = false;
                    }
                    foreach (MoreFishData fish in test_data.data[test_data.test_level].morefish_list)
                    {
                        fish.active = false;
                    }
                    foreach (YuQunData fish in test_data.data[test_data.test_level].yuqun_list)
                    {
                        string fishnum = string.Empty;
                        // One segment per FishKind 0 to 34, each with 100 ids, joined by '#'; kind
                        // 3 gives "f3_0,...,f3_99@3".
                        for (int i = 0; i < 35; i++)
                        {
                            string fishid = this.TestGetSceneFishId((FishKind)i, 100);
                            fishnum += fishid;
                            if (i < 34)
                                fishnum += "#";
                        }
                        fish.fish_ids = fishnum;
                        fish.active = false;
                    }
                }
                // Update sees Start on the next frame and begins the round.
                this.curr_state = GameState.Start;
                this.curr_level_all_active = false;
                this.shell = null;
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Start and PlayResult each act once and move on; Game and WaitingResult tick the
            // timer; TreasureBox ticks the box; the rest wait for callbacks.
            switch (this.curr_state)
            {
                case GameState.None:
                    break;
                case GameState.Start:
                    // Same out-of-range guard as SetStartGameData, dropping back to None instead
                    // of indexing past the list.
                    if (GlobalObject.isTest && test_data.test_level >= test_data.data.Count)
                    {
                        this.curr_state = GameState.None;
                        break;
                    }
                    this.curr_state = GameState.Game;
                    // The start time is taken before any spawn check, so entries with delay 0 fire
                    // on the first Game frame.
                    this.curr_time = TimerManager.SysCurrTime;
                    // The length comes from the selected test level in test mode, else from
                    // game_data; EndTimer fires when it runs out.
                    this.timer = new MyTimer(this.EndTimer, GlobalObject.isTest ? test_data.data[test_data.test_level].game_time : game_data.game_time, MyTimer.TimerType.DetalTime);
                    this.timer.TimerEnabled = true;
                    break;
                case GameState.Game:
                    // Spawning is skipped when test_level is out of range, but the timer below is
                    // still ticked.
                    if ((!GlobalObject.isTest || test_data.test_level < test_data.data.Count))
                    {
                        this.OneFishUpdate();
                        this.MoreFishUpdate();
                        this.YuQunUpdate();
                        if (this.curr_level_all_active)
                        {
                            if (FishManager.Instance.GetFishNum() == 0)
                            {
                                // Every entry has fired and no fish remain, so the round ends
                                // early through the same path as a timeout.
                                this.EndTimer();
                            }
                        }
                        else
                        {
                            // Checked only until it first returns true; after that only the fish
                            // count decides.
                            this.curr_level_all_active = this.CurrLevelAllFishActive();
                        }
                    }
                    if (this.timer != null)
                    {
                        this.timer.OnUpdate();
                    }

                    break;
                case GameState.TreasureBox:
                    if (this.treasure_box)
                    {
                        // The box is advanced by this frame's elapsed seconds.
                        this.treasure_box.OnUpdate(Time.deltaTime);
                    }
                    break;
                case GameState.GameEnd:
                    break;
                case GameState.WaitingResult:
                    if (this.timer != null)
                    {
                        this.timer.OnUpdate();
                    }
                    break;
                case GameState.PlayResult:
                    // Runs a single time: it plays the result, hides the box and parks in GameExit
                    // until ResultAnimEnd.
                    this.PlayResult();
                    if (this.treasure_box)
                    {
                        this.treasure_box.Hide();
                    }
                    this.curr_state = GameState.GameExit;
                    break;
                case GameState.GameExit:
                    break;
            }
        }

        /// <summary>
        /// True when each spawn entry is active; FISH_32 entries in fish_list do not count. Empty
        /// lists count as done, so a level with no entries ends once no fish are left. It reads
        /// game_data unless test mode selects the current test level.
        /// </summary>
        private bool CurrLevelAllFishActive()
        {
            List<OneFishData> fishs = this.game_data.fish_list;
            List<MoreFishData> morefishs = this.game_data.morefish_list;
            List<YuQunData> yuqun_fishs = this.game_data.yuqun_list;
            if (GlobalObject.isTest)
            {
                fishs = this.test_data.data[test_data.test_level].fish_list;
                morefishs = this.test_data.data[test_data.test_level].morefish_list;
                yuqun_fishs = this.test_data.data[test_data.test_level].yuqun_list;
            }
            for (int i = 0; i < fishs.Count; i++)
            {
                if (!fishs[i].active && fishs[i].fish_kind != FishKind.FISH_32)
                    return false;
            }
            for (int i = 0; i < morefishs.Count; i++)
            {
                if (!morefishs[i].active)
                    return false;
            }
            for (int i = 0; i < yuqun_fishs.Count; i++)
            {
                if (!yuqun_fishs[i].active)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A null result or one with an empty shell_id goes straight to PlayResult. Otherwise it
        /// waits: the timer (which must exist) is resumed for 3 with EndTimer, and the shell item
        /// effect plays at the local player's seat. CatchShell is called in both cases, and its
        /// flag is true only when the shell effect was shown.
        /// </summary>
        public void SetGameResult(GameResultData result_data)
        {

            this.result_data = result_data;
            bool item_show = false;
            if (result_data == null || string.IsNullOrEmpty(result_data.shell_id))
            {
                this.curr_state = GameState.PlayResult;
            }
            else
            {
                this.curr_state = GameState.WaitingResult;
                this.timer.ResumeTimer(EndTimer, 3);
                FishManager.Instance.PlayEffectItem(PlayerManager.instance.MECHAIRID, result_data.shell_id, true);
                if (!string.IsNullOrEmpty(result_data.shell_id))
                {
                    item_show = true;
                }
            }
            FishManager.Instance.CatchShell(Fish33_id.GetHashCode(), item_show);
        }

        /// <summary>
        /// Without result_data it still plays the animation with 0 money and empty strings.
        /// </summary>
        private void PlayResult()
        {
            if (this.result)
            {
                int money = 0;
                string shell_id = string.Empty;
                string data = string.Empty;
                if (this.result_data != null)
                {
                    money = this.result_data.money;
                    shell_id = this.result_data.shell_id;
                    data = this.result_data.items_data;
                }
                this.result.PlayResultAnim(money, shell_id, data);
            }
        }

        /// <summary>
        /// Called by the timer and by Update when the fish run out; the timer is stopped first in
        /// every case. In TreasureBox nothing else happens, so a box timeout only stops the timer.
        /// In Game it shows the box and turns off the local turret effect, lock and auto fire,
        /// closes the scene's auto fire, sets the lock-fire switch and frees all bullets. In
        /// WaitingResult it moves on to PlayResult.
        /// </summary>
        private void EndTimer()
        {
            this.timer.TimerEnabled = false;
            if (this.curr_state == GameState.TreasureBox)
            {
            }
            else if (this.curr_state == GameState.Game)
            {
                this.curr_state = GameState.TreasureBox;
                if (this.treasure_box)
                {
                    this.treasure_box.ShowBox(BoxTouch);
                }
                if (PlayerManager.instance.CurrPlayer())
                {
                    PlayerManager.instance.CurrPlayer().HideTurretEffect();
                    PlayerManager.instance.CurrPlayer().SetLockState(false);
                    PlayerManager.instance.CurrPlayer().SetAutoFire(false);
                }
                GameScene.Instance.OnCloseAutoFire();
                GameScene.Instance.game_ui_.SetLockFireSwitch(true);
                BulletManager.Instance.FreeAllBullet();
            }
            else if (this.curr_state == GameState.WaitingResult)
            {
                this.curr_state = GameState.PlayResult;
            }
        }

        private void TreasureTitleAnimEnd()
        {
            // When ShowTutorialBack returns true, the start is left to OnTutorialCallBack; false
            // means start now.
            if (!TutorialUIManager.ShowTutorialBack(OnTutorialCallBack, TutorialType.TreasureGameExplain, 0))
            {
                this.SetStartGameData();
            }
        }

        private void ResultAnimEnd()
        {
            // Back to None so a new round can start, then GameScene returns to the menu.
            this.curr_state = GameState.None;
            GameScene.Instance.BackMenu();
        }

        /// <summary>
        /// Test mode reloads every level and the scene fish table from TreasureConfig; game_data is
        /// always replaced by an empty GameData, dropping any earlier level.
        /// </summary>
        public void InitData()
        {
            if (GlobalObject.isTest)
            {
                test_data.data = TreasureConfig.GetTreasureGameAllData();
                test_data.scene_fishs = TreasureConfig.GetAllSceneFish();
            }
            game_data = new GameData();
        }

        /// <summary>
        /// Spawns the FISH_33 shell with Fish33_id on a zero-length linear move at the origin and
        /// keeps its FishShell component in shell.
        /// </summary>
        private void CreateShell()
        {
            FishKind fish_kind = FishKind.FISH_33;
            ActionFishMove action = new ActionFishMoveLinear(0, Vector2.zero, Vector2.zero);
            FishConfig config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            Fish fish = FishManager.Instance.ActiveFish(fish_kind, Fish33_id, 0, config, action, String.Empty, true);
            if (fish)
            {
                this.shell = fish.GetComponent<FishShell>();
            }
        }

        /// <summary>
        /// Spawns the FISH_32 box with Fish32_id on a zero-length linear move and marks it as not a
        /// normal fish.
        /// </summary>
        private void CreateBox()
        {
            FishKind fish_kind = FishKind.FISH_32;
            ActionFishMove action = new ActionFishMoveLinear(0, Vector2.zero, Vector2.zero);
            FishConfig config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            Fish fish = FishManager.Instance.ActiveFish(fish_kind, Fish32_id, 0, config, action, String.Empty, true);
            if (fish)
            {
                fish.normal_fish = false;
            }
        }

        /// <summary>
        /// 独立鱼更新.
        /// </summary>
        public void OneFishUpdate()
        {
            // Walks the single-fish list every frame and spawns each entry once, when its delay
            // has passed.
            List<OneFishData> fish_list = game_data.fish_list;
            if (GlobalObject.isTest)
                fish_list = test_data.data[test_data.test_level].fish_list;
            int index = 0;
            foreach (OneFishData data in fish_list)
            {
                if (data.fish_kind == FishKind.FISH_32)
                {
                    // FISH_32 entries are flagged as fired at once and never spawned by this loop.
                    data.active = true;
                    continue;
                }
                // Milliseconds since the round began versus the delay in seconds times 1000: delay
                // 1.5 fires on the first frame at or after 1500 ms.
                int sys_time = TimerManager.SysCurrTime - curr_time;
                bool b = (sys_time) >= Mathf.FloorToInt(data.delay * 1000);
                if (!data.active && b)
                {
                    data.active = true;
                    // Each path segment from path_treasure.xml with 2, 3 or 4 control points
                    // becomes a Bezier segment; segments with other counts are skipped.
                    BuildPathPoint.BezierPath obj_path = BuildPathPoint.PathConfig.GetFishPath("path_treasure.xml", data.path);
                    List<BezierPointData> point_datas = new List<BezierPointData>();
                    for (int i = 0; i < obj_path.data.Count; i++)
                    {
                        BuildPathPoint.BezierPathData temp = obj_path.data[i];
                        BezierPointData point_data = null;
                        if (temp.points_count == 2)
                        {
                            point_data = new BezierPointData(0, 0, temp.speed, temp.points[0], temp.points[1]);
                        }
                        else if (temp.points_count == 3)
                        {
                            point_data = new BezierPointData(0, 0, temp.speed, temp.points[0], temp.points[1], temp.points[2]);
                        }
                        else if (temp.points_count == 4)
                        {
                            point_data = new BezierPointData(0, 0, temp.speed, temp.points[0], temp.points[1], temp.points[2], temp.points[3]);
                        }
                        if (point_data != null)
                        {
                            // data.speed is a percent of the segment speed: 150 gives 1.5 times
                            // and 50 half, while 0 keeps the path speed.
                            point_data.fish_speed *= data.speed == 0 ? 1 : data.speed / 100;
                            point_datas.Add(point_data);
                        }
                    }
                    bool Only_arrow_attack = false;
                    ActionFishMove action = new ActionScene8FishMove(data.fish_kind == FishKind.FISH_32 ? false : true, point_datas.ToArray());
                    FishConfig config = GameConfig.GetFishfig(data.fish_kind, GameScene.game_mode_);
                    // index counts every entry, skipped ones too, so ids follow list position: the
                    // third entry becomes "one_fish_2".
                    string id = "one_fish_" + index;
                    if (data.fish_kind == FishKind.FISH_32)
                    {
                        Only_arrow_attack = true;
                        id = Fish32_id;
                    }
                    Fish fish = FishManager.Instance.ActiveFish(data.fish_kind, id, 0, config, action, String.Empty, Only_arrow_attack);
                    if (fish && fish.fish_kind == FishKind.FISH_32)
                    {
                        fish.SetDeadUnAttackNum(fish32_unattack_num_min, fish32_unattack_num_max);
                    }
                }
                ++index;
            }
        }

        /// <summary>
        /// 多鱼更新.
        /// </summary>
        public void MoreFishUpdate()
        {
            // Hands each due batch to TestDistributeYuqunFish once; the spawning itself happens in
            // a coroutine over later frames.
            List<MoreFishData> fish_list = game_data.morefish_list;
            if (GlobalObject.isTest)
                fish_list = test_data.data[test_data.test_level].morefish_list;
            int index = 0;
            foreach (MoreFishData data in fish_list)
            {
                int sys_time = TimerManager.SysCurrTime - curr_time;
                bool b = (sys_time) >= Mathf.FloorToInt(data.delay * 1000);
                if (!data.active && b)
                {
                    data.active = true;
                    this.TestDistributeYuqunFish(data);
                }
                ++index;
            }
        }

        /// <summary>
        /// 鱼群更新.
        /// </summary>
        public void YuQunUpdate()
        {
            // Fires each formation once its delay passes; entries with formation above 6 are
            // marked fired but build nothing. Speed uses the same percent rule, 0 meaning 1.
            List<YuQunData> fish_list = game_data.yuqun_list;
            if (GlobalObject.isTest)
                fish_list = test_data.data[test_data.test_level].yuqun_list;
            foreach (YuQunData data in fish_list)
            {
                int sys_time = TimerManager.SysCurrTime - curr_time;
                bool b = (sys_time) >= Mathf.FloorToInt(data.delay * 1000);
                if (!data.active && b)
                {
                    data.active = true;
                    if (data.formation <= 6)
                        GlobalManagerMono<SceneFishManager>.Instance.BuildSceneFish((SceneKind)data.formation, data.fish_ids, data.fishs, (data.speed == 0 ? 1 : data.speed / 100));
                }
            }
        }

        /// <summary>
        /// 获取当前游戏状态.
        /// </summary>
        /// <returns></returns>
        public GameState GetCurrGameState()
        {
            return curr_state;
        }

        private string TestGetSceneFishId(FishKind fish_kind, int fish_num)
        {
            string result = string.Empty;
            string kind = ((int)fish_kind).ToString();
            string fish_head_id = "f" + kind + "_";
            for (int i = 0; i < fish_num; i++)
            {
                if (i == fish_num - 1)
                    result += fish_head_id + i;
                else
                    result += fish_head_id + i + ",";
            }
            result += "@" + kind;
            return result;
        }

        /// <summary>
        /// Spawns two concentric rings along one set of Bezier segments: 25 fish at radius 185,
        /// then 6 at radius 80. Every control point of a fish is shifted by a point on the circle
        /// at that fish's angle. The export counter names the fish scene_fish_0 to scene_fish_30.
        /// The outer ring uses fish_kinds[0] only when the list has more than one kind, else
        /// FISH_2; the inner ring uses fish_kinds[1].
        /// </summary>
        private void StartMove(BezierPointData[] bcd_s, List<FishKind> fish_kinds)
        {
            float radius = 185;
            int fish_num = 25;
            // Evenly spaced angles: 2π/25, about 14.4 degrees, between fish of the outer ring.
            float radians = Mathf.PI * 2 / fish_num;
            int export = 0;
            FishKind fish_kind = fish_kinds != null && fish_kinds.Count > 1 ? fish_kinds[0] : FishKind.FISH_2;
            for (int i = 0; i < fish_num; i++)
            {
                int radians_rank = MathFix.RadiansToFix(i * radians);
                BezierPointData[] bcds = new BezierPointData[bcd_s.Length];
                for (int l = 0; l < bcds.Length; l++)
                {
                    Vector2 start_pos = GetVector2(bcd_s[l].start, radius, radians_rank);
                    Vector2 lerp1_pos = GetVector2(bcd_s[l].lerp1, radius, radians_rank);
                    Vector2 lerp2_pos = GetVector2(bcd_s[l].lerp2, radius, radians_rank);
                    Vector2 end_pos = GetVector2(bcd_s[l].end, radius, radians_rank);
                    // Rebuilds a segment of the same order as the source; unused offset points are
                    // computed but ignored.
                    if (bcd_s[l].count == 2)
                    {
                        bcds[l] = new BezierPointData(0, 0, bcd_s[l].fish_speed, start_pos, end_pos);
                    }
                    else if (bcd_s[l].count == 3)
                    {
                        bcds[l] = new BezierPointData(0, 0, bcd_s[l].fish_speed, start_pos, lerp1_pos, end_pos);
                    }
                    else if (bcd_s[l].count == 4)
                    {
                        bcds[l] = new BezierPointData(0, 0, bcd_s[l].fish_speed, start_pos, lerp1_pos, lerp2_pos, end_pos);
                    }
                }
                ActionFishMove action = new ActionScene8FishMove(fish_kind == FishKind.FISH_32 ? false : true, bcds);
                FishConfig config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
                Fish fish = FishManager.Instance.ActiveFish(fish_kind, "scene_fish_" + export, 0, config, action, String.Empty, false);
                ++export;
            }
            // Inner ring: 6 fish, 60 degrees apart, 80 from the shared path.
            radius = 80;
            fish_num = 6;
            radians = Mathf.PI * 2 / fish_num;
            fish_kind = fish_kinds[1];
            for (int i = 0; i < fish_num; i++)
            {
                int radians_rank = MathFix.RadiansToFix(i * radians);
                BezierPointData[] bcds = new BezierPointData[bcd_s.Length];
                for (int l = 0; l < bcds.Length; l++)
                {
                    Vector2 start_pos = GetVector2(bcd_s[l].start, radius, radians_rank);
                    Vector2 lerp1_pos = GetVector2(bcd_s[l].lerp1, radius, radians_rank);
                    Vector2 lerp2_pos = GetVector2(bcd_s[l].lerp2, radius, radians_rank);
                    Vector2 end_pos = GetVector2(bcd_s[l].end, radius, radians_rank);
                    if (bcd_s[l].count == 2)
                    {
                        bcds[l] = new BezierPointData(0, 0, bcd_s[l].fish_speed, start_pos, end_pos);
                    }
                    else if (bcd_s[l].count == 3)
                    {
                        bcds[l] = new BezierPointData(0, 0, bcd_s[l].fish_speed, start_pos, lerp1_pos, end_pos);
                    }
                    else if (bcd_s[l].count == 4)
                    {
                        bcds[l] = new BezierPointData(0, 0, bcd_s[l].fish_speed, start_pos, lerp1_pos, lerp2_pos, end_pos);
                    }
                }
                ActionFishMove action = new ActionScene8FishMove(fish_kind == FishKind.FISH_32 ? false : true, bcds);
                FishConfig config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
                Fish fish = FishManager.Instance.ActiveFish(fish_kind, "scene_fish_" + export, 0, config, action, String.Empty, false);
                ++export;
            }
        }

        /// <summary>
        /// Offsets center by radius along the angle an, using MathFix's cosine for x and sine for y
        /// on its integer angle.
        /// </summary>
        private Vector2 GetVector2(Vector2 center, float radius, int an)
        {
            Vector2 result = Vector2.zero;
            result.x = center.x + (radius * MathFix.Cos(an));
            result.y = center.y + (radius * MathFix.Sin(an));
            return result;
        }

        /// <summary>
        /// Packs a batch as "ids|kind|path" for DistributeYuqunFish: num 3, kind 5 and path 12 give
        /// "yq_0,yq_1,yq_2|5|12".
        /// </summary>
        private void TestDistributeYuqunFish(MoreFishData data)
        {
            string yufunshow = string.Empty;
            string fish_ids = string.Empty;
            string fish_id = "yq_";
            FishExConfig config = GameConfig.GetFishExfig;
            for (int i = 0; i < data.num; i++)
            {
                if (i == data.num - 1)
                    fish_ids += fish_id + i;
                else
                    fish_ids += fish_id + i + ",";
            }
            yufunshow = fish_ids + "|" + ((int)data.fish_kind).ToString() + "|" + data.path;
            this.DistributeYuqunFish(yufunshow, data.speed);
        }

        /// <summary>
        /// 分配鱼群.
        /// </summary>
        /// <param name="yuqun_fish"></param>
        public void DistributeYuqunFish(string yuqun_fish, float speed)
        {
            // Public entry taking the same "ids|kind|path" string; it returns at once, and the
            // fish appear over later frames.
            StartCoroutine(YuqunFish(yuqun_fish, speed));
        }

        private IEnumerator YuqunFish(string yuqun_fish, float speed)
        {
            string[] yf_s = yuqun_fish.Split('|');   //鱼群数据
            if (yf_s.Length < 3)
            {
                yield return new WaitForSeconds(0);
            }
            string[] yf_ss = yf_s[0].Split(',');     //鱼群鱼的ID
            FishKind fish_kind = (FishKind)int.Parse(yf_s[1]);      //鱼种类
            FishConfig fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            int path_id = int.Parse(yf_s[2]);                       //鱼群路径
            // All fish of the batch share this path from path_treasure.xml, converted the same way
            // as in OneFishUpdate.
            BuildPathPoint.BezierPath path = BuildPathPoint.PathConfig.GetFishPath("path_treasure.xml", path_id);
            List<BezierPointData> point_datas = new List<BezierPointData>();
            for (int i = 0; i < path.data.Count; i++)
            {
                BuildPathPoint.BezierPathData temp = path.data[i];
                BezierPointData point_data = null;
                if (temp.points_count == 2)
                {
                    point_data = new BezierPointData(0, 0, temp.speed, temp.points[0], temp.points[1]);
                }
                else if (temp.points_count == 3)
                {
                    point_data = new BezierPointData(0, 0, temp.speed, temp.points[0], temp.points[1], temp.points[2]);
                }
                else if (temp.points_count == 4)
                {
                    point_data = new BezierPointData(0, 0, temp.speed, temp.points[0], temp.points[1], temp.points[2], temp.points[3]);
                }
                if (point_data != null)
                {
                    // Same percent rule as the single fish: 0 keeps the path speed.
                    point_data.fish_speed *= speed == 0 ? 1 : speed / 100;
                    point_datas.Add(point_data);
                }
            }
            foreach (string fish_id in yf_ss)
            {
                // The gap between fish is bounding_radius × bounding_count × 2 divided by the
                // first segment's speed: radius 20, count 3 and speed 60 give 2 seconds. It needs
                // at least one segment, or the index throws.
                float delay = fish_config.bounding_radius * fish_config.bounding_count * 2 / point_datas[0].fish_speed;
                ActionFishMove action = new ActionScene8FishMove(fish_kind == FishKind.FISH_32 ? false : true, point_datas.ToArray());
                FishManager.Instance.ActiveFish(fish_kind, fish_id, 0, fish_config, action, String.Empty, false);
                // Waits after every fish, the last one too, so the coroutine ends one gap after
                // the final spawn.
                yield return new WaitForSeconds(delay);
            }
        }

        /// <summary>
        /// Test-only debug panel, drawn when FishManager's test type is Treasure. In None it shows
        /// start and level buttons; it always shows exit, turret skin buttons, and shell_time
        /// controls.
        /// </summary>
        void OnGUI()
        {
            if (!GlobalObject.isTest)
                return;
            if (FishManager.Instance.GetTestType == FishManager.TestFishType.Treasure)
            {
                if (this.curr_state == GameState.None)
                {
                    if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.4f, Screen.width * 0.3f, Screen.height * 0.2f), "start"))
                    {
                        this.StartGame();
                    }
                }
                if (this.curr_state == GameState.None)
                {
                    int num = test_data.data.Count;
                    for (int i = 0; i < num; i++)
                    {
                        if (GUI.Button(new Rect(0, Screen.height * 0.1f + i * (Screen.height * 0.08f + Screen.height * 0.01f), Screen.width * 0.07f, Screen.height * 0.08f), "level_" + i))
                        {
                            this.test_data.test_level = i;
                        }
                    }
                }
                Rect rect = new Rect(Screen.width - Screen.width * 0.05f, 0, Screen.width * 0.05f, Screen.height * 0.05f);
                if (GUI.Button(rect, "Exit"))
                {
                    Application.Quit();
                }
                string turret = "p0";
                // Eight buttons labelled with TurretType names 0 to 7, each sending the skin
                // string "p0" to "p7" to OnSyncTurret.
                for (int i = 0; i < 8; i++)
                {
                    rect.width = Screen.width * 0.08f;
                    rect.x = 0 + (rect.width + Screen.width * 0.01f) * i;
                    TurretSkin.TurretType type = (TurretSkin.TurretType)i;
                    if (i == 0)
                        turret = "p0";
                    else if (i == 1)
                        turret = "p1";
                    else if (i == 2)
                        turret = "p2";
                    else if (i == 3)
                        turret = "p3";
                    else if (i == 4)
                        turret = "p4";
                    else if (i == 5)
                        turret = "p5";
                    else if (i == 6)
                        turret = "p6";
                    else if (i == 7)
                        turret = "p7";
                    if (GUI.Button(rect, type.ToString()))
                    {
                        this.OnSyncTurret(turret);
                    }
                }
                rect.x += rect.width + Screen.width * 0.01f;
                rect.width = Screen.width * 0.07f;
                // shell_time goes down by one but never below 5.
                if (GUI.Button(rect, "-"))
                {
                    shell_time -= 1;
                    if (shell_time <= 5)
                    {
                        shell_time = 5;
                    }
                }
                rect.x += rect.width;
                rect.width = Screen.width * 0.06f;
                GUI.Label(rect, "ShellTime:");
                rect.x += rect.width;
                rect.width = Screen.width * 0.015f;
                GUI.Label(rect, shell_time.ToString());
                rect.x += rect.width;
                rect.width = Screen.width * 0.07f;
                if (GUI.Button(rect, "+"))
                {
                    shell_time += 1;
                    if (shell_time >= int.MaxValue)
                    {
                        shell_time = int.MaxValue;
                    }
                }
            }
        }

        public void OnSyncTurret(string turret)
        {
            // Maps the local player's seat id through SwitchView to the index into players whose
            // turret skin changes.
            int index = PlayerManager.SwitchView(PlayerManager.instance.MECHAIRID);
            PlayerManager.instance.players[index].ChangeTurretSkin(turret);
        }

        /// <summary>
        /// Writes the test levels back to treasure_data.xml through TreasureConfig, copying path
        /// data only on the first call. It then rereads the config and calls InitData, which
        /// reloads test_data and also empties game_data.
        /// </summary>
        private void Save()
        {
            this.save_state = true;
            XmlDocument xml_doc = TreasureConfig.ResetXml("treasure_data.xml");
            if (!path_enabled_copy)
            {
                path_enabled_copy = true;
                BuildPathPoint.PathConfig.SavaPathCopy(xml_doc, "copy/treasure_data_enabled_copy.xml");
            }
            TreasureConfig.UpdateNode(xml_doc, test_data.data, "copy/treasure_data_copy.xml", "Level");
            TreasureConfig.SaveXml(xml_doc, "treasure_data.xml");
            TreasureConfig.ReadText();
            this.InitData();
            this.save_state = false;
        }
    }
}
