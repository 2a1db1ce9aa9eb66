/*
 * Spawns visual effects from serialized prefabs and removes finished ones. A single live instance
 * is registered in Awake and cleared in OnDestroy. It backs the static PlayEffect, PlayFlash,
 * PlayPriateAward, PlayItemEffect and PlayTreasurreEffect helpers, which do nothing or return null
 * when no manager exists. Particle effects are cloned through CreateEffect and recorded in
 * effect_list, and Update destroys those clones once they stop playing. Item and treasure effects
 * are cloned but are not tracked here.
 */
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.game.fish;
namespace com.brabenor.effect
{
	public class EffectManager : MonoBehaviour
	{
		[SerializeField] ParticleSystem blue_cricle;
		[SerializeField] ParticleSystem yellow_cricle;
		[SerializeField] ParticleSystem boss;
		[SerializeField] ParticleSystem level_button;
		[SerializeField] ParticleSystem yuanbao;
		[SerializeField] BossDeadAward boss_dead_award;
		[SerializeField] PriateAward priate_award;
		[SerializeField] ParticleSystem effect_coin;
       
		[SerializeField] ItemEffect effect_item;
        [SerializeField] com.brabenor.game.treasure.TreasureBoxEffect treasurre_effect;

        /// <summary>
        /// When the requested texture type equals this value, the yuanbao clone is left as authored
        /// and YuanBaoEffect.Play is not called.
        /// </summary>
        [SerializeField] YuanBaoEffect.TexType default_type;

        /// <summary>
        /// Set in Awake and cleared in OnDestroy; a later Awake on another manager replaces it.
        /// </summary>
        static EffectManager Instance;
		/// <summary>
		/// Live particle clones created by CreateEffect; Update prunes and destroys entries that
		/// have stopped.
		/// </summary>
		List<ParticleSystem> effect_list;

		void Awake()
		{
			Instance = this;
			effect_list = new List<ParticleSystem> ();
			// Both award components are optional; InitData runs here once, when the manager wakes.
			if (boss_dead_award)
			{
				boss_dead_award.InitData ();
			}
			if (priate_award)
			{
				priate_award.InitData ();
			}
		}

		void Update()
		{
			IEnumerator<ParticleSystem> it = effect_list.GetEnumerator ();
			// Finished entries are gathered first and removed afterwards, because removing from
			// effect_list while its enumerator is open would invalidate the enumeration.
			List<ParticleSystem> particle_list = new List<ParticleSystem> ();
			while (it.MoveNext ())
			{
				ParticleSystem particle = it.Current;
				// A destroyed Unity object tests false, so clones destroyed elsewhere are also
				// dropped from the list.
				if (!particle || !particle.isPlaying)
				{
					particle_list.Add (it.Current);
				}
			}
			foreach (var particle in particle_list)
			{
				effect_list.Remove (particle);
				// Only clones that still exist are destroyed; already-destroyed entries are simply
				// forgotten.
				if (particle)
				{
					Destroy (particle.gameObject);
				}
			}

		}

		void OnDestroy()
		{
			// Clearing the static reference turns the static helpers into no-ops once this manager
			// is gone.
			Instance = null;
		}

		/// <summary>
		/// Maps an effect type to a prefab and returns the clone, or null when the type is
		/// unhandled or its prefab is not assigned.
		/// </summary>
		public GameObject Play(Transform parent, EffectType type, Vector3 vect3)
		{
			switch (type)
			{
			case EffectType.Blue_Circle:
				return CreateEffect (parent,blue_cricle, vect3);
			case EffectType.Boss:
				return CreateEffect (parent,boss,vect3);
			case EffectType.Level_Button:
				return CreateEffect (parent,level_button, vect3);
			case EffectType.Yellow_Circle:
				return CreateEffect (parent,yellow_cricle, vect3);
			case EffectType.YuanBao:
                return Play(parent, YuanBaoEffect.TexType.YuanBao,vect3);
			case EffectType.Coin:
				// Coin ignores parent and vect3 and uses the fixed placement of the
				// single-argument CreateEffect.
				return CreateEffect (effect_coin);
                case EffectType.Coupon:
                    return Play(parent, YuanBaoEffect.TexType.Coupon, vect3);
                
                default:
				return null;
			}
		}

        /// <summary>
        /// YuanBao and Coupon share the yuanbao prefab; the texture is switched afterwards only for
        /// types other than default_type.
        /// </summary>
        GameObject Play(Transform parent, YuanBaoEffect.TexType type,Vector3 vect3)
        {
            // The local z is always overridden with this fixed depth, whatever the caller passed.
            vect3.z = 2.625837f;
            GameObject go = null;
            switch (type)
            {
                case YuanBaoEffect.TexType.YuanBao:
                    go = CreateEffect(parent, yuanbao, vect3);
                    break;
                case YuanBaoEffect.TexType.Coupon:
                    go = CreateEffect(parent, yuanbao, vect3);
                    break;
            }
            if (go && type!=default_type)
            {
                // The yuanbao prefab must carry a YuanBaoEffect component, because the result is
                // used without a check.
                YuanBaoEffect effect = go.GetComponent<YuanBaoEffect>();
                effect.Play(type);
            }
            return go;
        }

		public void PlayFlashEffect(int money)
		{
			if (boss_dead_award)
			{
				boss_dead_award.PlayAnim (money);
			}
		}

