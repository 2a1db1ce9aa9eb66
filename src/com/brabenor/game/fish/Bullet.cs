/*
 * Represents one fired bullet in a fish-shooting scene. Init sets its sprite, tint and
 * net-explosion visuals from the firing player's turret, and a caller then drives it each frame:
 * BulletUpdate for logic and Render for placement. Movement comes from a MyActionInterval supplied
 * through set_action_bullet_move. Render, position and CancelLock all read that action, so it must
 * be set before they run. Status goes from MOVE to EXPLODE to DESTROY; Explode starts a 0.3-second
 * fade, while Destroy jumps straight to DESTROY. Each rebound off a fish is recorded in
 * EjectionData by EjectionTime and handed to the player, who fires a follow-up bullet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.cmd_fish;
using com.brabenor.config;

namespace com.brabenor.game.fish
{
	public class Bullet : UnityEngine.MonoBehaviour
	{
        [SerializeField]
        private UISprite flashlight;
        [SerializeField]
		private UISprite m_bSpriteBullet;
        [SerializeField]
		private UISpriteAnimationExtend rige_explode;
		[SerializeField]
		private Animation m_eSpriteExplode;
        [SerializeField]
        private Animation bullet_anim;
		[SerializeField]
		private Color col_DBDBDBFF;
		[SerializeField]
		private Color col_FFFFFFFF;
		[SerializeField]
		private ExplodeData[] explodes;

		/// <summary>
		/// ALIVE is an alias of MOVE, so the two compare equal.
		/// </summary>
		public enum Status {
			MOVE,
			EXPLODE,
			DESTROY,
			ALIVE = MOVE
		}

		/// <summary>
		/// One configured net sprite. It is shown only when the requested explode type is at least
		/// its own threshold type.
		/// </summary>
		[System.Serializable]
		private class ExplodeData{
			[SerializeField]
			private UISprite explode;
			[SerializeField]
			private ExplodeType type;
			[SerializeField]
			private Color col_A6;
			[SerializeField]
			private Color col_FF;
			[SerializeField]
			private ExplodeTransform[] trans;

			/// <summary>
			/// With a threshold of Two, a request for One hides the sprite, and Two or Three shows
			/// it. The colour is applied whether or not the sprite is visible: fadein picks col_A6,
			/// otherwise col_FF.
			/// </summary>
			public void SetExplode( ExplodeType type, string sprite_name, bool fadein){
				if( explode ){
					Color col = Color.white;
					if( type >= this.type )
					{
						explode.gameObject.SetActive(true);
						explode.spriteName = sprite_name;
						SetExplodeTransform( type );
					}else
					{
						explode.gameObject.SetActive( false );
					}
					if( fadein == true ){
						explode.color = col_A6;
					}else{
						explode.color = col_FF;
					}
				}	
			}

			/// <summary>
			/// The first trans entry whose type matches wins. If none match, the sprite keeps its
			/// previous position and scale.
			/// </summary>
			private void SetExplodeTransform( ExplodeType type ){
				if( trans != null )
				{
					for( int i=0;i<trans.Length;++i )
					{
						if( type == trans[i].type )
						{
							explode.transform.localPosition = trans[i].local_position;
							explode.transform.localScale = trans[i].local_scale;
							break;
						}
					}
				}
			}
		}

		[System.Serializable]
		private class ExplodeTransform
		{
			public Vector3 local_position;
			public Vector3 local_scale;

			public ExplodeType type;
		}

		/// <summary>
		/// The declaration order One &lt; Two &lt; Three matters because ExplodeData compares types
		/// with &gt;=.
		/// </summary>
		private enum ExplodeType
		{
			One,
			Two,
			Three
		}

		/// <summary>
		/// Stays CMDFish.Invalid_ID until set_bullet_id is called.
		/// </summary>
		private string bullet_id_ = CMDFish.Invalid_ID;
		
		private BulletKind bullet_kind_;
		private TurretSkin.TurretType turret_type;
        public TurretSkin.TurretType TurretType
        {
            get { return turret_type; }
            set { turret_type = value; }
        }
		private float bounding_radius_;
		private int firer_view_chair_id_;
		private float bullet_speed_;
		private string lock_fish_id_;
		
		private MyActionInterval action_bullet_move_;
		private MyActionInterval action_bullet_move_delay_delete_;
		private ActionFadeOut action_explode_fadeout_;
		
		[System.NonSerialized]
		public int chair_id = 0;
		[System.NonSerialized]
		public string player_id;
		private Status status_;
        private Player player;

        [System.NonSerialized]
        public GuideType guide = GuideType.None;

        /// <summary>
        /// Snapshot of one rebound: the hit count, the previous and current target fish, the
        /// rebound centre and angle in NGUI coordinates, and the original turret angle.
        /// </summary>
        public class EjectionData
        {
            public int ejection_time;
            //上一个鱼ID
            public string prev_fish_id;
            //当前目标鱼ID
            public string curr_fish_id;

            public int angle;
            public Vector2 center;

            public bool enabled;

            public int turret_fire_angle;

            public EjectionData()
            {
                prev_fish_id = string.Empty;
                curr_fish_id = string.Empty;
                ejection_time = 0;
                angle = 0;
                turret_fire_angle = 0;
                center = Vector2.zero;
                enabled = false;
            }

            /// <summary>
            /// Copies every field except enabled, which is forced to false; only EjectionTime sets
            /// it true again.
            /// </summary>
            public void Reset(EjectionData data)
            {
                ejection_time = data.ejection_time;
                prev_fish_id = data.prev_fish_id;
                curr_fish_id = data.curr_fish_id;
                angle = data.angle;
                center = data.center;
                turret_fire_angle = data.turret_fire_angle;
                enabled = false;
            }
        }

        private EjectionData ejection_data;

        private bool rage;

        private int turret_fire_angle;

		/// <summary>
		/// Resets status, lock target, guide and ejection data, so an instance that has fired
		/// before starts clean. turret_type is not set here; it comes through the TurretType
		/// property.
		/// </summary>
		public void Init( Player player, int turret_fire_angle, BulletKind bullet_kind, float bounding_radius, 
			int firer_view_chair_id, float bullet_speed, bool rage = false )
		{
            this.player = player;
            this.turret_fire_angle = turret_fire_angle;

            bullet_kind_ = bullet_kind;
            bounding_radius_ = bounding_radius;
            firer_view_chair_id_ = firer_view_chair_id;
            bullet_speed_ = bullet_speed;
            lock_fish_id_ = string.Empty;
            status_ = Status.MOVE;
            guide = GuideType.None;
			m_bSpriteBullet.gameObject.SetActive( true );
            this.rage = rage;
            if (rage)
            {
                // Rage bullets use skin level 100 whatever the player's skin is. No net sprites
                // are configured in this branch, because Explode shows rige_explode instead.
                m_bSpriteBullet.spriteName = GameConfig.GetBulletSkinSpritename(GameScene.IsFiveLevels, 100, player.GetCurrTurretLevel);
            }
            else
            {
                ExplodeType exp_type = ExplodeType.One;
                m_bSpriteBullet.spriteName = GameConfig.GetBulletSkinSpritename(GameScene.IsFiveLevels, player.GetCurrTurretSkinLevel, player.GetCurrTurretLevel );
                // Turret level 2 or 3 gives Two, level 4 gives Three, and anything else gives One.
                // The skin type checks below then override this. For example, level 4 with
                // JiaTelin ends as One, and level 1 with JiGuangPao ends as Two.
                switch (player.GetCurrTurretLevel)
                {
                    case 2:
                    case 3:
                        exp_type = ExplodeType.Two;
                        break;
                    case 4:
                        exp_type = ExplodeType.Three;
                        break;
                    default:
                        break;
                }

                if (player.GetCurrTurretSkinType == TurretSkin.TurretType.JiGuangPao)
                {
                    exp_type = ExplodeType.Two;
                }
                else if (player.GetCurrTurretSkinType == TurretSkin.TurretType.SanGuanPao
                    || player.GetCurrTurretSkinType == TurretSkin.TurretType.JiaTelin)
                {
                    exp_type = ExplodeType.One;
                }

                if (!player.isMe())
                {
                    SetExplode(exp_type, GameConfig.GetFishNetSpritename(FishNetType.SomeOne), true);
                }
                else
                {
                    // The local player's bullets use the SelfLow net when the skin level is 0, and
                    // the Self net otherwise.
                    FishNetType fish_net_type = player.GetCurrTurretSkinLevel == 0 ? FishNetType.SelfLow : FishNetType.Self;
                    SetExplode(exp_type, GameConfig.GetFishNetSpritename(fish_net_type), false);
                }
            }

			// Bullets fired by other players are tinted col_DBDBDBFF.
			m_bSpriteBullet.color = player.isMe() ? col_FFFFFFFF : col_DBDBDBFF;
            m_bSpriteBullet.MakePixelPerfect();
			m_eSpriteExplode.gameObject.SetActive( false );

            ejection_data = new EjectionData();

            m_bSpriteBullet.transform.localEulerAngles = Vector3.zero;

            flashlight.gameObject.SetActive(false);

            if(rige_explode)
            {
                rige_explode.gameObject.SetActive(false);
            }
		}

        private void SetExplode(ExplodeType type, string sprite_name, bool fadein)
        {
            if (explodes == null)
            {
                return;
            }

            foreach (ExplodeData ed in explodes)
            {
                ed.SetExplode(type, sprite_name, fadein);
            }
        }

         public void Dispose()
        {
        }

		/// <summary>
		/// In EXPLODE the fade only advances once m_eSpriteExplode has stopped playing. The bullet
		/// reaches DESTROY when the 0.3-second fade is done. In DESTROY nothing happens.
		/// </summary>
		public void BulletUpdate( float delta_time )
		{
			if( status_ == Status.MOVE ){
				action_bullet_move_.Step( delta_time );
			}
            else if (status_ == Status.EXPLODE && !m_eSpriteExplode.isPlaying)
            { //爆炸
                action_explode_fadeout_.Step(delta_time);

                if (action_explode_fadeout_.IsDone())
                {
                    status_ = Status.DESTROY;
                }
            }
		}

		/// <summary>
		/// The move action is read even when the bullet is not moving, so it must be non-null. The
		/// transform is only updated in MOVE, which leaves an exploding bullet where it hit.
		/// </summary>
		public void Render()
		{
            Vector2 move_position = action_bullet_move_.position();
            if (status_ == Status.MOVE)
            {
                Vector3 euler = Vector3.zero;
                Vector3 pos = MyMath.ConvertToUI(move_position);
                // The action's angle is converted with MathFix.FixToUnity before it is used as the
                // Z rotation.
                euler.z = MathFix.FixToUnity(action_bullet_move_.angle());

                this.transform.localPosition = pos;
                this.transform.localEulerAngles = euler;
            }

            

		}

		public void set_action_bullet_move(MyActionInterval action)
		{
			action_bullet_move_ = action;
		}

		public MyActionInterval action_bullet_move()
		{
			return action_bullet_move_;
		}

		public BulletKind bullet_kind()
		{
			return bullet_kind_;
		}

		public float bouding_radius()
		{
			return bounding_radius_;
		}
		
		public int firer_view_chair_id()
		{
			return firer_view_chair_id_;
		}

		public Vector2 position()
		{
			return action_bullet_move_.position();
		}

		public string bullet_id()
		{
			return bullet_id_;
		}

		public void set_bullet_id( string bullet_id )
		{
			bullet_id_ = bullet_id;
		}

		public string lock_fish_id()
		{
			return lock_fish_id_;
		}

		public void set_lock_fish_id(string fish_id)
		{
			lock_fish_id_ = fish_id;
		}

		/// <summary>
		/// Drops tracking by swapping in a straight-line ActionBulletMove. It starts from the
		/// current position and heading at the stored speed. The call is ignored unless the bullet
		/// is in MOVE.
		/// </summary>
		public void CancelLock()
		{
			if( status_ != Status.MOVE )
				return;

			lock_fish_id_ = string.Empty;
			action_bullet_move_ = new ActionBulletMove( position(),
                                                        action_bullet_move_.angle(),
				                                              		bullet_speed_ );
		}

		public void set_position( Vector2 pos )
		{
			action_bullet_move_.set_position( pos );
		}

		public Status status()
		{
			return status_;
		}

        private void RigeExplode()
        {
            if (rige_explode)
            {
                rige_explode.gameObject.SetActive(true);
                rige_explode.framesPerSecond = 20;
                // Four frames at 20 frames per second, played once: about 0.2 seconds.
                List<string> spriteNames = new List<string>();
                spriteNames.Add("rige_explode_0");
                spriteNames.Add("rige_explode_1");
                spriteNames.Add("rige_explode_2");
                spriteNames.Add("rige_explode_3");

                rige_explode.mSpriteNames = spriteNames;
                rige_explode.loop = false;
                rige_explode.Play();
            }
        }

		/// <summary>
		/// Rage bullets show the rige animation, ShouLijian bullets show the flashlight, and all
		/// others show m_eSpriteExplode. The bullet sprite is hidden either way.
		/// </summary>
		public void Explode( Vector2 vect )
		{
			status_ = Status.EXPLODE;
            if (IsRage())
            {
                RigeExplode();
            }
            else
            {
                if (turret_type == TurretSkin.TurretType.ShouLijian)
                {
                    flashlight.gameObject.SetActive(true);
                }
                else
                {
                    m_eSpriteExplode.gameObject.SetActive(true);
                }
            }


                
            action_explode_fadeout_ = new ActionFadeOut(0.3f);
            m_bSpriteBullet.gameObject.SetActive(false);
		}

		/// <summary>
		/// Skips the explosion and fade entirely.
		/// </summary>
		public void Destroy()
		{
			status_ = Status.DESTROY;
			m_bSpriteBullet.gameObject.SetActive( false );
		}

        public void FreeBullet()
        {
            if (player != null)
            {
                player.FreeBullet();
            }
        }

        public void SetEjectionData(EjectionData ejection_data)
        {
            this.ejection_data.Reset(ejection_data);
        }

        /// <summary>
        /// Returns false for the fish the bullet last rebounded off, so it does not count that fish
        /// again straight away.
        /// </summary>
        public bool EjectionFishCheck(Fish fish)
        {
            if (fish.fish_id.Equals(ejection_data.curr_fish_id))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The counter is incremented before the check. If ejection_max_time is 3, the first two
        /// calls succeed and the third returns false. A null player also returns false, but the
        /// counter still advances.
        /// </summary>
        public bool EjectionTime(string fish_id, Vector2 center, Vector2 pos)
        {
            ejection_data.ejection_time ++;
            if (player == null || ejection_data.ejection_time >= GameConfig.ejection_max_time)
            {
                return false;
            }

            // The current target becomes the previous target before the new fish is stored.
            ejection_data.prev_fish_id = ejection_data.curr_fish_id;
            ejection_data.curr_fish_id = fish_id;

            Vector2 ngui_center = MyMath.ConvertToNGUI(center);
            Vector2 ngui_pos = MyMath.ConvertToNGUI(pos);

            ejection_data.center = ngui_center;

            ejection_data.turret_fire_angle = turret_fire_angle;

            //计算角度
            ejection_data.angle = MathFix.Angle(ngui_center.x, ngui_center.y, ngui_pos.x, ngui_pos.y);

            ejection_data.enabled = true;

            return true;
        }

        public bool IsRage()
        {
            return rage;
        }

        public bool EjectionEnabled
        {
            get { return ejection_data.enabled; }
        }

        /// <summary>
        /// Requires player to be non-null and passes the ejection_data instance itself to the
        /// player.
        /// </summary>
        public void CreateEjectionBullet()
        {
            player.EjectionFireBullet(ejection_data);
        }

        /// <summary>
        /// Only a non-rage ShouLijian bullet plays the looping "bullet_rotate" clip.
        /// </summary>
        public void PlayBulletAnim()
        {
            if (turret_type == TurretSkin.TurretType.ShouLijian && !rage)
            {
                bullet_anim.Stop();
                bullet_anim.wrapMode = WrapMode.Loop;
                bullet_anim.CrossFade("bullet_rotate");
            }
        }

        public void StopBulletAnim()
        {
            if (bullet_anim.isPlaying)
            {
                bullet_anim.Stop();
            }
        }

        public int GetTurretFireAngle
        {
            get { return turret_fire_angle; }
        }

        /// <summary>
        /// Returns false when no player is attached.
        /// </summary>
        public bool MeFire()
        {
            return player ? player.isMe() : false;
        }
    }
}
