using System;
using UnityEngine;
using com.brabenor.cmd_fish;
using com.brabenor.commonality;
using com.brabenor.commonality.inter;
using com.brabenor.protocol.fish;
using com.brabenor.ui;

namespace com.brabenor.game.fish
{
    /// <summary>
    /// Owns the four seats, indexed by view (0 and 1 at the bottom). A player in chair 2 or 3 sees
    /// the table turned half a turn, so chairs and angles are switched into this client's view.
    /// Each frame it updates every seat and drives the local player's aiming and firing: pointer
    /// or gamepad aim, auto fire, and the lock skill.
    /// </summary>
    public class PlayerManager : MonoBehaviour
    {
        public static PlayerManager instance;
        /// <summary>
        /// Turret angles run a quarter turn ahead of the aim's heading, because the turret sprite
        /// points up at rotation 0.
        /// </summary>
        public const int ANGLE_SWEEK = 1440;
        /// <summary>
        /// Degrees the turret turns per left/right key press.
        /// </summary>
        public const float Rotate_Delta_Degree = 5f;
        /// <summary>
        /// Last bullet id handed out; ids follow one sequence for every shot of this client.
        /// </summary>
        public static string bullet_pre_use_id = CMDFish.Invalid_ID;
        public static bool isFire;

        public Player[] players;
        [NonSerialized]
        public int MECHAIRID = -1;
        float fire_time_;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            foreach (Player player in players)
            {
                player.Init(this, OpenTurretView, FinalFireHit, FinalFull);
                player.RegistJiGuangPao6(JiGuangPaoHit);
            }
        }

        static bool Flipped(int chair_id)
        {
            return chair_id >= 2;
        }

        /// <summary>
        /// View slot of a chair: chairs are swapped across the table when this client sits in
        /// chair 2 or 3, e.g. chair 2 then shows at view 0.
        /// </summary>
        public static int SwitchView(int chair_id)
        {
            if (instance == null || !Flipped(instance.MECHAIRID) || chair_id < 0)
            {
                return chair_id;
            }
            return (chair_id + 2) % 4;
        }

        /// <summary>
        /// Turns an angle between this client's view and the view of chair_id (each side sees the
        /// table from its own chair), wrapped into 0..5759.
        /// </summary>
        public static int SendSwicthViewAngle(int chair_id, int angle)
        {
            if (instance != null && Flipped(instance.MECHAIRID) != Flipped(chair_id))
            {
                angle += 2880;
            }
            return ((angle % 5760) + 5760) % 5760;
        }

        public static int ReceiverSwicthViewAngle(int chair_id, int angle)
        {
            return SendSwicthViewAngle(chair_id, angle);
        }

        /// <summary>
        /// The local player, or null before this client has a seat.
        /// </summary>
        public Player CurrPlayer()
        {
            return MECHAIRID == -1 ? null : players[SwitchView(MECHAIRID)];
        }

        public string CurrPlayerId()
        {
            Player me = CurrPlayer();
            return me != null ? me.PlayerUserID : string.Empty;
        }

