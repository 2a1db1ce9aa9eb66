/*
 * Runs one seat at the fish table: its aim, bet level, shooting, score, coupon and money display,
 * and its lock, auto-fire and rage flags, pushing each change into the turret, the PlayerInfo
 * panel and, for the local seat, the global UI. A manual shot goes TouchInputPos for the aim, then
 * ProcessInputFire, CheckMoney and StartFire, then Fire, RigeFire or JiGuangPaoFire, and finally
 * CreateBullet, which registers each bullet and, for the local seat only, sends a FIRE packet.
 * Other seats are replayed in OnUpdate from the auto-fire, lock and level state that AutoFire,
 * SetLockState and InitPlayerLevel set. CreateBullet raises the shared live-bullet count,
 * FreeBullet lowers it, and normal firing stops at bullet_max. Init must run before OnUpdate or
 * any shot, since it creates power_timer and binds the turret, the info panel and the player
 * manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.config;
using com.brabenor.cmd_fish;
using com.brabenor.commonality;
using com.brabenor.effect;
using com.brabenor.fish;
using com.brabenor.game;
using com.brabenor.protocol.fish;
using com.brabenor.ui;
using System.Text;
using com.brabenor.tool;
using com.brabenor.tool.timer;
using UI = com.brabenor.ui;
using com.brabenor.commonality.inter;
namespace com.brabenor.game.fish
{
    public class Player : MonoBehaviour
    {
        /// <summary>
        /// World position of the coin display, read from info_ in Init for code that needs a target
        /// for coin effects; NonSerialized keeps the inspector from storing it.
        /// </summary>
        [System.NonSerialized] public Vector3 coin_pos = Vector3.zero;

        /// <summary>
        /// Buttons that raise and lower the bet level; Init wires them to AddLevel and MinusLevel,
        /// which only act for the local seat.
        /// </summary>
        [SerializeField] GameObject add_turret_level, minus_turret_level;



        public FishManager fishManager;
        // player data
        PlayerManager player_manager_;

        /// <summary>
        /// UI-space position of the turret, set once in Init; TouchInputPos measures aim angles
        /// from it and LockLineShow draws the lock line from it.
        /// </summary>
        Vector2 turret_pos = new Vector2();
        [NonSerialized]
        public BulletKind curr_bullet_kind;

        /// <summary>
        /// Index into GameScene.CURR_ROOM_TYPE_GUNS_LIST; the bet of one bullet is the list entry
        /// at this index. ChangeTurretLevel keeps it between 0 and Count - 1, while the two level
        /// setters take the value as given.
        /// </summary>
        private int curr_level;

        // bullet
        List<Bullet> bullets_vector_ = new List<Bullet>();
        /// <summary>
        /// Current aim in fixed-point angle units, starting at 90 degrees; SetTurretAngle and
        /// SetTurretAngleDegree update it, and every angle sent to the server is derived from it.
        /// </summary>
        int curr_angle_ = MathFix.DegreesToFix(90);
        /// <summary>
        /// Number of this seat's bullets still alive: CreateBullet adds one per bullet and
        /// FreeBullet takes one away, and no normal shot goes out once it reaches bullet_max.
        /// </summary>
        int bullet_num = 0;
        float curr_shot_time;
        /// <summary>
        /// Countdown in seconds for replaying a remote seat's auto-fire; starting at 1 makes the
        /// first replayed shot wait one second after a reset.
        /// </summary>
        float curr_time = 1f;
        float shot_interval = 0.2f;
        int bullet_max = 20;

        [SerializeField] Turret turret_ = null;
        [SerializeField] PlayerInfo info_ = null;
        [SerializeField] Bomb bomb_ = null;
        [SerializeField] Arrow arrow_ = null;
        [SerializeField] LockLine lock_line = null;
        [SerializeField] GameObject btn_turret_skin = null;
        /// <summary>
        /// is_auto_fire is the flag that firing logic reads; it is the OR of the manual auto flag
        /// and the lock auto flag below, recomputed whenever either one changes.
        /// </summary>
        bool is_auto_fire = false;
        bool is_auto_fire_state = false;
        bool is_lock_auto_fire_state = false;
        bool is_lock_state = false;
        /// <summary>
        /// Rage flag, set only through SetRageState; rage doubles the cost of a shot and routes
        /// firing through RigeFire.
        /// </summary>
        bool is_rige_state = false;
        [NonSerialized] public bool is_matchin = true;
        /// <summary>
        /// Callback stored by Init and invoked with this seat's chair id when the skin manager is
        /// opened.
        /// </summary>
        System.Action<int> fun;
        /// <summary>
        /// Set by RegistJiGuangPao6 and called by JiGuangPaoFire with the laser's data when a hit
        /// test is requested; the power_fun passed to Init goes to the turret, not here.
        /// </summary>
        System.Action<powergauge.PowerData> power_fun;
        [SerializeField]
        MagicLight DianCiPao6;
        [SerializeField]
        UIPlayAnimationController broke_anim;
        [SerializeField]
        UIPlayAnimationController matchin_anim;
        [SerializeField]
        MatchInEffect MatchIn_Effect;
        [SerializeField]
        PlayerItems items;
        [SerializeField]
        PlayerHintView view_hint;
        /// <summary>
        /// Created in Init and ticked in OnUpdate; JiGuangPaoFire uses it to hide the DianCiPao6
        /// effect 0.2 s after each laser shot.
        /// </summary>
        MyTimer power_timer;
        /// <summary>
        /// Flipped on every non-rage JiaTelin bullet so that consecutive bullets leave from
        /// alternating sides of the muzzle.
        /// </summary>
        bool jiatelin_left;
        /// <summary>
        /// Noble level set by SetGuizuData; it is passed to the bomb and match-in effects.
        /// </summary>
        int e8_rich;
        /// <summary>
        /// Caps the bet in thousand and pearl-table rooms: InitPlayerLevel allows bets up to
        /// TurretRank * 1000, and ChangeTurretLevel allows raising to bets below (TurretRank + 1) *
        /// 1000.
        /// </summary>
        int turret_rank;

        public int TurretRank
        {
            get { return turret_rank; }
            set { turret_rank = value; }
        }
        /// <summary>
        /// Order matters here: ResetData clears the seat first, the turret is then bound with
        /// PowerRelease as its full-gauge callback, and only after that can the turret position be
        /// read for the first aim and for turret_pos.
        /// </summary>
        public void Init(PlayerManager player_manager, System.Action<int> fun, System.Action<powergauge.PowerData> power_fun, System.Action<int> finalfull)
        {
            MatchIn_Effect.Init();
            power_timer = new MyTimer(MyTimer.TimerType.Normal);
            this.fun = fun;
            ResetData();
            // This local copy shadows the field of the same name; the assignment on the line below
            // sets both.
            Vector2 turret_pos = Vector2.zero;
            player_manager_ = player_manager;
            turret_.Init(player_manager_, PowerRelease, power_fun, finalfull);
            turret_pos = this.turret_pos = MyMath.ConvertToUI(turret_.GetTurretPos());
            // Only the local copy gets y = 360, so the field keeps the true turret position while
            // the first aim points at a spot on the turret's vertical line.
            turret_pos.y = 360;
            // If TouchInputPos rejects this spot for the seat's view, the aim stays at its default
            // of 90 degrees.
            TouchInputPos(turret_pos);
            info_.Init(player_manager_);
            coin_pos = info_.GetCoinPos();
            // The bomb and arrow effects stay hidden until ShowBomb and ShowArrow turn them on.
            if (bomb_)
                bomb_.gameObject.SetActive(false);
            if (arrow_)
                arrow_.gameObject.SetActive(false);

            SetBrokeSpriteActive(false);
            // When the broke animation finishes, BrokeAnimEnd may open the subsidy view for the
            // local seat.
            broke_anim.AddFinished(BrokeAnimEnd);
            UI.UITool.RegistClickFun(add_turret_level, AddLevel);
            UI.UITool.RegistClickFun(minus_turret_level, MinusLevel);
            DianCiPao6.Init(player_manager);
            // Called here to stop power_timer and hide the laser effect, so the seat starts with
            // no laser showing.
            JiGuangPaoFireEnd();
            if (view_hint)
            {
                view_hint.Init();
            }
        }
        public PlayerInfo getPlayerInfo()
        {
            return info_;
        }
        /// <summary>
        /// 炮筒积满后的发射
        /// </summary>
        private void PowerRelease()
        {
            // Only the local seat tells the server that the full gauge was released (but not in
            // the Treasure scene), and it closes the power-gauge tutorial if that tutorial is
            // showing.
            if (PlayerChairID == PlayerManager.instance.MECHAIRID)
            {
                if (GameScene.Instance.gamescene_type != GameSceneType.Treasure)
                    GameScene.Instance.SendData(string.Empty, (ushort)C2SCMD_FISH.POWERGAUCE_OPEN_FIRE);

                if (TutorialUIManager.CurrTutorialType() == TutorialType.PFE)
                {
                    TutorialUIManager.HideAll();
                }
            }

        }
        /// <summary>
        /// forward 升级播放升级动画
        /// </summary>
        /// <param name="forward"></param>
        public void PlayMatchIn(bool forward)
        {
            // With forward, the upgrade effect plays using the noble level and the turret rank;
            // the match-in animation plays either way.
            if (forward)
                MatchIn_Effect.Play(e8_rich, TurretRank);
            matchin_anim.Play(true, false);
        }
        private void BrokeAnimEnd()
        {
            // The subsidy view opens only if the broke sprite is still active when the animation
            // ends. A SetPlayerScore at or above the smallest bet in the meantime hides the
            // sprite, and then nothing opens.
            if (broke_anim.gameObject.activeSelf)
            {
                if (PlayerChairID == PlayerManager.instance.MECHAIRID)
                    GameScene.Instance.ShowSubsidiesView();
            }
        }
        private void SetBrokeSpriteActive(bool active)
        {
            if (broke_anim)
            {
                // SetActive is called only when the state actually changes.
                if (!broke_anim.gameObject.activeSelf.Equals(active))
                {
                    broke_anim.gameObject.SetActive(active);
                }
            }
        }
        /// <summary>
        /// Returns true only when this call starts the animation. It returns false when there is no
        /// animator or the animation is already showing; CheckMoney then calls BrokeAnimEnd
        /// directly.
        /// </summary>
        public bool PlayBrokeAnim()
        {
            if (broke_anim)
                if (!broke_anim.gameObject.activeSelf)
                {
                    SetBrokeSpriteActive(true);
                    broke_anim.Play(true, false);
                    return true;
                }
            return false;
        }
        public void RegistJiGuangPao6(System.Action<powergauge.PowerData> power_fun)
        {
            this.power_fun = power_fun;
        }
        /// <summary>
        /// Runs every frame for every seat with the elapsed time in seconds; the turret and the
        /// laser timer are ticked whatever the seat.
        /// </summary>
        public void OnUpdate(float deltaTime)
        {
            turret_.OnUpdate(deltaTime);
            power_timer.OnUpdate();

            // Seats other than the local player are simulated here: their auto-fire is replayed
            // locally at shot_interval while fewer than bullet_max of their bullets are alive.
            if (player_manager_.MECHAIRID != PlayerChairID)
            {
                curr_time -= deltaTime;
                // A locked remote seat re-aims at its locked fish each frame before any replayed
                // shot, so the replay follows the fish.
                if (is_lock_state && GameScene.flag != GameSceneState.Waiting)
                {
                    LockFishDirection();
                }
                // curr_time counts down every frame; it is reset to shot_interval (0.2 s) only
                // when a shot goes out, so a remote seat never fires faster than five shots a
                // second.
                if (curr_time < 0 && is_auto_fire && bullet_num < bullet_max
                    && GameScene.flag != GameSceneState.Waiting)
                {
                    curr_time = shot_interval;
                    // The replay picks rage fire, a DianCiPao laser, or a normal shot. The laser
                    // passes hit_test false, so power_fun is not called for other seats.
                    if (IsRage())
                    {
                        NetOtherRigeFire(curr_angle_, curr_level);
                    }
                    else
                    {
                        if (GetCurrTurretSkinType == TurretSkin.TurretType.DianCiPao)
                        {
                            JiGuangPaoFire(curr_angle_, false);
                        }
                        else
                        {
                            NetOtherFire(curr_angle_, curr_level);
                        }
                    }
                }
            }
            else
            {
                if (view_hint.show_lock_hint && is_auto_fire && is_lock_state)
                {
                    view_hint.ShowHint(PlayerHintView.PlayerHintType.lock_hint, false);
                }
                else
                {
                    if (view_hint.show_lock_hint == false && is_lock_state && !is_auto_fire)
                    {
                        // Only the local seat drives the lock hint: shown while locked and manual,
                        // hidden once auto-fire takes over the locked target.
                        view_hint.ShowHint(PlayerHintView.PlayerHintType.lock_hint, true);
                    }
                }
            }
        }
        /// <summary>
        /// 重置数据
        /// </summary>
        public void ResetData()
        {
            is_matchin = true;
            bullet_num = 0;
            curr_time = 1f;
            is_auto_fire = false;
            is_lock_state = false;
            shot_interval = 0.2f;
            info_.SetVipData(VIPType.None);
            SetGuizuData(0);
            info_.PlayerChairID = -1;
            info_.PlayerUserName = string.Empty;
            info_.SetScore(0);
            info_.SetCoupon(0);
            info_.ClosePlayerPanel();
            curr_level = 0;
            turret_.CurrSkinLevel = 0;
            turret_.CurrTurretNumber = 10;
            turret_.SetTurretSkin(curr_level, false);
            // This runs after the chair id was set to -1 above, so CancelLock receives -1.
            FishManager.Instance.CancelLock(PlayerChairID);
            if (items.item_skill)
            {
                items.item_skill.gameObject.SetActive(false);
            }
            MatchIn_Effect.Hide();
        }

        /// <summary>
        /// 播放豪炮展现特效
        /// </summary>
        public void ShowBomb(int score, bool sound)
        {
            if (bomb_)
            {
                bomb_.gameObject.SetActive(true);
                bomb_.ShowBomb(score, sound, e8_rich);
            }
        }
        /// <summary>
        /// Returns the muzzle position as the turret reports it; code in this class passes that
        /// value through MyMath.ConvertToUI before using it as a UI point.
        /// </summary>
        public Vector3 FirePos()
        {
            return turret_.GetTurretFirePos();
        }
        public Vector2 TurretPos()
        {
            return turret_pos;
        }
        public void ShowArrow()
        {
            if (arrow_)
            {
                arrow_.gameObject.SetActive(true);
                arrow_.Play();
            }
        }
        /// <summary>
        /// The chair id is stored on the info panel, which holds it for the whole seat; -1 marks an
        /// empty seat, as set by ResetData and checked by the lock-line methods.
        /// </summary>
        public int PlayerChairID
        {
            get { return info_.PlayerChairID; }
            set { info_.PlayerChairID = value; }
        }
        public string PlayerUserName
        {
            get { return info_.PlayerUserName; }
            set { info_.PlayerUserName = value; }
        }
        public string PlayerUserID
        {
            get { return info_.PlayerUserID; }
            set { info_.PlayerUserID = value; }
        }

        /// <summary>
        /// CURR_ROOM_TYPE_GUNS_LIST must hold at least one entry. The local seat, outside the
        /// Treasure scene, also mirrors its score into the global money display.
        /// </summary>
        public void SetPlayerScore(int score)
        {
            // A score below the smallest bet of the room shows the broke animation; otherwise the
            // broke sprite is hidden.
            var smallest_guns = GameScene.CURR_ROOM_TYPE_GUNS_LIST[0];

            if (score < smallest_guns)
                PlayBrokeAnim();
            else
                SetBrokeSpriteActive(false);

            info_.SetScore(score);
            if ((PlayerChairID == PlayerManager.instance.MECHAIRID) && (GameScene.Instance.gamescene_type != GameSceneType.Treasure))
                GlobalUI.instance.UerMoney.money = score;
        }
        public int GetPlayerScore()
        {
            return info_.GetScore();
        }

        public void SetCoupon(int coupon)
        {
            info_.SetCoupon(coupon);
            if (PlayerChairID == PlayerManager.instance.MECHAIRID)
                GlobalUI.instance.UerMoney.coupon = coupon;
        }
        /// <summary>
        /// For the local seat the value goes to the in-game UI and to the global display as well as
        /// to the info panel.
        /// </summary>
        public void SetRMB(int RMB)
        {
            if (isMe())
            {
                GameScene.Instance.game_ui_.SetMeRmb(RMB);
            }
            info_.SetRMB(RMB);
            if (PlayerChairID == PlayerManager.instance.MECHAIRID)
                GlobalUI.instance.UerMoney.rmb = RMB;
        }
        public void ClosePlayerPanel()
        {
            info_.ClosePlayerPanel();
        }
        /// <summary>
        /// Write-only. The value must be a valid index into the bet list; the skin and the bet
        /// number are then applied. Example with bets [100, 500, 1000, 2000, 5000], rank 1 and
        /// value 4: 5000 &gt; 1000 gives 3, 2000 &gt; 1000 gives 2, and 1000 is not above 1000, so
        /// the level is 2.
        /// </summary>
        public int InitPlayerLevel
        {
            set
            {
                var init_level = value;

                if (GameScene.game_mode_ == GameInfo.Mode.ROOM_TYPE_THOUSAND || GameScene.game_mode_ == GameInfo.Mode.ROOM_TYPE_PEARL_TABLE)
                {
                    // In thousand and pearl-table rooms the level is lowered until its bet is
                    // within TurretRank * 1000. Example: rank 2 allows bets up to 2000.
                    while (init_level > 0)
                    {
                        if (GameScene.CURR_ROOM_TYPE_GUNS_LIST[init_level] > TurretRank * 1000)
                            init_level--;
                        else
                            break;
                    }
                }

                curr_level = init_level;
                turret_.SetTurretSkin(curr_level, GameScene.CURR_ROOM_TYPE_GUNS_LIST.Count == 1);
                SetTurretLevelNumber(GameScene.CURR_ROOM_TYPE_GUNS_LIST[curr_level]);
            }
        }
        /// <summary>
        /// Applies the level with no rank cap; the value must already be a valid index.
        /// ChangeTurretLevel checks the bounds before it assigns.
        /// </summary>
        public int SetPlayerLevel
        {
            set
            {
                //初始化炮筒未点亮状态
                curr_level = value;
                turret_.SetTurretSkin(curr_level, GameScene.CURR_ROOM_TYPE_GUNS_LIST.Count == 1);
                SetTurretLevelNumber(GameScene.CURR_ROOM_TYPE_GUNS_LIST[curr_level]);
            }
        }
        public void SetTurretLevelNumber(int number)
        {
            turret_.CurrTurretNumber = number;
        }
        /// <summary>
        /// Returns the index into the bet list, not the bet amount itself.
        /// </summary>
        public int GetCurrTurretLevel
        {
            get
            {
                return curr_level;
            }
        }
        public int GetCurrTurretSkinLevel
        {
            get
            {
                return turret_.CurrSkinLevel;
            }
        }
        public TurretSkin.TurretType GetCurrTurretSkinType
        {
            get
            {
                return turret_.CurrTurretType;
            }
        }
        //直接以level增减 否则使用TurretRank
        public void AddLevel(GameObject go)
        {
            ChangeTurretLevel(true, true, true);
        }
        public void MinusLevel(GameObject go)
        {
            ChangeTurretLevel(false, true, true);
        }
        /// <summary>
        /// Acts only for the local seat. The sound and the button effect play even when the level
        /// is already at a limit and does not change. Example with rank 1: a next bet of 1500 is
        /// allowed, but a next bet of 2000 is not.
        /// </summary>
        void ChangeTurretLevel(bool add, bool playsound, bool playeffect)
        {
            if (player_manager_.MECHAIRID == info_.PlayerChairID)
            {
                if (add)
                {
                    var guid_list_count = GameScene.CURR_ROOM_TYPE_GUNS_LIST.Count;
                    if (curr_level < guid_list_count - 1)
                    {
                        if (GameScene.game_mode_ == GameInfo.Mode.ROOM_TYPE_THOUSAND || GameScene.game_mode_ == GameInfo.Mode.ROOM_TYPE_PEARL_TABLE)
                        {
                            // Raising the level in those rooms needs the next bet to be below
                            // (TurretRank + 1) * 1000.
                            if (GameScene.CURR_ROOM_TYPE_GUNS_LIST[curr_level + 1] < (TurretRank + 1) * 1000)
                            {
                                curr_level++;
                                // The level was already raised above; assigning it again through
                                // SetPlayerLevel is what refreshes the skin and the bet number.
                                SetPlayerLevel = curr_level;
                            }
                        }
                        else
                        {
                            curr_level++;
                            SetPlayerLevel = curr_level;
                        }
                    }
                }
                else
                {
                    // Lowering has no rank check and stops at level 0.
                    if (curr_level > 0)
                    {
                        curr_level--;
                        SetPlayerLevel = curr_level;
                    }
                }
                if (playsound)
                {
                    GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);
                }
                if (playeffect)
                    EffectManager.PlayEffect(EffectType.Level_Button, turret_.GetTurretPos());
            }
        }

        /// <summary>
        /// Matching bullets are gathered first and removed afterwards, because removing them while
        /// looping over the list would shift the indices. Remote bullets all carry
        /// CMDFish.Invalid_ID, so that id removes every one of them. bullet_num is not changed
        /// here; FreeBullet does that.
        /// </summary>
        public void PlayExplosion(string bullet_id)
        {
            List<Bullet> tempList = new List<Bullet>();
            for (int i = 0; i < bullets_vector_.Count; i++)
            {
                if (string.Equals(bullet_id, bullets_vector_[i].bullet_id()))
                {
                    tempList.Add(bullets_vector_[i]);
                }
            }
            for (int i = 0; i < tempList.Count; i++)
            {
                Destroy(tempList[i].gameObject);
                bullets_vector_.Remove(tempList[i]);
            }
            tempList.Clear();
        }

        /// <summary>
        /// Input is ignored while the power gauge is firing. The wrapped angle is used only to
        /// check the seat's allowed half-turn; the turret is turned to the unwrapped touch_angle.
        /// </summary>
        public bool TouchInputPos(Vector2 pos)
        {
            if (turret_.GetPowerGaugeIsFire() == false)
            {
                // Angles are fixed-point with 5760 units per full turn (16 per degree, as 90
                // degrees is MathFix.DegreesToFix(90)); the angle is offset by ANGLE_SWEEK and
                // then wrapped into 0..5759.
                int touch_angle = MathFix.Angle(turret_pos.x, turret_pos.y, pos.x, pos.y) + PlayerManager.ANGLE_SWEEK;
                int angle = -touch_angle + PlayerManager.ANGLE_SWEEK;
                if (angle < 0)
                {
                    angle += 5760;
                }
                else if (angle >= 5760)
                {
                    angle -= 5760;
                }
                // Maps the chair id to the screen view that decides which half-turn this seat may
                // aim into.
                int view = PlayerManager.SwitchView(PlayerChairID);

                // Seats in views 0 and 1 may only aim into the upper half-turn (0..2880) and seats
                // in views 2 and 3 into the lower one; a target outside the seat's half is
                // rejected and false is returned.
                if ((view >= 2 && angle > 2880 && angle < 5760) ||
                    (view < 2 && angle > 0 && angle < 2880))
                {
                    SetTurretAngle(touch_angle);

                    return true;
                }
            }
            return false;
        }
        void CloseBox(SelectMessageBox box, bool b, object[] objs)
        {
            if (b) // 是充值金币
            {
                GlobalUI.instance.OpenCommonalityStore(StoreTag.Money);
            }
            box.Destroy();
        }
        /// <summary>
        /// Entry point for a manual shot by the local seat. The early return below also blocks
        /// normal fire while a full gauge is already being spent.
        /// </summary>
        public void ProcessInputFire()
        {
            // A full power gauge or bullet_max live bullets blocks normal firing; the full gauge
            // is instead spent on one power shot, and the server is told only once the turret
            // reports the power fire has actually begun.
            if (turret_.GetPowerFull() || bullet_num >= bullet_max)
            {
                if (turret_.GetPowerFull() && turret_.GetPowerGaugeIsFire() == false)
                {
                    // This starts the power shot locally; whether the server is told depends on
                    // the turret's state right after this call.
                    NetFinalFire(curr_angle_, false);
                    if (turret_.GetPowerGaugeIsFire())
                    {
                        if (GameScene.Instance.gamescene_type != GameSceneType.Treasure)
                        {
                            int send_angle = MathFix.FixToDegrees(PlayerManager.SendSwicthViewAngle(PlayerChairID, curr_angle_ - PlayerManager.ANGLE_SWEEK));
                            GameScene.Instance.SendData(send_angle.ToString(), (ushort)C2SCMD_FISH.POWERGAUCE_USE_GUN);
                        }
                        GlobalObject.instance.PlaySound(SoundGroupType.Fire, 5);
                    }
                }
                return;
            }
            // In test mode shots are fired without checking or deducting coins; SendData also
            // returns early in test mode, so nothing reaches the server.
            if (GlobalObject.isTest)
            {
                if (IsRage())
                {
                    RigeFire(curr_angle_, curr_level, MyMath.ConvertToUI(turret_.GetTurretFirePos()), GuideType.None);
                    GlobalObject.instance.PlaySound(SoundGroupType.Fire, 0);
                }
                else
                {
                    if (turret_.CurrTurretType == TurretSkin.TurretType.DianCiPao)
                    {
                        JiGuangPaoFire(curr_angle_, true);
                    }
                    else
                    {
                        Fire(curr_angle_, curr_level, MyMath.ConvertToUI(turret_.GetTurretFirePos()), null);
                    }
                }
            }
            else if (CheckMoney(true))
            {
                StartFire();
            }
        }
        /// <summary>
        /// A guide other than None is passed on to the bullets and suppresses every server message
        /// on this path.
        /// </summary>
        public void StartFire(GuideType guide = GuideType.None)
        {
            if (IsRage())
            {
                // These three turret types also notify the server with the current angle on every
                // manual shot, rage or not; guided shots and the Treasure scene skip the message.
                if (turret_.CurrTurretType == TurretSkin.TurretType.DianCiPao
                    || turret_.CurrTurretType == TurretSkin.TurretType.SanGuanPao
                    || turret_.CurrTurretType == TurretSkin.TurretType.ShouLijian)
                {
                    if (GameScene.Instance.gamescene_type != GameSceneType.Treasure && guide == GuideType.None)
                    {
                        int send_angle = MathFix.FixToDegrees(PlayerManager.SendSwicthViewAngle(PlayerChairID, curr_angle_ - PlayerManager.ANGLE_SWEEK));
                        GameScene.Instance.SendData(send_angle.ToString(), (ushort)C2SCMD_FISH.JIGUANGPAO_TIMEOUT);
                    }
                }
                RigeFire(curr_angle_, curr_level, MyMath.ConvertToUI(turret_.GetTurretFirePos()), guide);
                GlobalObject.instance.PlaySound(SoundGroupType.Fire, 0);
            }
            else
            {
                if (turret_.CurrTurretType == TurretSkin.TurretType.DianCiPao
                    || turret_.CurrTurretType == TurretSkin.TurretType.SanGuanPao
                    || turret_.CurrTurretType == TurretSkin.TurretType.ShouLijian)
                {
                    if (guide == GuideType.None && GameScene.Instance.gamescene_type != GameSceneType.Treasure)
                    {
                        int send_angle = MathFix.FixToDegrees(PlayerManager.SendSwicthViewAngle(PlayerChairID, curr_angle_ - PlayerManager.ANGLE_SWEEK));
                        GameScene.Instance.SendData(send_angle.ToString(), (ushort)C2SCMD_FISH.JIGUANGPAO_TIMEOUT);
                    }
                }
                if (turret_.CurrTurretType == TurretSkin.TurretType.DianCiPao)
                {
                    JiGuangPaoFire(curr_angle_, true, guide);
                }
                else
                {
                    Fire(curr_angle_, curr_level, MyMath.ConvertToUI(turret_.GetTurretFirePos()), null, guide);
                }
                // The fire sound index depends on the turret type; rage shots above always use
                // index 0.
                if (turret_.CurrTurretType == TurretSkin.TurretType.DianCiPao)
                {
                    GlobalObject.instance.PlaySound(SoundGroupType.Fire, 1);
                }
                else if (turret_.CurrTurretType == TurretSkin.TurretType.ShouLijian)
                {
                    GlobalObject.instance.PlaySound(SoundGroupType.Fire, 2);
                }
                else if (turret_.CurrTurretType == TurretSkin.TurretType.JiGuangPao)
                {
                    GlobalObject.instance.PlaySound(SoundGroupType.Fire, 3);
                }
                else
                {
                    GlobalObject.instance.PlaySound(SoundGroupType.Fire, 0);
                }
            }
        }
        /// <summary>
        /// SanGuanPao fires a three-bullet spread and every other turret fires one bullet. This
        /// count sets both the cost of a shot and the spread in Fire and RigeFire.
        /// </summary>
        int FireBulletNum()
        {
            return (turret_.CurrTurretType == TurretSkin.TurretType.SanGuanPao) ? 3 : 1;
        }
        public int GetScore()
        {
            return info_.GetScore();
        }

        /// <summary>
        /// Cost of a shot is bet * bullets, doubled in rage. Example: bet 100, SanGuanPao, rage
        /// gives 100 * 3 * 2 = 600, so a score of 1000 leaves 400, which becomes the new score.
        /// Test mode and the Treasure scene return true with no charge. Other seats, which call
        /// this with false, never change level here; if they cannot pay, the broke animation plays
        /// and false is returned.
        /// </summary>
        public bool CheckMoney(bool text_prompt)
        {
            // 本地判断钱是否足够
            int money = IsRage() ? (info_.GetScore() - (GameScene.CURR_ROOM_TYPE_GUNS_LIST[curr_level] * FireBulletNum() * 2)) : (info_.GetScore() - (GameScene.CURR_ROOM_TYPE_GUNS_LIST[curr_level] * FireBulletNum()));
            if (!GlobalObject.isTest && (GameScene.Instance.gamescene_type != GameSceneType.Treasure))
            {
                if (money < 0)
                {
                    if (PlayerChairID == PlayerManager.instance.MECHAIRID) // 金币不足
                    {
                        // When the local player cannot pay, the bet is stepped down one level and
                        // the check is retried, recursing until it is affordable or level 0 is
                        // reached; at level 0 auto-fire is closed and the broke prompt shows.
                        if (curr_level > 0)
                        {
                            // 降炮
                            ChangeTurretLevel(false, false, false);
                            try
                            {
                                return CheckMoney(text_prompt);
                            }
                            catch
                            {
                                // If the broke animation is already showing, BrokeAnimEnd is
                                // called directly so the subsidy view still opens for the local
                                // player.
                                if (!PlayBrokeAnim()) { BrokeAnimEnd(); }
                                return false;
                            }
                        }
                        else
                        {
                            GameScene.Instance.OnCloseAutoFire();
                        }

                    }

                    if (!PlayBrokeAnim()) { BrokeAnimEnd(); }
                    return false;
                }
                // With prompts on, the local player is stopped and sent to a tutorial once the
                // score exceeds max_score; only practice mode past the newbie step with GetNewBee
                // == 0 sets a real cap (50000).
                if (text_prompt)
                {
                    // Int32.MaxValue means no cap, since an int score can never be above it.
                    int max_score = Int32.MaxValue;
                    switch (GlobalObject.instance.GameMode)
                    {
                        case GameInfo.Mode.ROOM_TYPE_PRACTISE:
                            if (GlobalUI.instance.GetNewBee == 0)
                            {
                                if (GlobalUI.instance.NewbeeState >= NewbieManager.newbieStep.cananuncher)
                                    max_score = 50000;
                                else
                                    max_score = Int32.MaxValue;
                            }
                            else
                                max_score = Int32.MaxValue;
                            break;
                        case GameInfo.Mode.ROOM_TYPE_NORMAL:
                            max_score = Int32.MaxValue;
                            break;
                        case GameInfo.Mode.ROOM_TYPE_THOUSAND:
                            max_score = Int32.MaxValue;
                            break;
                        case GameInfo.Mode.ROOM_TYPE_10000:
                            max_score = Int32.MaxValue;
                            break;
                    }
                    if (info_.GetScore() > max_score && PlayerChairID == PlayerManager.instance.MECHAIRID)
                    {
                        GameScene.Instance.OnCloseAutoFire();
                        TutorialUIManager.HideAll();
                        TutorialUIManager.ShowTutorialBack(GameScene.Instance.OnTutorialCallBack, TutorialType.GMTM, 0);
                        return false;
                    }
                }
                // A non-rage DianCiPao shot deducts only on the silent path (text_prompt false);
                // the prompted manual path leaves the score unchanged here.
                if (!IsRage() && GetCurrTurretSkinType == TurretSkin.TurretType.DianCiPao)
                {
                    if (!text_prompt)
                    {
                        SetPlayerScore(money);
                    }
                }
                else
                {
                    SetPlayerScore(money);
                }
            }
            return true;
        }
        /// <summary>
        /// Builds and sends the FIRE packet for one bullet. Test mode returns before anything is
        /// built, and in the Treasure scene the packet is built but not sent.
        /// </summary>
        void SendData(int angle, string bullet_id, int level)
        {
            if (GlobalObject.isTest)
            {
                return;
            }
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                using (System.IO.BinaryWriter write = new System.IO.BinaryWriter(stream))
                {
                    // Fire packet layout: one byte for the level (values above 255 are truncated),
                    // the raw UTF-8 bullet id with no length prefix, then the angle in degrees as
                    // a big-endian 16-bit value.
                    write.Write((byte)level);
                    byte[] _idBytes = System.Text.Encoding.UTF8.GetBytes(bullet_id);
                    write.Write(_idBytes);
                    ushort uAngle = (ushort)MathFix.FixToDegrees(PlayerManager.SendSwicthViewAngle(PlayerChairID, angle - PlayerManager.ANGLE_SWEEK));
                    // BinaryWriter writes little-endian, so the value is byte-swapped first to
                    // land on the wire in network order.
                    write.Write(System.Net.IPAddress.HostToNetworkOrder((System.Int16)uAngle));
                    write.Flush();
                    if (GameScene.Instance.gamescene_type != GameSceneType.Treasure)
                        GameScene.Instance.SendData(stream.ToArray(), (ushort)C2SCMD_FISH.FIRE);
                }
            }
        }
        /// <summary>
        /// 弹射炮弹射
        /// </summary>
        /// <param name="data"></param>
        public void EjectionFireBullet(Bullet.EjectionData data)
        {
            if (CheckMoney(false))
            {
                Fire(data.angle, curr_level, data.center, data);
            }
        }

        /// <summary>
        /// 集束炮弹下落
        /// </summary>
        /// <param name="bullet_id"></param>
        public void JiGuangFireBullet(string bullet_id, GuideType guide)
        {
            if (PlayerChairID == PlayerManager.instance.MECHAIRID)
                PlayerManager.isFire = true;
            if (guide == GuideType.None)
            {
                SendData(curr_angle_, bullet_id, curr_level);
            }
        }
        /// <summary>
        /// 其他人发射
        /// </summary>
        /// <param name="angle"></param>
        /// <param name="type"></param>
        public void NetOtherFire(int angle, int type, bool Netdata = true)
        {
            if (CheckMoney(false) == false)
            {
                return;
            }
            // Remote shots use the bet level received from the server, clamped by InitPlayerLevel
            // to the seat's turret rank in rank-limited rooms.
            InitPlayerLevel = type;
            Vector2 pos = MyMath.ConvertToUI(turret_.GetTurretFirePos());
            Fire(angle, type, pos, null);
        }
        public void NetOtherRigeFire(int angle, int type, bool Netdata = true)
        {
            if (CheckMoney(false) == false)
            {
                return;
            }
            InitPlayerLevel = type;
            Vector2 pos = MyMath.ConvertToUI(turret_.GetTurretFirePos());
            RigeFire(angle, type, pos);
        }
        /// <summary>
        /// Turns the turret, stores the power data, and starts the turret's power-fire sequence;
        /// atonce_play is handed straight to the turret.
        /// </summary>
        public void NetFinalFire(int angle, bool atonce_play)
        {
            SetTurretAngle(angle);
            powergauge.PowerData power_data = new powergauge.PowerData();//发给服务器的炮筒积满发射数据
            power_data.chair_id = PlayerChairID;
            power_data.player_id = this.PlayerUserID;
            // The server-facing angle is shifted by 1440 units, a quarter turn.
            power_data.angle = angle + 1440;
            turret_.SetPowerData(power_data);//发给服务器的炮筒积满发射数据
            turret_.PowerBebinFire(5, atonce_play);//客户端同步他人的客户端本地表现
        }
        /// <summary>
        /// The laser's final position comes from DianCiPao6's hit point. The power data is handed
        /// to power_fun only when hit_test is true and a callback was registered.
        /// </summary>
        public void JiGuangPaoFire(int angle, bool hit_test, GuideType type = GuideType.None)
        {
            SetTurretAngle(angle);
            powergauge.PowerData power_data = new powergauge.PowerData();//发给服务器的炮筒积满发射数据
            power_data.chair_id = PlayerChairID;
            power_data.player_id = this.PlayerUserID;
            power_data.angle = angle + 1440;
            power_data.bounding_count = 16;
            power_data.bounding_radius = 30;
            power_data.guide_fish = type;
            power_data.final_pos = MyMath.ConvertToUI(DianCiPao6.GetHitPos());
            // The laser effect is shown for 0.2 s and then hidden by JiGuangPaoFireEnd through
            // power_timer.
            power_timer.ResumeTimer(JiGuangPaoFireEnd, 0.2f);
            if (hit_test && power_fun != null)
            {
                power_fun(power_data);//发给服务器的速射炮即时发射
            }
            if (DianCiPao6)
            {
                DianCiPao6.SetParticleSystem(MagicLight.MagicMode.DianCiPao);
                DianCiPao6.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Stops the timer and hides the laser; it is the timer callback and is also called once
        /// from Init.
        /// </summary>
        void JiGuangPaoFireEnd()
        {
            power_timer.TimerEnabled = false;
            if (DianCiPao6)
            {
                DianCiPao6.gameObject.SetActive(false);
            }
        }
        // 发射
        void Fire(int angle, int type, Vector2 pos, Bullet.EjectionData data, GuideType guide = GuideType.None)
        {
            if (data == null)
            {
                turret_.Play();
                if (GetCurrTurretSkinType != TurretSkin.TurretType.JiGuangPao)
                    this.turret_.PlayFireAnim();
                SetTurretAngle(angle);
            }
            // Bullet speed is GetBulletSpeed(100) times the kind's speed factor.
            BulletKind bullet_kind = GameConfig.GetBulletKind();
            BulletConfig config = GameConfig.GetBulletfig(bullet_kind);
            float speed = GameConfig.GetBulletSpeed(100) * config.speed;
            string fish_id = FishManager.Instance.GetLockFishid(PlayerChairID);
            // The locked fish id is used only while the lock flag is set; otherwise bullets are
            // unguided.
            if (is_lock_state == false)
            {
                fish_id = string.Empty;
            }
            // This local bullet_num (bullets per shot) shadows the field counting live bullets.
            int bullet_num = FireBulletNum();
            int temp_angle = angle;
            int relative_angle_1 = 600;
            if (bullet_num > 1)
            {
                // Spread step: 600 units divided by half the extra bullets. For SanGuanPao, 3
                // bullets give 600 / 1 = 600 units (37.5 degrees) each side of the aim.
                relative_angle_1 = relative_angle_1 / ((bullet_num - 1) / 2);
            }
            for (int i = 0; i < bullet_num; ++i)
            {
                // Only the first bullet of a spread carries the locked fish id; side bullets fly
                // free.
                if (i != 0)
                {
                    fish_id = string.Empty;
                }
                if ((i != 0) && (i % 2 == 0))
                {
                    // Even indices go to the positive side of the aim and odd indices to the
                    // negative side, so with three bullets they go centre, -600, +600.
                    temp_angle = angle + (relative_angle_1 * (bullet_num / 2));
                }
                else if ((i != 0) && (i % 2 != 0))
                {
                    temp_angle = angle - (relative_angle_1 * ((bullet_num - 1) / 2));
                }
                // CreateBullet gets both the turret's angle and this bullet's own angle; the first
                // is what the FIRE packet carries.
                CreateBullet(angle, temp_angle, pos, type, config, bullet_kind, speed, fish_id, data, guide);

            }
        }
        // 宙狂化疯时发射的子弹
        void RigeFire(int angle, int type, Vector2 pos, GuideType guide = GuideType.None)
        {
            turret_.Play();
            turret_.PlayFireAnim();
            SetTurretAngle(angle);
            BulletKind bullet_kind = GameConfig.GetBulletKind();
            BulletConfig config = GameConfig.GetBulletfig(bullet_kind);
            float speed = GameConfig.GetBulletSpeed(100) * config.speed;
            string fish_id = FishManager.Instance.GetLockFishid(PlayerChairID);
            if (is_lock_state == false)
            {
                fish_id = string.Empty;
            }
            int bullet_num = FireBulletNum();
            int temp_angle = angle;
            int relative_angle = 600;
            if (bullet_num > 1)
            {
                relative_angle = relative_angle / ((bullet_num - 1) / 2);
            }
            for (int i = 0; i < bullet_num; ++i)
            {
                if (i != 0)
                {
                    fish_id = string.Empty;
                }
                if ((i != 0) && (i % 2 == 0))
                {
                    temp_angle = angle + (relative_angle * (bullet_num / 2));
                }
                else if ((i != 0) && (i % 2 != 0))
                {
                    temp_angle = angle - (relative_angle * ((bullet_num - 1) / 2));
                }
                // In rage only the first bullet keeps the guide type.
                GuideType temp_guide_fish = (i == 0 && guide != GuideType.None) ? guide : GuideType.None;

                CreateBullet(angle, temp_angle, pos, type, config, bullet_kind, speed, fish_id, null, temp_guide_fish, true);
            }
        }
        //创建子弹
        void CreateBullet(int turret_fire_angle, int temp_angle, Vector2 fire_pos, int type, BulletConfig bullet_config, BulletKind bullet_kind, float speed, string fish_id, Bullet.EjectionData data, GuideType guide, bool rage = false)
        {
            if (GetCurrTurretSkinType == TurretSkin.TurretType.JiaTelin && rage == false)
            {
                // JiaTelin shots alternate 15 UI units left and right of the muzzle on every
                // non-rage bullet.
                jiatelin_left = !jiatelin_left;
                if (jiatelin_left)
                {
                    fire_pos.x -= 15;
                }
                else if (!jiatelin_left)
                {
                    fire_pos.x += 15;
                }
            }
            Bullet bullet = BulletManager.Instance.Fire(this, turret_fire_angle, fire_pos, temp_angle,
                bullet_kind, bullet_config.bounding_radius, info_.PlayerChairID, speed, fish_id, FishManager.Instance.GetFishAction(fish_id.GetHashCode()), guide, rage);
            bullet.chair_id = PlayerChairID;
            bullet.player_id = this.PlayerUserID;
            // Kept in bullets_vector_ so that PlayExplosion can find and destroy the bullet by its
            // id.
            bullets_vector_.Add(bullet);
            // Every bullet counts towards bullet_max until FreeBullet lowers the count again; the
            // count never drops below zero.
            this.bullet_num++;
            string bullet_id = CMDFish.Invalid_ID;
            // Only the local seat makes bullet ids, each from the last one used, and sends the
            // shot; remote bullets keep CMDFish.Invalid_ID.
            if (PlayerChairID == PlayerManager.instance.MECHAIRID)
            {
                // The id counter PlayerManager.bullet_pre_use_id is static and shared, so each
                // local bullet takes the id after the previous one whatever seat object fired it.
                bullet_id = IDUtil.nextID26x26(PlayerManager.bullet_pre_use_id);
                PlayerManager.bullet_pre_use_id = bullet_id;
                if (guide == GuideType.None)
                {
                    // Ejection bullets report the turret's current angle, not the bounce angle.
                    SendData(data != null ? curr_angle_ : turret_fire_angle, bullet_id, curr_level);
                }
            }

            // The id is set after the packet is sent, so the packet and the bullet carry the same
            // value.
            bullet.set_bullet_id(bullet_id);
            bullet.TurretType = turret_.CurrTurretType;
            bullet.PlayBulletAnim();
            if (data != null)
            {
                bullet.SetEjectionData(data);
            }

            TestTool.Log("tag_playermgr", this.PlayerChairID + "---Fire()---bullet_id=" + bullet_id
                                      + "---angle=" + temp_angle + "---type=" + type + "---fish_id= " + fish_id + "--bullet."
                                      + "TurretType=" + bullet.TurretType);
        }

        //设置炮口角度
        public void SetTurretAngle(int angle)
        {
            // 同步角度跟位置
            curr_angle_ = angle;
            Vector3 r = Vector3.zero;
            r.z = MathFix.FixToUnity(angle);
            turret_.SetTurretAngle(r);
        }
        // 设置点击开火节点是否可用
        public void SetBtnState(bool isActive)
        {
            turret_.SetBtnState(isActive);
            turret_.SetPowerGaugeState(isActive);
            info_.ShowMeOrOther(isActive);

        }
        public bool isBtnActiveSelf()
        {
            return turret_.isBtnActiveSelf();
        }
        //播放金币吃动画
        public void PlayCoinAnim()
        {
            info_.PlayCoinAnim();
        }
        public void PlayCouponAnim()
        {
            info_.PlayCouponAnim();
        }

        public void ItemSkillActive(string id)
        {
            if (items.item_skill)
            {
                items.item_skill.gameObject.SetActive(true);
                items.item_skill.SetSkill(id);
            }
        }
        public void SetPlayerIcon(string icon)
        {
            info_.SetPlayerIcon(icon);
        }

        /// <summary>
        /// Payload is "level|degrees", for example "3|45" for bet level 3 aimed at 45 degrees after
        /// the view conversion.
        /// </summary>
        public void SendOnAutoFireData()
        {
            TestTool.LogWarning("tag_playermgr", "SendOnAutoFireData---------curr_angle_ =" + curr_angle_);
            string send_data = curr_level.ToString() + "|" + MathFix.FixToDegrees(PlayerManager.SendSwicthViewAngle(PlayerChairID, curr_angle_ - PlayerManager.ANGLE_SWEEK)).ToString();
            if (GameScene.Instance.gamescene_type != GameSceneType.Treasure)
                GameScene.Instance.SendData(send_data, (ushort)C2SCMD_FISH.AUTOFIRE_ON);
        }

        public void SendOffAutoFire()
        {
            if (GameScene.Instance.gamescene_type != GameSceneType.Treasure)
                GameScene.Instance.SendData(string.Empty, (ushort)C2SCMD_FISH.AUTOFIRE_OFF);
        }

        /// <summary>
        /// When auto_on is true, the angle argument is applied to the turret, so a caller turning
        /// auto-fire on should pass one. A negative level keeps the current bet level.
        /// </summary>
        public void AutoFire(bool auto_on, int level = -1, int angle = -1)
        {
            SetAutoFire(auto_on);
            if (auto_on)
            {
                SetTurretAngle(angle);
            }
            if (level >= 0)
            {
                InitPlayerLevel = level;
            }
        }
        /// <summary>
        /// Unlocking also hides the local lock hint and drops the seat's lock in FishManager;
        /// locking only sets the flag, and the target is chosen elsewhere.
        /// </summary>
        public void SetLockState(bool islock)
        {
            TestTool.LogWarning("tag_playermgr", "SetLockState()----islock= " + islock);
            is_lock_state = islock;
            if (islock == false)
            {
                if (isMe())
                {
                    view_hint.ShowHint(PlayerHintView.PlayerHintType.lock_hint, false);
                }
                FishManager.Instance.CancelLock(this.PlayerChairID);
            }
        }
        //强制修改角度
        public void RotateLeft()
        {
            float angle = turret_.GetTurretAngle();
            UnityEngine.Debug.Log("ChairID: " + info_.PlayerChairID + ": " + angle);
            float afterChange = 0;
            int view = PlayerManager.SwitchView(PlayerChairID);
            {
                if (view == 0 || view == 1)
                {
                    afterChange = angle + PlayerManager.Rotate_Delta_Degree;
                    if (afterChange <= 90 || afterChange >= 270)
                        SetTurretAngleDegree(afterChange);
                }
                else
                {
                    afterChange = angle - PlayerManager.Rotate_Delta_Degree;
                    if (afterChange >= 90 && afterChange <= 270)
                        SetTurretAngleDegree(afterChange);
                }
            }
            UnityEngine.Debug.Log("ChairID:" + info_.PlayerChairID + ", afterChange: " + afterChange);
        }
        //强制修改角度
        public void RotateRight()
        {
            float angle = turret_.GetTurretAngle();
            UnityEngine.Debug.Log("ChairID: " + info_.PlayerChairID + ": " + angle);
            float afterChange = 0;
            int view = PlayerManager.SwitchView(PlayerChairID);
            {
                if (view == 0 || view == 1)
                {
                    afterChange = angle - PlayerManager.Rotate_Delta_Degree;
                    if (afterChange < 0)
                    {
                        afterChange = 360 + afterChange;
                    }
                    if (afterChange >= 270 || afterChange <= 90)
                        SetTurretAngleDegree(afterChange);
                }
                else
                {
                    afterChange = angle + PlayerManager.Rotate_Delta_Degree;
                    if (afterChange <= 270 && afterChange >= 90)
                    {
                        // This angle is overwritten at once by SetTurretAngleDegree on the next
                        // line.
                        SetTurretAngle(5000);
                        SetTurretAngleDegree(afterChange);
                    }
                }
            }
            UnityEngine.Debug.Log("ChairID:" + info_.PlayerChairID + ",afterChange: " + afterChange);
        }
        public bool IsLock()
        {
            return is_lock_state;
        }
        /// <summary>
        /// Rage also sets the lock: entering rage locks and asks PlayerManager to resume the last
        /// locked fish, and leaving rage unlocks, which cancels the lock.
        /// </summary>
        public void SetRageState(bool is_rage)
        {
            SetLockState(is_rage);
            if (is_rage)
            {
                PlayerManager.instance.ContinueFireLastLockedFish();
            }
            this.is_rige_state = is_rage;
        }
        public bool IsRage()
        {
            return is_rige_state;
        }
        public void SetAutoFire(bool auto_fire)
        {
            this.is_auto_fire = auto_fire;
        }
        /// <summary>
        /// Unlike SetLockAutoFireState, this sends nothing to the server.
        /// </summary>
        public void SetAutoState(bool is_auto)
        {
            is_auto_fire_state = is_auto;
            // Auto-fire stays on while either manual auto or lock auto-fire is set.
            is_auto_fire = is_auto_fire_state | is_lock_auto_fire_state;
        }
        public void SetTurretAngleDegree(float rotateAngleDegree)
        {
            curr_angle_ = MathFix.UnityToFix(rotateAngleDegree);
            Vector3 r = Vector3.zero;
            r.z = rotateAngleDegree;
            turret_.SetTurretAngle(r);
        }
        public void SetLockAutoFireState(bool is_lock_auto)
        {
            is_lock_auto_fire_state = is_lock_auto;
            is_auto_fire = is_auto_fire_state | is_lock_auto_fire_state;
            {
                // Every change of the lock auto state is reported to the server, even when the
                // combined auto flag does not change.
                if (is_auto_fire)
                    PlayerManager.instance.SendAutoFire(C2SCMD_FISH.AUTOFIRE_ON);
                else
                    PlayerManager.instance.SendAutoFire(C2SCMD_FISH.AUTOFIRE_OFF);
            }
        }
        public bool IsAuto()
        {
            return is_auto_fire;
        }
        /// <summary>
        /// Called as bullets end, so a seat can fire again once below bullet_max.
        /// </summary>
        public void FreeBullet()
        {
            if (this.bullet_num > 0)
            {
                this.bullet_num--;
            }
        }
        //锁定鱼方向并瞄准它
        public void LockFishDirection()
        {
            try
            {
                Vector2 fish_pos = Vector2.zero;
                if (FishManager.Instance.GetLockFishPosition(PlayerChairID, ref fish_pos))
                {
                    if (TouchInputPos(fish_pos) == false)
                    {
                        FishManager.Instance.CancelLock(this.PlayerChairID);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Drawn from turret_pos to the fish; nothing is drawn for an empty seat.
        /// </summary>
        public void LockLineShow(Vector2 fish_pos)
        {
            if (PlayerChairID != -1)
            {
                lock_line.Show(turret_pos, fish_pos);
            }
        }

        public void LockLineHide()
        {
            if (PlayerChairID != -1)
            {
                lock_line.Hide();
            }
        }

        public void SetLockLineFlag(bool me)
        {
            lock_line.SetLockFlag(me);
        }

        public bool isMe()
        {
            return PlayerChairID == PlayerManager.instance.MECHAIRID;
        }
        public Transform GetTurretTransform()
        {
            return turret_.GetTurretTransform();
        }

        /// <summary>
        /// Changes only the skin level taken from the id; the bet level is kept.
        /// </summary>
        public void ChangeTurretSkin(string turret_id)
        {
            items.ShowBeidong(turret_id);
            turret_.CurrSkinLevel = GetTurretLevel(turret_id);
            turret_.SetTurretSkin(curr_level, GameScene.CURR_ROOM_TYPE_GUNS_LIST.Count == 1);
        }
        /// <summary>
        /// "p0" to "p7" map to levels 0 to 7; null, empty and unknown ids give 0.
        /// </summary>
        int GetTurretLevel(string turret_id)
        {
            int level = 0;
            if (string.IsNullOrEmpty(turret_id) || turret_id.Equals("p0"))
            {
                level = 0;
            }
            else if (string.IsNullOrEmpty(turret_id) || turret_id.Equals("p1"))
            {
                level = 1;
            }
            else if (turret_id.Equals("p2"))
            {
                level = 2;
            }
            else if (turret_id.Equals("p3"))
            {
                level = 3;
            }
            else if (turret_id.Equals("p4"))
            {
                level = 4;
            }
            else if (turret_id.Equals("p5"))
            {
                level = 5;
            }
            else if (turret_id.Equals("p6"))
            {
                level = 6;
            }
            else if (turret_id.Equals("p7"))
            {
                level = 7;
            }
            return level;
        }

        void OpenTurretSkinManager(GameObject go)
        {
            if (fun != null)
            {
                fun(PlayerChairID);
            }
        }

        public void SetVipData(VIPType type)
        {
            info_.SetVipData(type);
        }
        public void SetGuizuData(int rich)
        {
            e8_rich = rich;
            info_.SetGuizuData(rich);
        }
        /// <summary>
        /// The current level is not re-checked here; the new rank takes effect at the next
        /// InitPlayerLevel or ChangeTurretLevel.
        /// </summary>
        public void SetTurretRank(int turret_rank)
        {
            this.TurretRank = turret_rank;
            info_.SetTurretRank(TurretRank);
        }

        /// <summary>
        /// Sends the same power-gauge use message as ProcessInputFire, with the current aim
        /// converted to degrees for this seat's view.
        /// </summary>
        public void FinalFire()
        {
            int send_angle = MathFix.FixToDegrees(PlayerManager.SendSwicthViewAngle(PlayerChairID, curr_angle_ - PlayerManager.ANGLE_SWEEK));
            if (GameScene.Instance.gamescene_type != GameSceneType.Treasure)
                GameScene.Instance.SendData(send_angle.ToString(), (ushort)C2SCMD_FISH.POWERGAUCE_USE_GUN);
        }
        public void SetPower(int power, int power_tatol)
        {
            turret_.SetPower(power, power_tatol);
        }
        public void ResetPower()
        {
            turret_.ResetPower();
        }

        /// <summary>
        /// Result is the turret's fire speed times the bullet kind's fire interval. Outside rage
        /// the speed follows the skin level, except on the pearl table; in rage it always uses
        /// GetFireSpeed(100).
        /// </summary>
        public float FireSpeed()
        {
            if (!IsRage())
            {
                BulletKind bullet_kind = GameConfig.GetBulletKind();
                BulletConfig config = GameConfig.GetBulletfig(bullet_kind);
                float fire_speed = GameConfig.GetFireSpeed(GetCurrTurretSkinLevel);

                if (GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_PEARL_TABLE)
                {
                    // The pearl table always uses the base fire speed times 1.2, whatever the skin
                    // level.
                    fire_speed = GameConfig.GetFireSpeed(0) * 1.2f;
                }

                fire_speed *= config.fire_interval;
                return fire_speed;
            }
            else
            {
                BulletKind bullet_kind = GameConfig.GetBulletKind();
                BulletConfig config = GameConfig.GetBulletfig(bullet_kind);
                float fire_speed = GameConfig.GetFireSpeed(100);
                fire_speed *= config.fire_interval;
                return fire_speed;
            }
        }

        /// <summary>
        /// 根据得分控制炮的等级  使用场景: 断线重连时
        /// </summary>
        /// <param name="curr_score"></param>
        /// <param name="maxsore"></param>
        public void ResumePlayerLevel(int curr_score, int maxsore)
        {
            // On reconnect the bet goes to the top level when the score reaches maxsore and to
            // level 0 otherwise, still clamped by rank.
            if (curr_score >= maxsore)
            {
                InitPlayerLevel = GameScene.CURR_ROOM_TYPE_GUNS_LIST.Count - 1;
            }
            else
            {
                InitPlayerLevel = 0;
            }
        }
        public Vector3 PlayerIconPosition
        {
            get { return info_.PlayerIconPosition; }
        }
        public void PlayerIcoinFlip(UIBasicSprite.Flip flip)
        {
            info_.SetPlayerIconFlip(flip);
        }

        public void HideTurretEffect()
        {
            turret_.HideTurretEffect();
        }
        public void ShowPlayerHint(string text)
        {
            if (view_hint)
            {
                view_hint.SetText(text);
                view_hint.FadeOut(3);
            }
        }

        /// <summary>
        /// Hands the auto-fire callback to the info panel, which keeps it.
        /// </summary>
        public void RegisterAutoFire(System.Action<GameItemState> fun)
        {
            info_.RegisterAutoFire(fun);
        }
    }
}
