/*
 * Keeps the list of live fish in a fishing-game scene and runs each fish's whole life: spawning,
 * per-frame movement and drawing, hit tests against bullets and power shots, catch rewards and
 * effects, and finally return to a pool or destruction. BuildOneFish, the shoal coroutine and the
 * test builders all end in ActiveFish. ActiveFish takes a fish from the small-fish pool, the
 * pirate object or a special prefab, gives it a movement action and adds it to fishes_vector_.
 * Update advances every fish each frame, collects fish marked DESTROY, clears any lock aimed at
 * them and recycles them only after the loop. Hits are reported through GameScene.SendData, and
 * catch results come back through CatchFish and CatchPriateFish. Lock targets live in four
 * per-seat slots plus three last-lock records, and Update resets them whenever their fish leaves
 * the screen or stops being active.
 */
using com.brabenor.cmd_fish;
using com.brabenor.commonality.inter;
using com.brabenor.config;
using com.brabenor.effect;
using com.brabenor.game.treasure;
using com.brabenor.protocol.fish;
using com.brabenor.tool;
using com.brabenor.ui;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;

namespace com.brabenor.game.fish
{
    public class FishManager : MonoBehaviour
    {
        /// <summary>
        /// Used as the log tag for every TestTool message this class writes.
        /// </summary>
        public const string tag_fishManager = "tag_fishManager";
        /// <summary>
        /// Distance limit, in the same units as fish positions, for collecting fish ids in
        /// BombEvent.
        /// </summary>
        private const float kBombRadius = 300f;
        private const float bullet_hit_radius = 100f;
        [SerializeField]
        private GameUIManager game_ui;
        [SerializeField]
        private GameScene game_scene_;
        [SerializeField]
        private ScoreManager score_manager_;
        [SerializeField]
        private UISpriteAnimationExtend fishswim_animation;
        [SerializeField]
        private FishPirate fish_priate;
        [SerializeField]
        private FishManager.FishTypePrefab fish_pre;
        /// <summary>
        /// Every fish currently managed, in spawn order; lookups, hit tests and lock scans all walk
        /// this list linearly, and Update is the only place that removes DESTROY fish from it.
        /// </summary>
        private List<Fish> fishes_vector_;
        /// <summary>
        /// One lock slot per view seat (0 to 3), indexed through PlayerManager.SwitchView; a slot
        /// whose fish_id_hash equals LockFishInfo.FISH_NULL_HASH means that seat has no lock.
        /// </summary>
        private LockFishInfo[] user_lock_fish_info_;
        /// <summary>
        /// Most recent lock set by any seat through SetLockInfo; Update resets it once its fish is
        /// destroyed, leaves the screen or stops being ACTIVE.
        /// </summary>
        private LockFishInfo last_lock_fish_info_;
        /// <summary>
        /// Last fish chosen by LockBigFish; its kind is compared so the next call can move to a
        /// different kind.
        /// </summary>
        private LockFishInfo last_lock_bigfish_info_;
        /// <summary>
        /// Last fish chosen by LockRedFish, kept and reset under the same rules as the big-fish
        /// record.
        /// </summary>
        private LockFishInfo last_lock_redfish_info_;
        private GameObject spr_lock_chairid_flag_;
        private GameObject apr_lock_fish_flag_;
        private UISprite spr_lock_line_;
        [SerializeField]
        private int pool_init_num = 30;
        [SerializeField]
        private int pool_max_num = 60;
        /// <summary>
        /// Counter used only by TestBuildOneFish to make unique ids of the form fish_N.
        /// </summary>
        private ulong test_ative_fish_num = 0;
        /// <summary>
        /// Swim animation frame names cached per fish kind, filled once in InitFishSwimSpriteNames;
        /// FISH_24 is never stored here.
        /// </summary>
        private Dictionary<FishKind, List<string>> fish_swimming_spritenames;
        /// <summary>
        /// Swim frame names for FISH_24 only, keyed by FishConfig.mode, because that kind has a
        /// different look per room type.
        /// </summary>
        private Dictionary<int, List<string>> bossfish_spritenames;
        private FishManager.FishPool fish_small_pool;
        [SerializeField]
        private FishManager.FishGameTestData test_data;
        /// <summary>
        /// Set in Awake, so the most recently awakened FishManager is the one other code reaches.
        /// </summary>
        public static FishManager Instance = null;

        /// <summary>
        /// Allocates all state before any other component's Start can call in: the fish list, the
        /// three last-lock records, four seat lock slots, the small-fish pool and the sprite-name
        /// cache. The pirate is hidden first so it only appears when ActiveFish asks for FISH_30.
        /// In test mode the config files are read here first, because the sprite cache below looks
        /// up GameConfig.
        /// </summary>
        private void Awake()
        {
            FishManager.Instance = this;
            if (GlobalObject.isTest)
            {
                TestTool.SetTag("treasure_config", true);
                GameConfig.ReadText();
                TreasureConfig.ReadText();
                BuildPathPoint.PathConfig.ReadText("path_treasure.xml");
            }
            this.fishes_vector_ = new List<Fish>();
            this.last_lock_fish_info_ = new LockFishInfo();
            this.last_lock_bigfish_info_ = new LockFishInfo();
            this.last_lock_redfish_info_ = new LockFishInfo();
            this.user_lock_fish_info_ = new LockFishInfo[4];
            for (int i = 0; i < 4; i++)
            {
                this.user_lock_fish_info_[i] = new LockFishInfo();
            }
            this.PriateFishActive(false, FishPirate.EventState.Hide);
            // The pool parents new fish under this object and clones fish_pre.fish_small, so that
            // prefab must be assigned before Awake runs.
            this.fish_small_pool = new FishManager.FishPool(this.pool_init_num, this.pool_max_num, base.transform, this.fish_pre.fish_small);
            this.InitFishSwimSpriteNames();
        }

        /// <summary>
        /// In test mode only, takes the room type from the inspector test data and starts a
        /// repeating spawner. InvokeRepeating finds the method by its string name, so renaming
        /// TestBuildOneFish or TestBuildSceneFish stops the test spawns without any compile error.
        /// </summary>
        private void Start()
        {
            if (GlobalObject.isTest)
            {
                GameScene.game_mode_ = this.test_data.test_room_type;
                GameMap.Instance.Init(GameScene.game_mode_);
                if (this.test_data.test_tyep_fish == FishManager.TestFishType.One_Fish || this.test_data.test_tyep_fish == FishManager.TestFishType.Random_One_Fish)
                {
                    base.InvokeRepeating("TestBuildOneFish", 0f, this.test_data.test_build_fish_time);
                }
                else if (this.test_data.test_tyep_fish == FishManager.TestFishType.SceneFish)
                {
                    base.InvokeRepeating("TestBuildSceneFish", 0f, 30f);
                }
            }
        }

