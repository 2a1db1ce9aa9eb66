/*
 * Controls one seat's cannon: its sprite skin, fire point, rotation, firing effect, two mutually
 * exclusive glow effects and a power gauge that the power methods pass straight to. Init must run
 * first with the owning PlayerManager; it resets multiplier, skin level and type, applies the
 * default skin and initializes the gauge and firing effect. Skin changes go through SetCannonSkin,
 * which resizes the sprite and moves the fire point only when the turret type differs from the one
 * last applied. Positions are returned in the PlayerManager's local space.
 */
using System;
using UnityEngine;
using com.brabenor.config;


namespace com.brabenor.game.fish
{
	public class Turret : MonoBehaviour 
	{
		[SerializeField]
		private Transform turret_;
		[SerializeField]
		private UISprite cannon_;
		[SerializeField]
		private Transform turret_fire_pos_;
		[SerializeField]
		private GameObject btn_and_turret_fornt_;
		[SerializeField]
		private Animation action_;
		[SerializeField]
		private int default_mul_;
		[SerializeField]
		private UILabel turret_level_;

		[SerializeField]
		private ShootEffectFire shoot_fire;

		[SerializeField]
		private GameObject effect_photoelectric;

		[SerializeField]
		private GameObject effect_fire;

		[SerializeField]
		private powergauge power_gauge;

		/// <summary>
		/// Skin level set through CurrSkinLevel; it feeds GetTurretSkinSpritename and, when it
		/// matches a TurretType value, the turret type.
		/// </summary>
		int curr_skin_level;
		int curr_turret_number;
		string curr_turret_skin;

		PlayerManager player_manager_;
		TurretSkin.TurretType curr_turret_type;
		/// <summary>
		/// Type last applied in SetCannonSkin, used to skip MakePixelPerfect and repositioning when
		/// only the sprite level changed.
		/// </summary>
		TurretSkin.TurretType pre_turret_type;

		public void Init(PlayerManager player_manager, Action fun_release, Action<powergauge.PowerData> fun, Action<int> finalfull)
		{
			player_manager_ = player_manager;
			TurretEffectActive(TurretEffectType.Photoelectric, false);
			TurretEffectActive(TurretEffectType.Fire, false);
			// Sets the field directly, so turret_level_ keeps its text until CurrTurretNumber is
			// assigned.
			curr_turret_number = default_mul_;
			curr_skin_level = 0;
			curr_turret_type = TurretSkin.TurretType.Normal;
			pre_turret_type = TurretSkin.TurretType.Normal;
			if(cannon_)
			{
				curr_turret_skin = GameConfig.GetTurretSkinSpritename(GameScene.IsFiveLevels, curr_skin_level, 0);
				cannon_.spriteName = curr_turret_skin;
				cannon_.MakePixelPerfect();
				SetCannonPosition();
			}
			power_gauge.Init(player_manager, fun_release, fun, finalfull);
			shoot_fire.Init();
		}

		public void OnUpdate (float deltaTime)
		{
			shoot_fire.OnUpdate(deltaTime);
		}

		public void Play()
		{
			if(action_)
			{
				action_.Play("turret_anim");
			}
		}

		public bool IsPlay
		{
			get
			{
				return action_ ? action_.isPlaying : false;
			}
		}

		public int GetDeaultMul
		{
			get
			{
				return default_mul_;
			}
		}

		public int CurrTurretNumber
		{
			get
			{
				return curr_turret_number;
			}
			set
			{
				curr_turret_number = value;
				turret_level_.text = curr_turret_number.ToString();
			}
		}

		public int CurrSkinLevel
		{
			get
			{
				return curr_skin_level;
			}
			set
			{
				curr_skin_level = value;
				// Values outside TurretType leave curr_turret_type unchanged while the skin level
				// still updates.
				if(Enum.IsDefined(typeof(TurretSkin.TurretType), curr_skin_level))
				{
					curr_turret_type = (TurretSkin.TurretType)curr_skin_level;
				}
			}
		}

		public TurretSkin.TurretType CurrTurretType
		{
			get
			{
				return curr_turret_type;
			}
		}

		public void SetTurretSkin(int level, bool show_max)
		{
			curr_turret_skin = GameConfig.GetTurretSkinSpritename(GameScene.IsFiveLevels, curr_skin_level, show_max? 4 : level);
			// Evaluated as (non-Normal type and level 4) or show_max: a Normal turret at level 4
			// gets no photoelectric glow unless show_max is set.
			TurretEffect(TurretEffectType.Photoelectric, CurrTurretType != TurretSkin.TurretType.Normal && level == 4 || show_max);
			SetCannonSkin(curr_turret_skin);
		}