        public void PlayPriateAwardEffect(Vector3 position,FishPirate.EventState event_state)
		{
			if (priate_award)
			{
                priate_award.PlayAnim(position,event_state);
			}
		}

		/// <summary>
		/// Clones the prefab under parent, or under this manager when parent is null, then places
		/// it at vect3 in local space with zero rotation and unit scale.
		/// </summary>
		GameObject CreateEffect(Transform parent,ParticleSystem pre,Vector3 vect3)
		{
			if (pre)
			{
				GameObject effect = Object.Instantiate (pre.gameObject);
				if (parent != null)
					effect.transform.parent = parent;
				else
					effect.transform.parent = transform;
				effect.transform.localPosition = vect3;
				effect.transform.localEulerAngles = Vector3.zero;
				effect.transform.localScale = Vector3.one;
				ParticleSystem particle_system = effect.GetComponent<ParticleSystem> ();
				if (particle_system)
				{
					// Registering the clone lets Update destroy it once its particles stop.
					effect_list.Add (particle_system);
				}
				return effect;
			}
			return null;
		}

		/// <summary>
		/// Parents the clone to this manager at local x 640, y 360, keeping the prefab's own local
		/// z, rotation and scale.
		/// </summary>
		GameObject CreateEffect(ParticleSystem pre)
		{
			if (pre)
			{
			Transform trans = pre.transform;
				Vector3 pos = trans.localPosition;
				GameObject effect = Object.Instantiate (pre.gameObject);
				effect.transform.parent = transform;
				effect.transform.localPosition = new Vector3(640.0f, 360.0f,pos.z);
			effect.transform.localEulerAngles = trans.localEulerAngles;
			effect.transform.localScale = trans.localScale;
				ParticleSystem particle_system = effect.GetComponent<ParticleSystem> ();
				if (particle_system)
				{
					effect_list.Add (particle_system);
				}
				return effect;
			}
			return null;
		}

		/// <summary>
		/// Clones the item prefab with the prefab's own local transform, initialises it and starts
		/// its animation. The clone is not added to effect_list, so this manager never removes it.
		/// </summary>
		public GameObject CreateEffectItem(string skin, Vector3 position,string chip_name,bool is_chip)
		{
			if (effect_item)
			{
				Transform trans = effect_item.transform;
				GameObject item = Object.Instantiate (effect_item.gameObject);
				item.transform.parent = transform;
				item.transform.localPosition = trans.localPosition;
				item.transform.localEulerAngles = trans.localEulerAngles;
				item.transform.localScale = trans.localScale;
				ItemEffect effect = item.GetComponent<ItemEffect> ();
				// InitData is called on each new clone before PlayAnim receives the skin, position
				// and chip data.
				effect.InitData ();
				effect.PlayAnim (skin, position,chip_name,is_chip);
				return item;
			}
			return null;
		}

		public GameObject CreateTreasurreEffect(Vector3 coin_pos, string items,bool sound)
        {
            if (treasurre_effect)
            {
                Transform trans = treasurre_effect.transform;
				GameObject item = Object.Instantiate (treasurre_effect.gameObject);
                item.transform.parent = transform;
				item.transform.localPosition = trans.localPosition;
                item.transform.localEulerAngles = trans.localEulerAngles;
                item.transform.localScale = trans.localScale;
                // A clone without a TreasureBoxEffect is destroyed at once, and null is returned
                // instead.
                com.brabenor.game.treasure.TreasureBoxEffect treasurre = item.GetComponent<com.brabenor.game.treasure.TreasureBoxEffect>();
                if (treasurre)
                {
                    treasurre.SetData(coin_pos,  items,sound);
                }
                else
                {
                    GameObject.Destroy(item);
                    item = null;
                }
                return item;
            }
            return null;
        }

        /// <summary>
        /// The created object is discarded, and nothing happens when no manager is alive.
        /// </summary>
        public static void PlayEffect(EffectType type, Vector3 vect3)
		{
			if (Instance)
			{
				Instance.Play (null,type,vect3);
			}
		}

		/// <summary>
		/// Returns the spawned effect, or null when no manager is alive or Play produced nothing.
		/// </summary>
		public static GameObject PlayEffect(Transform parent, EffectType type, Vector3 vect3)
		{
			if(Instance)
			{
				return Instance.Play (parent,type,vect3);
			}

			return null;
		}

		public static void PlayFlash(int money)
		{
			if (Instance)
			{
				Instance.PlayFlashEffect (money);
			}
		}

        public static void PlayPriateAward(Vector3 position,FishPirate.EventState event_state)
		{
			if (Instance)
			{
                Instance.PlayPriateAwardEffect(position,event_state);
			}
		}

		/// <summary>
		/// The GameObject returned by CreateEffectItem is dropped here.
		/// </summary>
		public static void PlayItemEffect(string skin,Vector3 position,string chip_name,bool is_chip)
		{
			if (Instance)
			{
				Instance.CreateEffectItem (skin, position,chip_name,is_chip);
			}

		}

		/// <summary>
		/// Does nothing when no manager is alive; the created treasure effect is not returned.
		/// </summary>
		public static void PlayTreasurreEffect(Vector3 coin_pos, string items,bool sound)
        {
            if (Instance)
            {
                Instance.CreateTreasurreEffect(coin_pos,  items,sound);
            }
        }
	}
}