        /// <summary>
        /// Fills both sprite-name dictionaries by borrowing fishswim_animation as a lookup tool,
        /// then hides it. If that component is not assigned, the dictionaries stay empty and
        /// GetSwimSpriteName returns null for every kind.
        /// </summary>
        private void InitFishSwimSpriteNames()
        {
            this.fish_swimming_spritenames = new Dictionary<FishKind, List<string>>();
            this.bossfish_spritenames = new Dictionary<int, List<string>>();
            if (this.fishswim_animation)
            {
                // Walks kind values 0 to 34 and stops early at FISH_KIND_COUNT, so kinds past the
                // count are never cached.
                for (int i = 0; i < 35; i++)
                {
                    FishKind fishKind = (FishKind)i;
                    if (fishKind == FishKind.FISH_KIND_COUNT)
                    {
                        break;
                    }
                    // FISH_24 gets one entry per room mode (practise, normal, thousand, 10000);
                    // every other kind uses only its practise-room config.
                    if (fishKind == FishKind.FISH_24)
                    {
                        this.AddSwimSpriteName(fishKind, GameConfig.GetFishfig(fishKind, GameInfo.Mode.ROOM_TYPE_PRACTISE));
                        this.AddSwimSpriteName(fishKind, GameConfig.GetFishfig(fishKind, GameInfo.Mode.ROOM_TYPE_NORMAL));
                        this.AddSwimSpriteName(fishKind, GameConfig.GetFishfig(fishKind, GameInfo.Mode.ROOM_TYPE_THOUSAND));
                        this.AddSwimSpriteName(fishKind, GameConfig.GetFishfig(fishKind, GameInfo.Mode.ROOM_TYPE_10000));
                    }
                    else
                    {
                        this.AddSwimSpriteName(fishKind, GameConfig.GetFishfig(fishKind, GameInfo.Mode.ROOM_TYPE_PRACTISE));
                    }
                }
                this.fishswim_animation.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Skips configs whose fps is not positive. It reads mSpriteNames right after assigning
        /// namePrefix, so it depends on that setter rebuilding the frame list for the new prefix.
        /// Only the first config stored under a key is kept; later ones with the same kind or mode
        /// are ignored.
        /// </summary>
        private void AddSwimSpriteName(FishKind kind, FishConfig config)
        {
            if (config.fps > 0)
            {
                this.fishswim_animation.namePrefix = config.file_name;
                if (kind == FishKind.FISH_24)
                {
                    if (!this.bossfish_spritenames.ContainsKey(config.mode))
                    {
                        this.bossfish_spritenames.Add(config.mode, ToolList<string>.ResetList(this.fishswim_animation.mSpriteNames));
                    }
                }
                else if (!this.fish_swimming_spritenames.ContainsKey(kind))
                {
                    this.fish_swimming_spritenames.Add(kind, ToolList<string>.ResetList(this.fishswim_animation.mSpriteNames));
                }
            }
        }

        /// <summary>
        /// Returns a list built by ToolList.ResetList from the cached names. FISH_24 is looked up
        /// by its config mode. Any kind or mode with no cached entry, including a FISH_24 mode that
        /// was never cached, falls through and returns null.
        /// </summary>
        public List<string> GetSwimSpriteName(FishKind kind, FishConfig fish_config)
        {
            List<string> result = new List<string>();
            if (kind == FishKind.FISH_24 && this.bossfish_spritenames.ContainsKey(fish_config.mode))
            {
                result = ToolList<string>.ResetList(this.bossfish_spritenames[fish_config.mode]);
            }
            else if (this.fish_swimming_spritenames.ContainsKey(kind))
            {
                result = ToolList<string>.ResetList(this.fish_swimming_spritenames[kind]);
            }
            else
            {
                result = null;
            }
            return result;
        }

        public int GetFishNum()
        {
            return this.fishes_vector_.Count;
        }

        /// <summary>
        /// Returns the first fish in spawn order that is both on screen (zero margin) and ACTIVE,
        /// or null when none is.
        /// </summary>
        public Fish GetFish()
        {
            foreach (Fish current in this.fishes_vector_)
            {
                if (MyMath.InsideScreen(current.position, 0f) && current.status == Fish.Status.ACTIVE)
                {
                    return current;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs once per frame. The three last-lock hashes are copied into locals; after a reset,
        /// each local takes the reset record's hash so later fish in the same pass no longer match.
        /// Fish marked DESTROY are gathered into a side list and removed after the loop, since
        /// removing from a List during its enumeration throws.
        /// </summary>
        private void Update()
        {
            List<Fish>.Enumerator enumerator = this.fishes_vector_.GetEnumerator();
            List<Fish> list = new List<Fish>();
            int num = this.last_lock_fish_info_.fish_id_hash;
            int num2 = this.last_lock_bigfish_info_.fish_id_hash;
            int num3 = this.last_lock_redfish_info_.fish_id_hash;
            while (enumerator.MoveNext())
            {
                Fish current = enumerator.Current;
                int fish_id_hash = current.fish_id_hash;
                Fish.Status status = current.status;
                if (status == Fish.Status.DESTROY)
                {
                    list.Add(enumerator.Current);
                    if (num == fish_id_hash)
                    {
                        this.last_lock_fish_info_.Reset();
                        num = this.last_lock_fish_info_.fish_id_hash;
                    }
                    if (num2 == fish_id_hash)
                    {
                        this.last_lock_bigfish_info_.Reset();
                        num2 = this.last_lock_bigfish_info_.fish_id_hash;
                    }
                    if (num3 == fish_id_hash)
                    {
                        this.last_lock_redfish_info_.Reset();
                        num3 = this.last_lock_redfish_info_.fish_id_hash;
                    }
                    // A dying fish cancels every seat lock aimed at it. CancelLock takes a chair
                    // id, so each slot index is turned back into that player's chair id.
                    for (int i = 0; i < 4; i++)
                    {
                        if (this.user_lock_fish_info_[i].fish_id_hash == current.fish_id_hash)
                        {
                            this.CancelLock(PlayerManager.instance.players[i].PlayerChairID);
                        }
                    }
                }
                else
                {
                    // Inside the treasure scene fish advance by Time.deltaTime, which follows
                    // Time.timeScale; in every other scene they advance by RealTime.deltaTime.
                    if (GameScene.Instance.gamescene_type != GameSceneType.Treasure)
                    {
                        current.OnUpdate(RealTime.deltaTime);
                    }
                    else
                    {
                        current.OnUpdate(Time.deltaTime);
                    }
                    if (num == fish_id_hash)
                    {
                        if (!MyMath.InsideScreen(current.position, 0f) || current.status != Fish.Status.ACTIVE)
                        {
                            this.last_lock_fish_info_.Reset();
                            num = this.last_lock_fish_info_.fish_id_hash;
                        }
                    }
                    if (num2 == fish_id_hash)
                    {
                        if (!MyMath.InsideScreen(current.position, 0f) || current.status != Fish.Status.ACTIVE)
                        {
                            this.last_lock_bigfish_info_.Reset();
                            num2 = this.last_lock_bigfish_info_.fish_id_hash;
                        }
                    }
                    if (num3 == fish_id_hash)
                    {
                        if (!MyMath.InsideScreen(current.position, 0f) || current.status != Fish.Status.ACTIVE)
                        {
                            this.last_lock_redfish_info_.Reset();
                            num3 = this.last_lock_redfish_info_.fish_id_hash;
                        }
                    }
                    for (int j = 0; j < 4; j++)
                    {
                        if (this.user_lock_fish_info_[j].fish_id_hash == fish_id_hash)
                        {
                            // A seat lock is dropped when its fish is no longer ACTIVE, or when it
                            // is a guide fish that has moved off screen; ordinary fish keep their
                            // lock while off screen.
                            if ((current.guide_fish != 0 && !MyMath.InsideScreen(current.position, 0f)) || current.status != Fish.Status.ACTIVE)
                            {
                                this.CancelLock(PlayerManager.instance.players[j].PlayerChairID);
                            }
                        }
                    }
                    if (current.guide_fish != 0 && MyMath.InsideScreen(current.position, 0f) && GameGuideManager.Instance)
                    {
                        GameGuideManager.Instance.ShowLockOrRageGuide();
                    }
                }
                // Every fish is drawn this frame, including ones just collected for removal.
                current.Render();
            }
            // Deferred removal: each collected fish leaves the list and then goes back to its pool
            // or is hidden or destroyed by RceyclePoolFish.
            foreach (Fish current2 in list)
            {
                this.fishes_vector_.Remove(current2);
                this.RceyclePoolFish(current2);
            }
            // Lock lines are drawn after removals, so a seat still pointing at a freed fish is
            // reset and its line hidden this same frame.
            this.RenderLockInfo();
        }

        public void Recycle(Fish fish, FishKind fish_kind)
        {
        }

        /// <summary>
        /// Disposes of a fish that is already off the list. If it was the local player's lock
        /// target, auto-fire on that lock is switched off first. FISH_24 and kinds 0 to 25 go back
        /// to the small pool. FISH_30 is the single scene pirate and is only hidden. Any other kind
        /// came from CreateSpecialFish and its GameObject is destroyed.
        /// </summary>
        private void RceyclePoolFish(Fish fish)
        {
            if (fish)
            {
                if (fish.fish_id == FishManager.Instance.GetLockFishid(PlayerManager.instance.MECHAIRID))
                {
                    PlayerManager.instance.CurrPlayer().SetLockAutoFireState(false);
                }
                if (fish.fish_kind == FishKind.FISH_24 || ((int)fish.fish_kind >= 0 && (int)fish.fish_kind < 26))
                {
                    this.fish_small_pool.Recycle(fish);
                }
                else if (fish.fish_kind == FishKind.FISH_30)
                {
                    this.PriateFishActive(false, FishPirate.EventState.Hide);
                }
                else
                {
                    UnityEngine.Object.Destroy(fish.gameObject);
                }
            }
        }

        private void Render()
        {
            Fish fish = null;
            List<Fish>.Enumerator enumerator = this.fishes_vector_.GetEnumerator();
            while (enumerator.MoveNext())
            {
                fish = enumerator.Current;
                fish.Render();
            }
        }

        /// <summary>
        /// Draws or hides the lock line for each of the four view seats. A slot whose fish can no
        /// longer be found is reset here, and a target that is off screen keeps its lock but has
        /// its line hidden.
        /// </summary>
        private void RenderLockInfo()
        {
            for (int i = 0; i < 4; i++)
            {
                if (this.user_lock_fish_info_[i].fish_id_hash == LockFishInfo.FISH_NULL_HASH)
                {
                    PlayerManager.instance.players[i].LockLineHide();
                }
                else
                {
                    Fish fish = this.GetFish(this.user_lock_fish_info_[i].fish_id_hash);
                    if (fish == null)
                    {
                        this.user_lock_fish_info_[i].Reset();
                        PlayerManager.instance.players[i].LockLineHide();
                    }
                    else
                    {
                        Vector2 position = fish.position;
                        if (!MyMath.InsideScreen(position, 0f))
                        {
                            PlayerManager.instance.players[i].LockLineHide();
                        }
                        else
                        {
                            PlayerManager.instance.players[i].LockLineShow(position);
                        }
                    }
                }
            }
        }

        private int LockedFishFrame(Fish fish)
        {
            FishKind fish_kind = fish.fish_kind;
            if (fish_kind == FishKind.FISH_25)
            {
                return 24 + fish.tag();
            }
            if (fish_kind == FishKind.FISH_26)
            {
                return 27 + fish.tag();
            }
            if (fish_kind != FishKind.FISH_27)
            {
                return (int)fish_kind;
            }
            return 30 + fish.tag();
        }

        /// <summary>
        /// Creates and registers one fish and returns it. FISH_30 reuses the pirate object, kinds
        /// 27, 28, 29 and 33 are cloned from their prefabs, and every other kind is spawned from
        /// the small pool. Only pooled fish get a stepped depth; special kinds keep depth_min. Init
        /// receives the kind, id, movement action, item type, config, depth and swim frames, and
        /// the fish is appended to fishes_vector_ before the shell and guide setup that follow.
        /// </summary>
        public Fish ActiveFish(FishKind fish_kind, string fish_id, int tag, FishConfig fish_config, MyActionInterval action, string item_type = "", bool SetTopDepth = false)
        {
            Fish fish = null;
            int num = fish_config.depth_min;
            if (fish_kind == FishKind.FISH_30)
            {
                this.PriateFishActive(true, FishPirate.EventState.Appear);
                fish = this.fish_priate.GetComponent<Fish>();
            }
            else if (fish_kind == FishKind.FISH_27)
            {
                fish = this.CreateSpecialFish(this.fish_pre.fish_dasanyuan.gameObject);
            }
            else if (fish_kind == FishKind.FISH_28)
            {
                fish = this.CreateSpecialFish(this.fish_pre.fish_dasixi.gameObject);
            }
            else if (fish_kind == FishKind.FISH_29)
            {
                fish = this.CreateSpecialFish(this.fish_pre.fish_wulianhuan.gameObject);
            }
            else if (fish_kind == FishKind.FISH_33)
            {
                fish = this.CreateSpecialFish(this.fish_pre.fish_shell.gameObject);
            }
            else
            {
                fish = this.fish_small_pool.Spawn();
                // Item-carrying fish advance the pool depth by 3 instead of 1; GetNextDepth turns
                // that into a jump of two steps, for example from depth 10 to 12 instead of 11.
                if (G1Consts.ItemTypeNull(item_type))
                {
                    num = this.fish_small_pool.GetNextDepth(fish_config.depth_min, fish_config.depth_max, 1);
                }
                else
                {
                    num = this.fish_small_pool.GetNextDepth(fish_config.depth_min, fish_config.depth_max, 3);
                }
            }
            List<string> swimSpriteName = this.GetSwimSpriteName(fish_kind, fish_config);
            // SetTopDepth replaces any computed depth with a random value from 0 to 49.
            if (SetTopDepth)
            {
                num = UnityEngine.Random.Range(0, 50);
            }
            fish.Init(fish_kind, fish_id, tag, action, item_type, fish_config, num, swimSpriteName);
            // An item fish also shows the fish kind it carries, drawn with that kind's
            // practise-room config and cached frames.
            if (fish.Itemfish_data.is_item)
            {
                FishConfig fishfig = GameConfig.GetFishfig(fish.Itemfish_data.kind, GameInfo.Mode.ROOM_TYPE_PRACTISE);
                fish.Itemfish_data.SetSprite(fishfig, this.GetSwimSpriteName(fish.Itemfish_data.kind, fishfig));
            }
            this.fishes_vector_.Add(fish);
            // A shell starts with its frame animation paused, is sized from the config width and
            // height, and then starts moving.
            if (fish_kind == FishKind.FISH_33)
            {
                FishShell component = fish.GetComponent<FishShell>();
                if (component)
                {
                    component.PausepSpriteAnimation();
                    component.SetSpriteSize(fish_config.width, fish_config.height);
                    component.Move();
                }
            }
            // The guide callback runs only in normal and thousand rooms.
            if (GlobalObject.instance && (GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_NORMAL || GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_THOUSAND))
            {
                fish.GuideCallBack();
            }
            return fish;
        }

        /// <summary>
        /// Clones a special-fish prefab under this object at local (1280, 720) and unit scale, the
        /// same placement the pool uses, and returns its Fish component; the caller's Init then
        /// sets the real position.
        /// </summary>
        private Fish CreateSpecialFish(GameObject pre)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(pre.gameObject);
            gameObject.transform.parent = base.transform;
            gameObject.transform.localPosition = new Vector3(1280f, 720f, 0f);
            gameObject.transform.localScale = Vector3.one;
            Fish component = gameObject.GetComponent<Fish>();
            return component;
        }

        /// <summary>
        /// Builds one fish from a kind, id and path index and returns it, or null if anything
        /// throws, in which case the exception is only logged. boss_appear is shared by reference
        /// across one batch, so the boss banner for FISH_24 or FISH_30 plays at most once per batch
        /// however many bosses it holds.
        /// </summary>
        public Fish BuildOneFish(FishKind fish_kind, string fish_id, int path_id, string item_type, ref bool boss_appear)
        {
            try
            {
                ActionFishMove actionFishMove = null;
                int num = 0;
                if (fish_kind == FishKind.FISH_24 || fish_kind == FishKind.FISH_30)
                {
                    if (!boss_appear)
                    {
                        boss_appear = true;
                        this.game_ui.PlayEffectBoss(fish_kind);
                    }
                }
                FishConfig fishFig = this.GetFishConfig(fish_kind);
                int path_type = fishFig.path_type;
                TestTool.Log("tag_fishManager", string.Concat(new object[]
                {
                    "-----BuildOneFish----------fish_kind = ",
                    fish_kind,
                    "-------------path_id = ",
                    path_id,
                    "---fish_config.path =",
                    fishFig.pathes
                }));
                int count = fishFig.pathes.Count;
                // An in-range path_id selects that path; an id at or past the path count picks a
                // random path. For example, with 5 paths, id 7 gives a random index from 0 to 4.
                com.brabenor.config.Path path = (count <= path_id) ? fishFig.pathes[UnityEngine.Random.Range(0, count)] : fishFig.pathes[path_id];
                // Bosses move with the two-point Foshou action; other fish use a Bezier curve for
                // 3 or 4 points and a straight line otherwise. Every point is mirrored first for
                // seats 2 and 3.
                if (fish_kind == FishKind.FISH_24 || fish_kind == FishKind.FISH_30)
                {
                    actionFishMove = new ActionFishMoveFoshou(fishFig.speed, this.SwitchViewPosition(path.points[0]), this.SwitchViewPosition(path.points[1]), false);
                }
                else if (path.points_count == 3)
                {
                    actionFishMove = new ActionFishMoveBezier(path_id, path_type, fishFig.speed, this.SwitchViewPosition(path.points[0]), this.SwitchViewPosition(path.points[1]), this.SwitchViewPosition(path.points[2]));
                }
                else if (path.points_count == 4)
                {
                    actionFishMove = new ActionFishMoveBezier(path_id, path_type, fishFig.speed, this.SwitchViewPosition(path.points[0]), this.SwitchViewPosition(path.points[1]), this.SwitchViewPosition(path.points[2]), this.SwitchViewPosition(path.points[3]));
                }
                else
                {
                    actionFishMove = new ActionFishMoveLinear(fishFig.speed, this.SwitchViewPosition(path.points[0]), this.SwitchViewPosition(path.points[1]));
                }
                // The delay tick derived from the server tick is treated as milliseconds: 250
                // becomes 0.25 s, and stepping the action by that amount places a late-built fish
                // where it would already be on its path.
                num = TimerManager.Instance.GetDelayTick(TimerManager.Instance.GetServerTick());
                float dt = (float)num / 1000f;
                actionFishMove.Step(dt);
                return this.ActiveFish(fish_kind, fish_id, 0, fishFig, actionFishMove, item_type, false);
            }
            catch (Exception ex)
            {
                TestTool.Log("tag_fishManager", ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Builds one shoal member. Paths come from the shared extra-path config
        /// (GameConfig.GetFishExfig), not from the kind's own config, while speed still comes from
        /// the kind's config for the current room mode. Path choice, movement type and delay step
        /// follow the same rules as BuildOneFish, but there is no try/catch or boss handling here.
        /// </summary>
        private void BuildYuqunFish(FishKind fish_kind, string fish_id, int path_id)
        {
            ActionFishMove actionFishMove = null;
            FishConfig fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            FishExConfig getFishExfig = GameConfig.GetFishExfig;
            int path_type = getFishExfig.path_type;
            int count = getFishExfig.pathes.Count;
            com.brabenor.config.Path path = (count <= path_id) ? getFishExfig.pathes[UnityEngine.Random.Range(0, count)] : getFishExfig.pathes[path_id];
            if (path.points_count == 3)
            {
                actionFishMove = new ActionFishMoveBezier(path_id, path_type, fish_config.speed, this.SwitchViewPosition(path.points[0]), this.SwitchViewPosition(path.points[1]), this.SwitchViewPosition(path.points[2]));
            }
            else if (path.points_count == 4)
            {
                actionFishMove = new ActionFishMoveBezier(path_id, path_type, fish_config.speed, this.SwitchViewPosition(path.points[0]), this.SwitchViewPosition(path.points[1]), this.SwitchViewPosition(path.points[2]), this.SwitchViewPosition(path.points[3]));
            }
            else
            {
                actionFishMove = new ActionFishMoveLinear(fish_config.speed, this.SwitchViewPosition(path.points[0]), this.SwitchViewPosition(path.points[1]));
            }
            int num = TimerManager.Instance.GetDelayTick(TimerManager.Instance.GetServerTick());
            float dt = (float)num / 1000f;
            actionFishMove.Step(dt);
            this.ActiveFish(fish_kind, fish_id, 0, fish_config, actionFishMove, string.Empty, false);
        }

        /// <summary>
        /// Maps a point into the local player's view. Seats 0 and 1 see it unchanged; seats 2 and 3
        /// see it rotated 180 degrees on the 1280 by 720 screen, so (100, 200) becomes (1180, 520).
        /// Applying it twice returns the original point, which is how outgoing hit positions are
        /// mapped back.
        /// </summary>
        public Vector2 SwitchViewPosition(Vector2 point)
        {
            Vector2 result = point;
            if (PlayerManager.instance.MECHAIRID < 2)
            {
                return result;
            }
            result.x = 1280f - result.x;
            result.y = 720f - result.y;
            return result;
        }

        /// <summary>
        /// Spawns a shoal over several frames by starting the YuqunFish coroutine on this
        /// component; the coroutine stops if this object is disabled or destroyed.
        /// </summary>
        public void DistributeYuqunFish(string yuqun_fish)
        {
            base.StartCoroutine(this.YuqunFish(yuqun_fish));
        }

        /// <summary>
        /// Expects "id,id,...|kind|path", for example "yq_0,yq_1,yq_2|5|2". Input with fewer than
        /// three parts is ignored. A non-numeric kind or path makes int.Parse throw, which ends the
        /// coroutine.
        /// </summary>
        private IEnumerator YuqunFish(string yuqun_fish)
        {
            string[] yf_s = yuqun_fish.Split(new char[]
            {
                '|'
            });
            if (yf_s.Length < 3)
            {
                yield break;
            }
            string[] yf_ss = yf_s[0].Split(new char[]
            {
                ','
            });
            FishKind fish_kind = (FishKind)int.Parse(yf_s[1]);
            FishConfig fish_config = GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            int path_id = int.Parse(yf_s[2]);
            for (int i = 0; i < yf_ss.Length; i++)
            {
                string fish_id = yf_ss[i];
                // Spacing between members is the time to swim the length of the fish's bounding
                // circles: radius 40, count 3 and speed 120 give 40 * 3 * 2 / 120 = 2 s.
                float delay = fish_config.bounding_radius * fish_config.bounding_count * 2f / fish_config.speed;
                this.BuildYuqunFish(fish_kind, fish_id, path_id);
                yield return new WaitForSeconds(delay);
            }
            yield break;
        }

        /// <summary>
        /// Removes a tracked fish and recycles it at once without waiting for Update. It returns
        /// false and does nothing for a fish not in the list, so a second call for the same fish is
        /// harmless.
        /// </summary>
        public bool FreeFish(Fish fish)
        {
            if (this.fishes_vector_.Contains(fish))
            {
                this.fishes_vector_.Remove(fish);
                this.RceyclePoolFish(fish);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Frees every non-null fish except guide fish. The fish are collected first because
        /// FreeFish removes from the list being walked.
        /// </summary>
        public void FreeAllFish()
        {
            List<Fish>.Enumerator enumerator = this.fishes_vector_.GetEnumerator();
            List<Fish> list = new List<Fish>();
            while (enumerator.MoveNext())
            {
                if (null != enumerator.Current)
                {
                    Fish current = enumerator.Current;
                    if (current.guide_fish == 0)
                    {
                        list.Add(current);
                    }
                }
            }
            foreach (Fish current2 in list)
            {
                this.FreeFish(current2);
            }
        }

        /// <summary>
        /// Linear search by id hash, returning the first match in spawn order or null.
        /// </summary>
        public Fish GetFish(int fish_id_hash)
        {
            Fish result = null;
            List<Fish>.Enumerator enumerator = this.fishes_vector_.GetEnumerator();
            while (enumerator.MoveNext())
            {
                result = enumerator.Current;
                if (result.fish_id_hash == fish_id_hash)
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Static, so each of these tutorials is shown at most once for as long as the class stays
        /// loaded, across every FishManager instance.
        /// </summary>
        private static bool miss_pirate_show;
        private static bool miss_coupon_show;

        /// <summary>
        /// The parameter is a fish id hash, as GetFish expects.
        /// </summary>
        public void FishMissShow(int fish_id_hash)
        {
            // The first miss on the pirate opens one tutorial. Otherwise, when exchange is
            // switched on, the first miss on a fish carrying item type a, b, c or d opens the
            // other. Both close all open boxes first and route the result to
            // GameScene.Instance.OnTutorialCallBack.
            Fish fish = this.GetFish(fish_id_hash);
            if (fish != null)
            {
                fish.MissEnabled();
                if (!FishManager.miss_pirate_show && fish.fish_kind == FishKind.FISH_30)
                {
                    FishManager.miss_pirate_show = true;
                    GlobalUI.instance.CloseAllBox();
                    TutorialUIManager.ShowTutorialBack(new Action<TutorialType, int>(GameScene.Instance.OnTutorialCallBack), TutorialType.APFM, 0);
                }
                else if (!FishManager.miss_coupon_show && GlobalObject.g_switch.exchange_switch)
                {
                    string item_type;
                    if ((item_type = fish.item_type) != null)
                    {
                        if (item_type == "a" || item_type == "b" || item_type == "c" || item_type == "d")
                        {
                            FishManager.miss_coupon_show = true;
                            GlobalUI.instance.CloseAllBox();
                            TutorialUIManager.ShowTutorialBack(new Action<TutorialType, int>(GameScene.Instance.OnTutorialCallBack), TutorialType.ACFM, 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the fish by id hash and turns on its seckill state; an unknown hash does
        /// nothing.
        /// </summary>
        public void FishSeckillNotify(int fish_id_hash)
        {
            Fish fish = this.GetFish(fish_id_hash);
            if (fish != null)
            {
                fish.SeckillEnabled();
            }
        }

        /// <summary>
        /// Shows or hides the scene pirate. Hiding always sets the Hide state whatever state is
        /// passed, and the call does nothing if no pirate is assigned.
        /// </summary>
        public void PriateFishActive(bool active, FishPirate.EventState state)
        {
            if (this.fish_priate)
            {
                this.fish_priate.gameObject.SetActive(active);
                if (!active)
                {
                    this.fish_priate.SetState(FishPirate.EventState.Hide);
                }
                else
                {
                    this.fish_priate.SetState(state);
                }
            }
        }

        /// <summary>
        /// Applies one stage result for the pirate, found by the hash of its id "PR" (the id
        /// TestBuildOneFish gives FISH_30). Boom runs the full CatchFish flow plus a flash and
        /// death effect. Every other state advances the pirate and drops a gift bag carrying the
        /// money, coupon and rmb amounts from the pirate's bag position, with DropGiftAnimEnd
        /// recycling the bag when its animation ends. Coin and coupon effects follow in both cases.
        /// Returns null when no pirate is in the list.
        /// </summary>
        public Fish CatchPriateFish(FishPirate.EventState event_state, int view_chair_id, string player_id, int money, int coupon, int rmb)
        {
            Fish fish = this.GetFish("PR".GetHashCode());
            TestTool.Log("TAG_GAME_V2", string.Concat(new object[]
            {
                "CatchPriateFish()------fish=",
                fish,
                "-------event_state=",
                event_state,
                "------view_chair_id=",
                view_chair_id,
                "---player_id=",
                player_id
            }));
            if (fish == null)
            {
                return null;
            }
            if (event_state == FishPirate.EventState.Boom)
            {
                Debug.LogWarning("FishPirate.EventState.Boom");
                this.CatchFish(view_chair_id, fish.fish_id_hash, money, coupon, rmb);
                EffectManager.PlayFlash(money);
                this.DeadEffect(money, fish);
            }
            else
            {
                this.fish_priate.SetState(event_state);
                GiftBagType bagType = this.fish_priate.GetBagType(event_state);
                GiftBagData giftBagData = new GiftBagData();
                giftBagData.position = this.fish_priate.GetBagPosition(bagType);
                giftBagData.eulerangle = this.fish_priate.GetBagEulerAngle(bagType);
                giftBagData.player_id = player_id;
                giftBagData.money = money;
                giftBagData.rmb = rmb;
                giftBagData.coupon = coupon;
                giftBagData.type = bagType;
                DropGiftManager.Instance.PlayGiftBagAnim(new Action<GiftBagData>(this.DropGiftAnimEnd), giftBagData);
                EffectManager.PlayPriateAward(PlayerManager.instance.players[PlayerManager.SwitchView(view_chair_id)].PlayerIconPosition, event_state);
            }
            this.GetMoneyEffect(fish, view_chair_id, money, coupon, rmb);
            return fish;
        }

        public void DropGiftAnimEnd(GiftBagData data)
        {
            if (data != null)
            {
                DropGiftManager.Instance.Recycle(data.gift_bag);
            }
        }

        /// <summary>
        /// Plays reward feedback for a catch by the given chair. When money is won, a multiple of
        /// 30 or more shows a bomb panel, and 50 or more also shakes the screen for the local
        /// player only; for example, multiple 40 shows the panel with no shake. With exchange on,
        /// item types a and b fly a coupon and c to i fly an exchange item, and both return early
        /// so fish_coupon is not shown as well. Only when neither matches does a positive
        /// fish_coupon show an "a" coupon.
        /// </summary>
        private void GetMoneyEffect(Fish fish, int view_chair_id, int fish_money, int fish_coupon, int rmb)
        {
            if (fish == null)
            {
                return;
            }
            int num = PlayerManager.SwitchView(view_chair_id);
            // Fish positions are turned into UI space once here, and both coins and items start
            // from that point.
            Vector3 position = MyMath.ConvertToUI(fish.position);
            if (fish_money > 0)
            {
                if (fish.mulriple >= 30)
                {
                    if (PlayerManager.instance.MECHAIRID == view_chair_id)
                    {
                        PlayerManager.instance.players[num].ShowBomb(fish_money, true);
                        if (fish.mulriple >= 50)
                        {
                            this.game_ui.PlayScreenShakeEffect();
                        }
                    }
                    else
                    {
                        PlayerManager.instance.players[num].ShowBomb(fish_money, false);
                    }
                }
                if (fish.fish_kind == FishKind.FISH_24 && PlayerManager.instance.MECHAIRID == view_chair_id)
                {
                    EffectManager.PlayFlash(fish_money);
                }
                if (PlayerManager.instance.MECHAIRID == view_chair_id)
                {
                    CoinMngr.Instance.CreateCoin(position, PlayerManager.instance.players[num], fish_money, fish.mulriple, true);
                }
                else
                {
                    CoinMngr.Instance.CreateCoin(position, PlayerManager.instance.players[num], fish_money, fish.mulriple, false);
                }
            }
            if (GlobalObject.g_switch.exchange_switch)
            {
                string item_type;
                if ((item_type = fish.item_type) != null)
                {
                    if (item_type == "a" || item_type == "b")
                    {
                        CoinMngr.Instance.CreateCoupon(position, PlayerManager.instance.players[num], fish.item_type, true);
                        return;
                    }
                    if (item_type == "c" || item_type == "d" || item_type == "e" || item_type == "f" || item_type == "g" || item_type == "h" || item_type == "i")
                    {
                        CoinMngr.Instance.CreateExChange(position, PlayerManager.instance.players[num], fish.item_type);
                        return;
                    }
                }
                if (fish_coupon > 0)
                {
                    CoinMngr.Instance.CreateCoupon(position, PlayerManager.instance.players[num], "a", true);
                }
            }
        }

        /// <summary>
        /// Full catch flow for a result reported for a chair: jettons are stacked on the config's
        /// layer; in daily, weekly or VIP match rooms the local player's catch is also sent to
        /// ArenaDataManager; then the fish's catch state, death effect and reward effects run.
        /// Shells open with a pearl. Returns null when the hash is unknown.
        /// </summary>
        public Fish CatchFish(int view_chair_id, int fish_id_hash, int fish_money, int fish_coupon = 0, int rmb = 0)
        {
            Fish fish = this.GetFish(fish_id_hash);
            if (fish == null)
            {
                return null;
            }
            FishConfig fishfig = GameConfig.GetFishfig(fish.fish_kind, GameScene.game_mode_);
            JettonManager.Instance.AddJetton(view_chair_id, fish_money, fish.fish_kind, 0, fishfig.kJettonLayer);
            if (view_chair_id == PlayerManager.instance.MECHAIRID)
            {
                if (GameScene.game_mode_ == GameInfo.Mode.ROOM_TYPE_DAILYMATCH || GameScene.game_mode_ == GameInfo.Mode.ROOM_TYPE_WEEKMATCH || GameScene.game_mode_ == GameInfo.Mode.ROOM_TYPE_VIPMATCH)
                {
                    ArenaDataManager.CatchFish obj = new ArenaDataManager.CatchFish(fish, fish.fish_kind, fish_money, fish_coupon);
                    ArenaDataManager.getInstance().catchFish(obj);
                }
            }
            fish.CatchFish();
            this.DeadEffect(fish_money, fish);
            this.GetMoneyEffect(fish, view_chair_id, fish_money, fish_coupon, rmb);
            if (fish.fish_kind == FishKind.FISH_33)
            {
                this.CatchShell(fish, true);
            }
            return fish;
        }

        /// <summary>
        /// Catch without rewards: only the fish's catch state and, for a shell, the pearl opening.
        /// No jettons, coins or effects are shown.
        /// </summary>
        public Fish CatchFish(int fish_id_hash)
        {
            Fish fish = this.GetFish(fish_id_hash);
            if (fish == null)
            {
                return null;
            }
            FishConfig fishfig = GameConfig.GetFishfig(fish.fish_kind, GameScene.game_mode_);
            fish.CatchFish();
            if (fish.fish_kind == FishKind.FISH_33)
            {
                this.CatchShell(fish, true);
            }
            return fish;
        }

        public Fish CatchShell(int fish_id_hash, bool have_peal)
        {
            Fish fish = this.GetFish(fish_id_hash);
            if (fish == null)
            {
                return null;
            }
            this.CatchShell(fish, have_peal);
            return fish;
        }

        /// <summary>
        /// Does nothing unless the fish exists and has a FishShell component.
        /// </summary>
        private void CatchShell(Fish fish, bool have_peal)
        {
            if (fish)
            {
                FishShell component = fish.GetComponent<FishShell>();
                if (component)
                {
                    component.CatchShell(have_peal);
                }
            }
        }

        /// <summary>
        /// Plays a treasure effect carrying the item string at the chair's coin position, or at the
        /// origin if the player slot is empty.
        /// </summary>
        public void PlayBoxItems(int view_chair_id, string items)
        {
            int num = PlayerManager.SwitchView(view_chair_id);
            Player player = PlayerManager.instance.players[num];
            Vector3 pos = (!player) ? Vector3.zero : player.coin_pos;
            EffectManager.PlayTreasurreEffect(pos, items, true);
        }

        /// <summary>
        /// Plays an item effect at the chair's player icon. Unknown item ids are ignored, and
        /// chairs outside 0 to 3 are skipped to avoid indexing past the four players.
        /// </summary>
        public void PlayEffectItem(int view_chair_id, string item_id, bool is_chip = true)
        {
            TreasureItemData treasureItemData = GameConfig.GetTreasureItemData(item_id);
            if (treasureItemData != null)
            {
                TestTool.Log("tag_fishManager", "PlayEffectItem()   data.name=" + treasureItemData.name + "            data.skin = " + treasureItemData.skin);
                string goodsChipName = GameConfig.GetGoodsChipName(treasureItemData.rare);
                if (view_chair_id >= 0 && view_chair_id < 4)
                {
                    EffectManager.PlayItemEffect(treasureItemData.skin, PlayerManager.instance.players[PlayerManager.SwitchView(view_chair_id)].PlayerIconPosition, goodsChipName, is_chip);
                }
            }
        }

        /// <summary>
        /// Bosses (FISH_24, FISH_30) always get the boss effect; any other fish gets the ingot
        /// effect only when it paid money at a multiple of 30 or more.
        /// </summary>
        private void DeadEffect(int fish_money, Fish fish)
        {
            Vector3 vertex = MyMath.ConvertToUI(fish.position);
            if (fish.fish_kind == FishKind.FISH_24 || fish.fish_kind == FishKind.FISH_30)
            {
                EffectManager.PlayEffect(EffectType.Boss, vertex);
            }
            else if (fish_money > 0 && fish.mulriple >= 30)
            {
                EffectManager.PlayEffect(EffectType.YuanBao, vertex);
            }
        }

        public void FishPause(bool pause)
        {
            this.FishPause(pause, 0f);
        }

        /// <summary>
        /// Sets the pause flag on every fish and rewinds its movement clock by elapsed seconds,
        /// never below zero. The public overload passes 0, which leaves each clock unchanged.
        /// </summary>
        private void FishPause(bool pause, float elapsed = 0f)
        {
            Fish fish = null;
            List<Fish>.Enumerator enumerator = this.fishes_vector_.GetEnumerator();
            while (enumerator.MoveNext())
            {
                fish = enumerator.Current;
                fish.set_pause(pause);
                fish.action_fish().set_elapsed(MyMath.max(fish.action_fish().elapsed() - elapsed, 0f));
            }
        }

        /// <summary>
        /// True when the fish lies within range_value of center, edge included.
        /// </summary>
        private bool RangeTest(Vector2 center, Vector2 fish_pos, float range_value)
        {
            return MyMath.Distance(center, fish_pos) <= range_value;
        }

        /// <summary>
        /// Flashes red every fish other than the one hit that lies within radius of the given
        /// point.
        /// </summary>
        private void PlayFishRedAnim(Vector2 center, float radius, int fish_id_hash)
        {
            List<Fish>.Enumerator enumerator = this.fishes_vector_.GetEnumerator();
            Fish fish = null;
            while (enumerator.MoveNext())
            {
                fish = enumerator.Current;
                if (fish.fish_id_hash != fish_id_hash && this.RangeTest(center, fish.position, radius))
                {
                    fish.PlayRedAnim();
                }
            }
        }

        /// <summary>
        /// Sends a bomb request made of "item|item_type|param|" followed by the comma-separated ids
        /// of on-screen fish within kBombRadius of center, for example "bomb|t|p|f1,f2". The
        /// message goes out even when no fish is in range, with an empty id part.
        /// </summary>
        public void BombEvent(string item, string item_type, string param, Vector2 center)
        {
            List<Fish>.Enumerator enumerator = this.fishes_vector_.GetEnumerator();
            Fish fish = null;
            string text = string.Concat(new string[]
            {
                item,
                "|",
                item_type,
                "|",
                param,
                "|"
            });
            string text2 = string.Empty;
            int num = 0;
            while (enumerator.MoveNext())
            {
                fish = enumerator.Current;
                if (MyMath.InsideScreen(fish.position, 0f))
                {
                    if (this.RangeTest(center, fish.position, kBombRadius))
                    {
                        text2 = text2 + fish.fish_id + ",";
                        num++;
                    }
                }
            }
            if (num > 1)
            {
                text2 = text2.Remove(text2.Length - 1);
            }
            text += text2;
            GameScene.Instance.SendData(text, 1005);
        }

        /// <summary>
        /// Picks a bounce target for a bullet that hit fish: a different, bullet-accepted fish
        /// within 500 units that is inside the screen with a 100-unit margin. At most the first 8
        /// candidates in list order are gathered and one is chosen at random. When there is no
        /// candidate the bullet is left alone.
        /// </summary>
        public void EjectionEvent(Fish fish, Bullet bullet)
        {
            List<Fish> list = new List<Fish>();
            List<Fish>.Enumerator enumerator = this.fishes_vector_.GetEnumerator();
            Vector2 position = fish.position;
            float num = 500f;
            string text = null;
            Vector2 fish_vect = Vector2.zero;
            while (enumerator.MoveNext())
            {
                Fish current = enumerator.Current;
                float num2 = MyMath.Distance(position, current.position);
                if (current.fish_id != fish.fish_id && num2 < num && MyMath.InsideScreen(current.position, 100f) && bullet.EjectionFishCheck(current))
                {
                    list.Add(current);
                }
                if (list.Count >= 8)
                {
                    break;
                }
            }
            if (list.Count > 0)
            {
                int count = list.Count;
                int index = 0;
                if (count > 1)
                {
                    index = UnityEngine.Random.Range(0, count);
                }
                Fish fish2 = list[index];
                if (fish2 != null)
                {
                    fish_vect = fish2.position;
                    text = fish2.fish_id;
                }
            }
            if (!string.IsNullOrEmpty(text))
            {
                bullet.EjectionTime(fish.fish_id, bullet.position(), fish_vect);
            }
        }

        /// <summary>
        /// Tests the bullet against fish in spawn order and handles only the first hit, returning
        /// true and setting fish_vect to that fish's position. Bullets of the ShouLijian turret
        /// only consider fish they accept. Returns false when nothing is hit.
        /// </summary>
        public bool BulletHitTest(Bullet bullet, ref Vector2 fish_vect)
        {
            List<Fish>.Enumerator enumerator = this.fishes_vector_.GetEnumerator();
            Fish fish = null;
            while (enumerator.MoveNext())
            {
                fish = enumerator.Current;
                if (bullet.TurretType != TurretSkin.TurretType.ShouLijian || bullet.EjectionFishCheck(fish))
                {
                    if (fish.BulletHitTest(bullet))
                    {
                        if (fish.fish_kind == FishKind.FISH_33)
                        {
                            FishShell component = fish.GetComponent<FishShell>();
                            if (component)
                            {
                                component.Attack(false);
                            }
                        }
                        // A non-rage ShouLijian hit starts a bounce; other hits by the local
                        // player also flash nearby fish, unless the bullet is a rage bullet.
                        if (!bullet.IsRage() && bullet.TurretType == TurretSkin.TurretType.ShouLijian)
                        {
                            this.EjectionEvent(fish, bullet);
                            if (bullet.MeFire())
                            {
                                fish.PlayRedAnim();
                            }
                        }
                        else if (bullet.MeFire())
                        {
                            fish.PlayRedAnim();
                            if (!bullet.IsRage())
                            {
                                this.PlayFishRedAnim(bullet.position(), 100f, fish.fish_id_hash);
                            }
                        }
                        if (GlobalObject.isTest)
                        {
                            return this.TestAttackFish(fish, bullet.chair_id, ref fish_vect);
                        }
                        // A bullet carrying CMDFish.Invalid_ID still counts as a hit but sends
                        // nothing.
                        if (bullet.bullet_id().Equals(CMDFish.Invalid_ID))
                        {
                            fish_vect = fish.position;
                            return true;
                        }
                        Vector3 localPosition = fish.transform.localPosition;
                        // Ids containing "default_" are sent as "-1".
                        string text = (!fish.fish_id.Contains("default_")) ? fish.fish_id : "-1";
                        // Guide bullets hitting guide fish go to the guide manager instead of
                        // being sent. Outside the treasure scene the hit goes out as binary, and
                        // inside it as the plain fish id. In that case FISH_32 sends only when
                        // AddUnAttackNum returns true.
                        if (bullet.guide != 0 && fish.guide_fish != 0)
                        {
                            GameGuideManager.Instance.FishHit(bullet.guide, fish);
                        }
                        else if (GameScene.Instance.gamescene_type != GameSceneType.Treasure)
                        {
                            this.FishHitSend(localPosition, text, bullet.bullet_id());
                        }
                        else if (fish.fish_kind != FishKind.FISH_32 || fish.AddUnAttackNum())
                        {
                            GameScene.Instance.SendData(text, 2602);
                        }
                        fish_vect = fish.position;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the binary hit message: the UTF-8 bytes of bullet_id then fish_id, written raw
        /// without a length prefix, then x and y as 16-bit big-endian values after view mirroring.
        /// For example, x = 300.6 rounds to 301 and is written as bytes 01 2D. The source is the
        /// fish's local position, so a value outside the short range wraps when it is cast.
        /// </summary>
        private void FishHitSend(Vector3 vect3, string fish_id, string bullet_id)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    Vector2 vector = this.SwitchViewPosition(new Vector2(vect3.x, vect3.y));
                    binaryWriter.Write(System.Text.Encoding.UTF8.GetBytes(bullet_id));
                    binaryWriter.Write(System.Text.Encoding.UTF8.GetBytes(fish_id));
                    binaryWriter.Write(IPAddress.HostToNetworkOrder((short)Mathf.RoundToInt(vector.x)));
                    binaryWriter.Write(IPAddress.HostToNetworkOrder((short)Mathf.RoundToInt(vector.y)));
                    binaryWriter.Flush();
                    TestTool.LogWarning("tag_fishManager", string.Concat(new object[]
                    {
                        "------hitTest----fish_id=",
                        fish_id,
                        "---bullet_id=",
                        bullet_id,
                        "----Data.Length=",
                        memoryStream.ToArray().Length,
                        "----vect3=",
                        vect3
                    }));
                    GameScene.Instance.SendData(memoryStream.ToArray(), 1004);
                }
            }
        }

        /// <summary>
        /// Returns the comma-separated ids of fish hit by the power shot. FISH_32 is listed only
        /// when AddUnAttackNum returns true, and any shell hit plays its attack animation whether
        /// or not it is listed.
        /// </summary>
        public string FinalFireHitTest(powergauge.PowerData power_data)
        {
            List<Fish>.Enumerator enumerator = this.fishes_vector_.GetEnumerator();
            Fish fish = null;
            string text = string.Empty;
            string text2 = string.Empty;
            int num = 0;
            while (enumerator.MoveNext())
            {
                fish = enumerator.Current;
                if (fish.FinalFireHitTest(power_data))
                {
                    if (fish.fish_kind != FishKind.FISH_32 || fish.AddUnAttackNum())
                    {
                        text2 = text2 + fish.fish_id + ",";
                        num++;
                    }
                    if (fish.fish_kind == FishKind.FISH_33)
                    {
                        FishShell component = fish.GetComponent<FishShell>();
                        if (component)
                        {
                            component.Attack(false);
                        }
                    }
                }
            }
            if (num > 1)
            {
                text2 = text2.Remove(text2.Length - 1);
            }
            text += text2;
            TestTool.LogWarning("tag_fishManager", "---------FinalFireHitTest----------str = " + text);
            return text;
        }

        /// <summary>
        /// For each fish the laser hits, when isme is set and the firing seat can pay, a new bullet
        /// id is made from PlayerManager.bullet_pre_use_id and stored back, so ids chain from one
        /// hit to the next. The player fires a laser bullet with that id and the hit is reported.
        /// Guide fish are reported only to the guide manager, and only when the power data is
        /// itself a guide shot.
        /// </summary>
        public void JiGuangPaoHitTest(powergauge.PowerData power_data, bool isme)
        {
            List<Fish>.Enumerator enumerator = this.fishes_vector_.GetEnumerator();
            Fish fish = null;
            while (enumerator.MoveNext())
            {
                fish = enumerator.Current;
                int num = PlayerManager.SwitchView(power_data.chair_id);
                if (fish.FinalFireHitTest(power_data) && isme && PlayerManager.instance.players[num].CheckMoney(false))
                {
                    string text = IDUtil.nextID26x26(PlayerManager.bullet_pre_use_id);
                    PlayerManager.bullet_pre_use_id = text;
                    PlayerManager.instance.players[num].JiGuangFireBullet(text, fish.guide_fish);
                    Vector3 localPosition = fish.transform.localPosition;
                    string text2 = (!fish.fish_id.Contains("default_")) ? fish.fish_id : "-1";
                    if (GlobalObject.isTest)
                    {
                        Vector2 vector = Vector2.zero;
                        this.TestAttackFish(fish, PlayerManager.instance.players[num].PlayerChairID, ref vector);
                    }
                    else if (power_data.guide_fish != 0 && fish.guide_fish != 0)
                    {
                        GameGuideManager.Instance.FishHit(power_data.guide_fish, fish);
                    }
                    else if (fish.guide_fish == 0)
                    {
                        if (GameScene.Instance.gamescene_type != GameSceneType.Treasure)
                        {
                            this.FishHitSend(localPosition, text2, text);
                        }
                        else if (fish.fish_kind != FishKind.FISH_32 || fish.AddUnAttackNum())
                        {
                            GameScene.Instance.SendData(text2, 2602);
                        }
                    }
                    if (fish.fish_kind == FishKind.FISH_33)
                    {
                        FishShell component = fish.GetComponent<FishShell>();
                        if (component)
                        {
                            component.Attack(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Locks the seat onto the first fish in spawn order under (mx, my). It returns false if
        /// the player rejects the touch point or no fish is there. It also returns false when the
        /// fish was already this seat's target, so true means a new target was set.
        /// </summary>
        public bool LockFish(int view_chair_id, float mx, float my)
        {
            if (!PlayerManager.instance.players[PlayerManager.SwitchView(view_chair_id)].TouchInputPos(new Vector2(mx, my)))
            {
                return false;
            }
            List<Fish>.Enumerator enumerator = this.fishes_vector_.GetEnumerator();
            Fish fish = null;
            while (enumerator.MoveNext())
            {
                fish = enumerator.Current;
                if (fish.MouseHitTest(mx, my))
                {
                    bool flag = this.user_lock_fish_info_[PlayerManager.SwitchView(view_chair_id)].fish_id_hash == fish.fish_id_hash;
                    bool result = this.SetLockInfo(view_chair_id, fish.fish_id, fish.fish_kind);
                    return result && !flag;
                }
            }
            return false;
        }

        /// <summary>
        /// Chooses the first ACTIVE, on-screen fish with a kind value from 15 to 23 whose kind
        /// differs from the last big-fish pick, so repeated calls move between kinds. If none
        /// qualifies, the previous big-fish record is locked again.
        /// </summary>
        public void LockBigFish(int view_chair_id)
        {
            List<Fish>.Enumerator enumerator = this.fishes_vector_.GetEnumerator();
            Fish fish = null;
            while (enumerator.MoveNext())
            {
                fish = enumerator.Current;
                if ((int)fish.fish_kind >= 15 && (int)fish.fish_kind <= 23)
                {
                    if (fish.status == Fish.Status.ACTIVE)
                    {
                        if (MyMath.InsideScreen(fish.position, 0f))
                        {
                            if (this.last_lock_bigfish_info_.fish_kind != fish.fish_kind)
                            {
                                this.last_lock_bigfish_info_.fish_id = fish.fish_id;
                                this.last_lock_bigfish_info_.fish_kind = fish.fish_kind;
                                this.SetLockInfo(view_chair_id, fish.fish_id, fish.fish_kind);
                                return;
                            }
                        }
                    }
                }
            }
            this.SetLockInfo(view_chair_id, this.last_lock_bigfish_info_.fish_id, this.last_lock_bigfish_info_.fish_kind);
        }

        /// <summary>
        /// Same selection as LockBigFish, but only for FISH_27, and kept in its own record.
        /// </summary>
        public void LockRedFish(int view_chair_id)
        {
            List<Fish>.Enumerator enumerator = this.fishes_vector_.GetEnumerator();
            Fish fish = null;
            while (enumerator.MoveNext())
            {
                fish = enumerator.Current;
                if (fish.fish_kind == FishKind.FISH_27)
                {
                    if (fish.status == Fish.Status.ACTIVE)
                    {
                        if (MyMath.InsideScreen(fish.position, 0f))
                        {
                            if (this.last_lock_redfish_info_.fish_kind != fish.fish_kind)
                            {
                                this.last_lock_redfish_info_.fish_id = fish.fish_id;
                                this.last_lock_redfish_info_.fish_kind = fish.fish_kind;
                                this.SetLockInfo(view_chair_id, fish.fish_id, fish.fish_kind);
                                return;
                            }
                        }
                    }
                }
            }
            this.SetLockInfo(view_chair_id, this.last_lock_redfish_info_.fish_id, this.last_lock_redfish_info_.fish_kind);
        }

        /// <summary>
        /// Stores the lock in the seat's slot and in the last-lock record. Passing FISH_KIND_COUNT
        /// means the kind is unknown: the fish is then found by the hash of fish_id, and the call
        /// returns false without changing anything if it is not present. A known kind is stored
        /// even if no such fish exists.
        /// </summary>
        public bool SetLockInfo(int view_chair_id, string fish_id, FishKind fish_kind)
        {
            if (fish_kind == FishKind.FISH_KIND_COUNT)
            {
                Fish fish = this.GetFish(fish_id.GetHashCode());
                if (fish == null)
                {
                    return false;
                }
                fish_kind = fish.fish_kind;
            }
            this.user_lock_fish_info_[PlayerManager.SwitchView(view_chair_id)].fish_id = fish_id;
            this.user_lock_fish_info_[PlayerManager.SwitchView(view_chair_id)].fish_kind = fish_kind;
            this.last_lock_fish_info_.fish_id = fish_id;
            this.last_lock_fish_info_.fish_kind = fish_kind;
            return true;
        }

        /// <summary>
        /// Chair -1 means no seat and is ignored. Otherwise the seat's line is hidden, its slot
        /// reset, and the local player's locked auto-fire turned off.
        /// </summary>
        public void CancelLock(int view_chair_id)
        {
            if (view_chair_id != -1)
            {
                PlayerManager.instance.players[PlayerManager.SwitchView(view_chair_id)].LockLineHide();
                this.user_lock_fish_info_[PlayerManager.SwitchView(view_chair_id)].Reset();
                PlayerManager.instance.CurrPlayer().SetLockAutoFireState(false);
            }
        }

        public bool IsLocked(int view_chair_id)
        {
            if (view_chair_id == -1)
            {
                return false;
            }
            return this.user_lock_fish_info_[PlayerManager.SwitchView(view_chair_id)].fish_id_hash != LockFishInfo.FISH_NULL_HASH;
        }

        public string GetLockFishid(int view_chair_id)
        {
            if (view_chair_id == -1)
            {
                return string.Empty;
            }
            return this.user_lock_fish_info_[PlayerManager.SwitchView(view_chair_id)].fish_id;
        }

        /// <summary>
        /// Writes the locked fish's position into pos and returns true; pos is left as it was when
        /// the seat has no lock or its fish is gone.
        /// </summary>
        public bool GetLockFishPosition(int view_chair_id, ref Vector2 pos)
        {
            if (this.user_lock_fish_info_[PlayerManager.SwitchView(view_chair_id)].fish_id_hash == LockFishInfo.FISH_NULL_HASH)
            {
                return false;
            }
            Fish fish = this.GetFish(this.user_lock_fish_info_[PlayerManager.SwitchView(view_chair_id)].fish_id_hash);
            if (fish == null)
            {
                return false;
            }
            pos = fish.position;
            return true;
        }

        /// <summary>
        /// Returns the movement action of the fish with this hash, or null. Warnings are logged
        /// only for positive hashes.
        /// </summary>
        public MyActionInterval GetFishAction(int fish_id_hash)
        {
            Fish fish = this.GetFish(fish_id_hash);
            if (fish == null && fish_id_hash > 0)
            {
                Debug.LogWarning("GetFishAction()=NULL   fish=NULL   fish_id=" + fish_id_hash);
            }
            if (fish == null)
            {
                return null;
            }
            if (fish.action_fish() == null && fish_id_hash > 0)
            {
                Debug.LogWarning("GetFishAction()=NULL   fish_id=" + fish_id_hash);
            }
            return fish.action_fish();
        }

        public LockFishInfo GetLastLockFish()
        {
            if (this.IsFishLocked)
            {
                return this.last_lock_fish_info_;
            }
            return null;
        }

        public bool IsFishLocked
        {
            get
            {
                return this.last_lock_fish_info_.fish_id_hash != LockFishInfo.FISH_NULL_HASH;
            }

        }

        public bool IsBigFishLocked
        {
            get
            {
                return this.last_lock_bigfish_info_.fish_id_hash != LockFishInfo.FISH_NULL_HASH;
            }

        }

        public bool IsRedFishLocked
        {
            get
            {
                return this.last_lock_redfish_info_.fish_id_hash != LockFishInfo.FISH_NULL_HASH;
            }

        }

        /// <summary>
        /// Starts a coroutine that clears the field and then hands the scene's fish ids to
        /// SceneFishManager.
        /// </summary>
        public void BuildSceneFish(SceneKind scene_kind, string scene_fishs_id)
        {
            base.StartCoroutine(this.StartBuildSceneFish(scene_kind, scene_fishs_id));
        }

        /// <summary>
        /// Waits 6 s, frees every non-guide fish, and marks the scene as Scene_Fish unless it is
        /// still entering the scene, before building the new set.
        /// </summary>
        private IEnumerator StartBuildSceneFish(SceneKind scene_kind, string scene_fishs_id)
        {
            Debug.LogWarning("StartBuildSceneFishStartBuildSceneFishStartBuildSceneFishStartBuildSceneFish");
            yield return new WaitForSeconds(6f);
            TestTool.Log("tag_fishManager", "-FishManager.cs----BuildSceneFish()-");
            this.FreeAllFish();
            if (GameScene.flag != GameSceneState.Into_Scene)
            {
                GameScene.flag = GameSceneState.Scene_Fish;
            }
            GlobalManagerMono<SceneFishManager>.Instance.BuildSceneFish(scene_kind, scene_fishs_id, null, 1f);
            yield break;
        }

        /// <summary>
        /// Converts center to UI space and builds skill fish around it through SceneFishManager, or
        /// through the random test builder in test mode.
        /// </summary>
        public void BuildSkillFish(Vector2 center, string fish_id_str)
        {
            Vector3 vector = MyMath.ConvertToUI(center);
            Vector2 center2 = new Vector2(vector.x, vector.y);
            if (GlobalObject.isTest)
            {
                this.TestBuildSkillFish(center2);
                return;
            }
            base.StartCoroutine(GlobalManagerMono<SceneFishManager>.Instance.BuildSkillFish(center2, fish_id_str));
        }

        /// <summary>
        /// FISH_24 takes the 10000-room config when in a thousand room and a randomly chosen boss
        /// config otherwise, so the same boss kind can differ per spawn. All other kinds use the
        /// config for the current room mode.
        /// </summary>
        public FishConfig GetFishConfig(FishKind fish_kind)
        {
            if (fish_kind == FishKind.FISH_24)
            {
                if (GameScene.game_mode_ == GameInfo.Mode.ROOM_TYPE_THOUSAND)
                {
                    return GameConfig.GetFishfig(fish_kind, GameInfo.Mode.ROOM_TYPE_10000);
                }
                return GameConfig.GetFishfig(fish_kind, GameConfig.RandomBossType());
            }
            else
            {
                return GameConfig.GetFishfig(fish_kind, GameScene.game_mode_);
            }
        }

        /// <summary>
        /// Test spawner called repeatedly by InvokeRepeating. It picks the configured kind, or a
        /// random value from 0 to 34, chooses a random path, and builds the fish with a test id.
        /// The pirate always gets id "PR", the id CatchPriateFish looks for, and FISH_32 is placed
        /// at a top depth.
        /// </summary>
        private void TestBuildOneFish()
        {
            ActionFishMove actionFishMove = null;
            FishKind fishKind = this.test_data.test_fish_kind;
            if (this.test_data.test_tyep_fish == FishManager.TestFishType.Random_One_Fish)
            {
                fishKind = (FishKind)UnityEngine.Random.Range(0, 35);
            }
            if (fishKind == FishKind.FISH_24 || fishKind == FishKind.FISH_30)
            {
                this.game_ui.PlayEffectBoss(fishKind);
            }
            this.test_data.test_num++;
            if (this.test_data.test_num >= 35)
            {
                this.test_data.test_num = 0;
            }
            FishConfig fishConfig = this.GetFishConfig(fishKind);
            int count = fishConfig.pathes.Count;
            int index = UnityEngine.Random.Range(0, count);
            com.brabenor.config.Path path = fishConfig.pathes[index];
            if (fishKind == FishKind.FISH_24 || fishKind == FishKind.FISH_30)
            {
                actionFishMove = new ActionFishMoveFoshou(fishConfig.speed, this.SwitchViewPosition(path.points[0]), this.SwitchViewPosition(path.points[1]), this.test_data.boss_change_angle);
            }
            else if (path.points_count == 3)
            {
                actionFishMove = new ActionFishMoveBezier(-10242234, -1, fishConfig.speed, this.SwitchViewPosition(path.points[0]), this.SwitchViewPosition(path.points[1]), this.SwitchViewPosition(path.points[2]));
            }
            else if (path.points_count == 4)
            {
                actionFishMove = new ActionFishMoveBezier(-10242234, -1, fishConfig.speed, this.SwitchViewPosition(path.points[0]), this.SwitchViewPosition(path.points[1]), this.SwitchViewPosition(path.points[2]), this.SwitchViewPosition(path.points[3]));
            }
            else
            {
                actionFishMove = new ActionFishMoveLinear(fishConfig.speed, this.SwitchViewPosition(path.points[0]), this.SwitchViewPosition(path.points[1]));
            }
            int num = TimerManager.Instance.GetDelayTick(TimerManager.Instance.GetServerTick());
            float dt = (float)num / 1000f;
            this.test_ative_fish_num += 1UL;
            string text = "fish_" + this.test_ative_fish_num.ToString();
            bool isure_top_depth = false;
            if (fishKind == FishKind.FISH_30)
            {
                text = "PR";
            }
            if (fishKind == FishKind.FISH_32)
            {
                isure_top_depth = true;
            }
            this.ActiveFish(fishKind, text, 0, fishConfig, actionFishMove, this.test_data.test_item_type, isure_top_depth);
            actionFishMove.Step(dt);
        }

        /// <summary>
        /// Builds a random shoal string for testing, for example 3 members of kind 5 on path 2 give
        /// "yq_0,yq_1,yq_2|5|2", and hands it to DistributeYuqunFish.
        /// </summary>
        private void TestDistributeYuqunFish()
        {
            string text = string.Empty;
            string item = string.Empty;
            string str = "yq_";
            FishKind fishKind = (FishKind)UnityEngine.Random.Range(3, 10);
            FishExConfig getFishExfig = GameConfig.GetFishExfig;
            int num = UnityEngine.Random.Range(0, getFishExfig.pathes.Count);
            int num2 = UnityEngine.Random.Range(3, 8);
            for (int i = 0; i < num2; i++)
            {
                if (i == num2 - 1)
                {
                    item = item + str + i.ToString();
                }
                else
                {
                    item = item + str + i.ToString() + ",";
                }
            }
            text = string.Concat(new string[]
            {
                item,
                "|",
                ((int)fishKind).ToString(),
                "|",
                num.ToString()
            });
            this.DistributeYuqunFish(text);
        }

        /// <summary>
        /// Builds a scene-fish string with 100 ids for each of the 35 kinds, groups joined by '#',
        /// then moves to the next map and builds that scene.
        /// </summary>
        private void TestBuildSceneFish()
        {
            string str = string.Empty;
            for (int i = 0; i < 35; i++)
            {
                string str2 = this.TestGetSceneFishId((FishKind)i, 100);
                str += str2;
                if (i < 34)
                {
                    str += "#";
                }
            }
            GameMap.Instance.NextGameMap();
            this.BuildSceneFish(this.test_data.test_curr_scene, str);
        }

        /// <summary>
        /// Random.Range(0, 100) yields 0 to 99, so values 0 to 20 continue: about a 21% chance of
        /// 20 skill fish of a kind from 0 to 9.
        /// </summary>
        private void TestBuildSkillFish(Vector2 center)
        {
            int max = UnityEngine.Random.Range(0, 100);
            if (max > 20)
            {
                return;
            }
            FishKind fish_kind = (FishKind)UnityEngine.Random.Range(0, 10);
            string str = this.TestGetSceneFishId(fish_kind, 20);
            base.StartCoroutine(GlobalManagerMono<SceneFishManager>.Instance.BuildSkillFish(center, str));
        }

        /// <summary>
        /// Produces one scene-fish group: kind 5 with 3 fish gives "f5_0,f5_1,f5_2@5".
        /// </summary>
        private string TestGetSceneFishId(FishKind fish_kind, int fish_num)
        {
            string text = string.Empty;
            string str = ((int)fish_kind).ToString();
            string str2 = "f" + str + "_";
            for (int i = 0; i < fish_num; i++)
            {
                if (i == fish_num - 1)
                {
                    text = text + str2 + i.ToString();
                }
                else
                {
                    text = text + str2 + i.ToString() + ",";
                }
            }
            text = text + "@" + str;
            return text;
        }

        public FishManager.TestFishType GetTestType
        {
            get
            {
                return this.test_data.test_tyep_fish;
            }

        }

        /// <summary>
        /// Stands in for a catch result in test mode and always returns true with fish_vect set.
        /// The random value lies from 0 to 1, so a fish dies when that is at or below its
        /// probability and test_fish_dead is set. The pirate advances one stage per kill, Appear to
        /// P1 through P4 and then Boom, with fixed amounts. FISH_31, FISH_32 and shells get item
        /// effects, and every other fish pays 2130.
        /// </summary>
        private bool TestAttackFish(Fish fish, int chair_id, ref Vector2 fish_vect)
        {
            float num = UnityEngine.Random.Range(0f, 1f) % 1000f;
            if (num <= fish.probability && this.test_data.test_fish_dead)
            {
                if (fish.fish_kind == FishKind.FISH_30)
                {
                    FishPirate.EventState eventState = this.fish_priate.CurrEventState();
                    switch (eventState)
                    {
                        case FishPirate.EventState.Appear:
                            this.CatchPriateFish(FishPirate.EventState.P1, chair_id, PlayerManager.instance.CurrPlayerId(), 10000, 0, 0);
                            break;
                        case FishPirate.EventState.P1:
                            this.CatchPriateFish(FishPirate.EventState.P2, chair_id, PlayerManager.instance.CurrPlayerId(), 0, 100, 0);
                            break;
                        case FishPirate.EventState.P2:
                            this.CatchPriateFish(FishPirate.EventState.P3, chair_id, PlayerManager.instance.CurrPlayerId(), 20000, 0, 0);
                            break;
                        case FishPirate.EventState.P3:
                            this.CatchPriateFish(FishPirate.EventState.P4, chair_id, PlayerManager.instance.CurrPlayerId(), 0, 0, 10);
                            break;
                        case FishPirate.EventState.P4:
                            this.CatchPriateFish(FishPirate.EventState.Boom, chair_id, PlayerManager.instance.CurrPlayerId(), 30000, 50, 5);
                            break;
                    }
                }
                else if (fish.fish_kind == FishKind.FISH_31)
                {
                    string[] array = new string[]
                    {
                        "cbt1",
                        "cbt2",
                        "cbt3",
                        "cbt4",
                        "cbt5",
                        "cbt6",
                        "cbt7",
                        "cbt8",
                        "cbt9"
                    };
                    this.CatchFish(fish.fish_id_hash);
                    this.PlayEffectItem(chair_id, array[UnityEngine.Random.Range(0, array.Length)], true);
                }
                else if (fish.fish_kind == FishKind.FISH_32)
                {
                    // Picks 3 to 5 random entries from the item list and joins the skins of those
                    // found with '|' for the box effect.
                    int num2 = UnityEngine.Random.Range(3, 6);
                    string text = string.Empty;
                    for (int i = 0; i < num2; i++)
                    {
                        string[] array2 = new string[]
                        {
                            "cbt1",
                            "cbt2",
                            "cbt3",
                            "cbt4",
                            "cbt5",
                            "cbt6",
                            "cbt7",
                            "cbt8",
                            "cbt9",
                            "mny1",
                            "cpn1",
                            "rmb1",
                            "mny5",
                            "cpn5",
                            "rmb5",
                            "bbox",
                            "pea1",
                            "pea5",
                            "pea9",
                            "wjtl",
                            "wsgp",
                            "wjgp",
                            "wslj",
                            "wdcp",
                            "rch3",
                            "sht1",
                            "sht5",
                            "sht9"
                        };
                        TreasureItemData treasureItemData = GameConfig.GetTreasureItemData(array2[UnityEngine.Random.Range(0, array2.Length)]);
                        if (treasureItemData != null)
                        {
                            if (i != 0)
                            {
                                text += "|";
                            }
                            text += treasureItemData.skin;
                        }
                    }
                    this.PlayBoxItems(chair_id, text);
                    this.CatchFish(chair_id, fish.fish_id_hash, 0, 0, 0);
                }
                else if (fish.fish_kind == FishKind.FISH_33)
                {
                    FishShell component = fish.GetComponent<FishShell>();
                    if (component && !string.IsNullOrEmpty(component.PearlType))
                    {
                        this.CatchFish(chair_id, fish.fish_id_hash, 0, 0, 0);
                        this.PlayEffectItem(chair_id, component.PearlType, true);
                    }
                }
                else
                {
                    this.CatchFish(chair_id, fish.fish_id_hash, 2130, 0, 0);
                }
            }
            fish_vect = fish.position;
            return true;
        }

        /// <summary>
        /// Wraps an ObjectPool of small fish with callbacks that clone the prefab under the manager
        /// and toggle the GameObject on spawn and recycle. It also keeps the running depth counter
        /// that every pooled spawn advances.
        /// </summary>
        [Serializable]
        private class FishPool
        {
            private ObjectPool<Fish> fish_pool;
            private Transform parent;
            private Fish fish_pre;
            private int depth;

            public FishPool(int size, int size_max, Transform parent, Fish fish_pre)
            {
                this.parent = parent;
                this.fish_pre = fish_pre;
                this.fish_pool = new ObjectPool<Fish>(size, size_max, new ObjectPool<Fish>.OnCreate(this.OnCreate), new ObjectPool<Fish>.OnActive(this.OnActive), new ObjectPool<Fish>.OnDeactive(this.OnDeactive), new ObjectPool<Fish>.OnDestroy(this.OnDestroyFish));
            }

            private Fish OnCreate()
            {
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.fish_pre.gameObject);
                gameObject.transform.parent = this.parent;
                gameObject.transform.localPosition = new Vector3(1280f, 720f, 0f);
                gameObject.transform.localScale = Vector3.one;
                Fish component = gameObject.GetComponent<Fish>();
                return component;
            }

            private void OnDestroyFish(Fish fish)
            {
                if (fish != null)
                {
                    UnityEngine.Object.Destroy(fish.gameObject);
                }
            }

            private void OnActive(Fish fish)
            {
                fish.gameObject.SetActive(true);
            }

            private void OnDeactive(Fish fish)
            {
                if (fish != null)
                {
                    fish.gameObject.SetActive(false);
                }
            }

            public void Recycle(Fish fish)
            {
                this.fish_pool.Recycle(fish);
            }

            public Fish Spawn()
            {
                return this.fish_pool.Spawn();
            }

            /// <summary>
            /// Returns the next draw depth and stores it. Equal bounds always return depth_min, and
            /// an even step is raised to the next odd one. The step only decides wrapping: if depth
            /// + num passes depth_max the value restarts at depth_min, otherwise it is depth + 1,
            /// and steps above 1 add num / 2 rounded down. For example, depth 10 with max 100 gives
            /// 11 for num 1 and 12 for num 3; depth 99 with num 3 gives min + 1.
            /// </summary>
            public int GetNextDepth(int depth_min, int depth_max, int num)
            {
                if (depth_min == depth_max)
                {
                    return depth_min;
                }
                if (num % 2 == 0)
                {
                    num++;
                }
                int num2 = this.depth + num;
                if (num2 > depth_max)
                {
                    num2 = depth_min;
                }
                else
                {
                    num2 = this.depth + 1;
                }
                if (num == 1)
                {
                    this.depth = num2;
                }
                else
                {
                    this.depth = num2 + Mathf.FloorToInt((float)num * 0.5f);
                }
                return this.depth;
            }
        }

        /// <summary>
        /// Inspector settings read only when GlobalObject.isTest is set; test_num is not serialized
        /// and is reset on every load.
        /// </summary>
        [Serializable]
        private class FishGameTestData
        {
            public bool boss_change_angle;
            public SceneKind test_curr_scene;
            [NonSerialized]
            public int test_num;
            public string test_item_type = string.Empty;
            public FishKind test_fish_kind = FishKind.FISH_18;
            public float test_build_fish_time = 2f;
            public GameInfo.Mode test_room_type = GameInfo.Mode.ROOM_TYPE_NORMAL;
            public FishManager.TestFishType test_tyep_fish = FishManager.TestFishType.One_Fish;
            public bool test_fish_dead = true;
        }

        /// <summary>
        /// Prefabs for the small pooled fish and the four special kinds cloned by
        /// CreateSpecialFish; they must be assigned in the inspector.
        /// </summary>
        [Serializable]
        private class FishTypePrefab
        {
            public Fish fish_dasanyuan;
            public Fish fish_dasixi;
            public Fish fish_wulianhuan;
            public Fish fish_small;
            public Fish fish_shell;
        }

        public enum TestFishType
        {
            Random_One_Fish,
            One_Fish,
            SceneFish,
            Treasure
        }
    }
}