        void Update()
        {
            float delta_time = Time.deltaTime;
            foreach (Player player in players)
            {
                player.OnUpdate(delta_time);
            }
            Player me = CurrPlayer();
            if (me == null || GameScene.flag == GameSceneState.Waiting)
            {
                return;
            }
            fire_time_ -= delta_time;
            if (GamePadUtils.IsLeftKeyDown() || GamePadUtils.IsRightKeyDown())
            {
                if (GamePadUtils.IsLeftKeyDown())
                    me.RotateLeft();
                else
                    me.RotateRight();
                // Auto fire elsewhere is simulated from the last angle sent, so it is sent again.
                if (me.IsAuto())
                    me.SendOnAutoFireData();
            }
            bool touch = Input.GetMouseButton(0);
            if (me.IsLock())
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Vector2 pos = MyMath.MouseToNGUIPos(Input.mousePosition);
                    if (FishManager.Instance.LockFish(MECHAIRID, pos.x, pos.y))
                    {
                        SendLockFishData(C2SCMD_FISH.LOCK_ON, FishManager.Instance.GetLockFishid(MECHAIRID));
                        me.SetLockAutoFireState(true);
                    }
                }
                // The lock skill keeps firing: a lost target is replaced by the next fish.
                if (!FishManager.Instance.IsLocked(MECHAIRID))
                {
                    ContinueFireLastLockedFish();
                }
                me.LockFishDirection();
                touch = false;
            }
            else if (touch)
            {
                me.TouchInputPos(MyMath.MouseToNGUIPos(Input.mousePosition));
            }
            if ((touch || me.IsAuto()) && fire_time_ <= 0f)
            {
                fire_time_ = me.FireSpeed();
                me.ProcessInputFire();
            }
        }

        /// <summary>
        /// Aims the local turret at pos and fires once, if the seat may aim there.
        /// </summary>
        public void MeFire(Vector2 pos)
        {
            Player me = CurrPlayer();
            if (me != null && me.TouchInputPos(pos))
            {
                me.ProcessInputFire();
            }
        }

        /// <summary>
        /// Locks the local player back onto the last locked fish, or else the first fish on screen,
        /// tells the server and fires at it automatically.
        /// </summary>
        public void ContinueFireLastLockedFish()
        {
            Player me = CurrPlayer();
            if (me == null)
            {
                return;
            }
            LockFishInfo last = FishManager.Instance.GetLastLockFish();
            bool locked = last != null && FishManager.Instance.SetLockInfo(MECHAIRID, last.fish_id, last.fish_kind);
            if (!locked)
            {
                Fish fish = FishManager.Instance.GetFish();
                locked = fish != null && FishManager.Instance.SetLockInfo(MECHAIRID, fish.fish_id, fish.fish_kind);
            }
            if (locked)
            {
                SendLockFishData(C2SCMD_FISH.LOCK_ON, FishManager.Instance.GetLockFishid(MECHAIRID));
                me.SetLockAutoFireState(true);
            }
        }

        public void SendLockFishData(C2SCMD_FISH cmd, string fish_id)
        {
            if (GameScene.Instance.gamescene_type != GameSceneType.Treasure)
                GameScene.Instance.SendData(fish_id ?? string.Empty, (ushort)cmd);
        }

        public void SendAutoFire(C2SCMD_FISH cmd)
        {
            Player me = CurrPlayer();
            if (me == null)
                return;
            if (cmd == C2SCMD_FISH.AUTOFIRE_ON)
                me.SendOnAutoFireData();
            else
                me.SendOffAutoFire();
        }

        public void SetAndSendAutoFireState(C2SCMD_FISH cmd)
        {
            Player me = CurrPlayer();
            if (me == null)
                return;
            me.SetAutoState(cmd == C2SCMD_FISH.AUTOFIRE_ON);
            SendAutoFire(cmd);
        }

        /// <summary>
        /// A new turret rank (pao_mul counts thousands) re-clamps the local bet level and plays the
        /// rank-up effect when the rank rose.
        /// </summary>
        public void OnSyncTurretRank(SyncTurretRankEvent event_, int pao_mul)
        {
            Player me = CurrPlayer();
            if (me == null || event_ != SyncTurretRankEvent.SyncTurretRank)
            {
                return;
            }
            int rank = pao_mul / 1000;
            bool up = rank > me.TurretRank;
            me.SetTurretRank(rank);
            me.InitPlayerLevel = me.GetCurrTurretLevel;
            if (up)
            {
                me.PlayMatchIn(true);
            }
        }

        void OpenTurretView(int chair_id)
        {
            if (chair_id == MECHAIRID && GameScene.Instance.gamescene_type != GameSceneType.Treasure)
            {
                GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Turret);
            }
        }

        /// <summary>
        /// Each tick of the local full-power shot reports the fish inside the beam.
        /// </summary>
        void FinalFireHit(powergauge.PowerData power_data)
        {
            if (power_data.player_id != CurrPlayerId() || GameScene.Instance.gamescene_type == GameSceneType.Treasure)
            {
                return;
            }
            string fish_ids = FishManager.Instance.FinalFireHitTest(power_data);
            if (!string.IsNullOrEmpty(fish_ids))
            {
                GameScene.Instance.SendData(fish_ids, (ushort)C2SCMD_FISH.V2_FINAL_FIRE_SHOT);
            }
        }

        void JiGuangPaoHit(powergauge.PowerData power_data)
        {
            FishManager.Instance.JiGuangPaoHitTest(power_data, power_data.chair_id == MECHAIRID);
        }

        /// <summary>
        /// 1 means a power shot or drain has ended, so its tutorial hint goes away.
        /// </summary>
        void FinalFull(int state)
        {
            if (state == 1 && TutorialUIManager.CurrTutorialType() == TutorialType.PFE)
            {
                TutorialUIManager.HideAll();
            }
        }
    }
}