		public void SetDouleTurretSkin(int level)
		{
			// Passes 100 in place of curr_skin_level and switches to the fire effect, which turns
			// the photoelectric one off.
			curr_turret_skin = GameConfig.GetTurretSkinSpritename(GameScene.IsFiveLevels, 100, level);
			TurretEffect(TurretEffectType.Fire, true);
			SetCannonSkin(curr_turret_skin);
		}

		private void SetCannonSkin(string spritename)
		{
			if(cannon_)
			{
				cannon_.spriteName = spritename;
				// Comparing types rather than sprite names means level changes within one type
				// keep the current size and fire point.
				if(pre_turret_type != curr_turret_type)
				{
					pre_turret_type = curr_turret_type;
					cannon_.MakePixelPerfect();
					SetCannonPosition();
				}
			}
		}

		private void SetCannonPosition()
		{
			if(turret_fire_pos_)
			{
				// Fire point heights in local units: 100 for DaBaojian, 50 for Normal and 60 for
				// every other type.
				if(curr_turret_type == TurretSkin.TurretType.DaBaojian)
				{  
					turret_fire_pos_.localPosition = new Vector3(0, 100, 0);
				}
				else if(curr_turret_type == TurretSkin.TurretType.Normal)
				{
					turret_fire_pos_.localPosition = new Vector3(0, 50, 0);
				}
				else
				{
					turret_fire_pos_.localPosition = new Vector3(0, 60, 0);
				}
			}
			shoot_fire.SetShootFirePosition (curr_turret_type);
		}

		public void SetBtnState(bool isActive)
		{
			 btn_and_turret_fornt_.SetActive (isActive);
		}
		public bool isBtnActiveSelf()
		{
			return btn_and_turret_fornt_.activeSelf;
		}

		public Transform GetTurretTransform()
		{ 
			return turret_;
		}

		public void SetTurretAngle(Vector3 angle)
		{
			turret_.localEulerAngles = angle;
		}

		public Vector3 GetTurretPos()
		{
			// Uses player_manager_, so Init must have run; without turret_ the origin is returned,
			// and GetTurretFirePos falls back to this position.
			return turret_ ? player_manager_.transform.InverseTransformPoint(turret_.position) : Vector3.zero;
		}

		public Vector3 GetTurretFirePos()
		{
			return turret_fire_pos_ ? player_manager_.transform.InverseTransformPoint(turret_fire_pos_.position) : GetTurretPos();
		}

		public float GetTurretAngle()
		{
			return turret_.localEulerAngles.z;
		}

		public void PlayFireAnim()
		{
			shoot_fire.PlayFireAnim (curr_turret_type);
		}

		public void DoubleGun(bool start, int level)
		{
			// Passing show_max true selects skin level 4 and enables the photoelectric glow
			// regardless of the level argument.
			SetTurretSkin(level, true);
		}

		private void TurretEffect(TurretEffectType type, bool active)
		{
			TurretEffectActive(type, active);
			// Enabling one effect disables the other; disabling one leaves the other as it was.
			switch(type)
			{
				case TurretEffectType.Photoelectric:
				if(active)
				{
					TurretEffectActive(TurretEffectType.Fire, false);
				}
				break;
				case TurretEffectType.Fire:
				if(active)
				{
					TurretEffectActive(TurretEffectType.Photoelectric, false);
				}
				break;
			}
		}

		private void TurretEffectActive(TurretEffectType type, bool active)
		{
			switch(type)
			{
				case TurretEffectType.Photoelectric:
				if(effect_photoelectric)
				{
					effect_photoelectric.SetActive(active);
				}
				break;
				case TurretEffectType.Fire:
				if(effect_fire)
				{
					effect_fire.SetActive(active);
				}
				break;
			}
		}

		public void HideTurretEffect()
		{
			TurretEffectActive(TurretEffectType.Photoelectric, false);
			TurretEffectActive(TurretEffectType.Fire, false);
		}

		public void ResetPower()
		{
			power_gauge.ResetPower();
		}

		public void SetPowerGaugeState(bool isActive)
		{
			power_gauge.SetPowerGaugeState(isActive);
		}

		public bool GetPowerGaugeIsFire()
		{
			return power_gauge.GetIsFire();
		}

		public bool GetPowerFull()
		{
			return power_gauge.GetPowerFull();
		}

		public void PowerBebinFire(float t, bool atonce_play)
		{
			power_gauge.BeginFire(t, atonce_play);
		}

		public void SetPower(int power, int power_tatol)
		{
			power_gauge.SetPower(power, power_tatol);
		}
				
		public void SetPowerData (powergauge.PowerData power_data)
		{
			power_gauge.SetPowerData (power_data);
		}

	}
}
