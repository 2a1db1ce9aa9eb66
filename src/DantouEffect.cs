/*
 * Plays a one-shot item effect and loops a sprite animation. DantouEffect runs a state machine
 * from Update. ShowDantouEffect picks the sprite and price and enters pos_tween, and the tween's
 * finish callback moves to boom. From there the effect goes through coin and win_tween and back to
 * none. AtlasSpriteAnimation cycles a UISprite through named frames at a fixed rate.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brabenor.effect;
using com.brabenor.ui;

public class DantouEffect : MonoBehaviour
{
		public enum DantouState
		{
				none=0,
				pos_tween=1,
				boom=2,
				coin=3,
				win_tween=4,
		}

		[SerializeField]
		private UISprite dantou_sprite;
		[SerializeField]
		private TweenPosition tween_pos;
		/// <summary>
		/// Set in Start, so it stays null until some instance has started and then points to the
		/// last one started.
		/// </summary>
		public static DantouEffect Instance;
		private DantouState state;
		private float timer=0f;
		/// <summary>
		/// Keeps Update from restarting the tween on every frame while state stays pos_tween.
		/// ShowDantouEffect and TweenFinish clear it.
		/// </summary>
		private bool is_play_pos_tween;
		private int dantou_sell_price;

		void Start ()
		{
				is_play_pos_tween = false;
				Instance = this;
				tween_pos.enabled = false;
				// The finish callback is the only shown way out of pos_tween; without it the
				// effect would stay in that state.
				tween_pos.AddOnFinished (TweenFinish);
		}

		void Update ()
		{
				if (state == DantouState.pos_tween) {
						if (!is_play_pos_tween) {
								PlayTweenPos ();
						}
				} else if (state == DantouState.boom) {
						// Boom lasts a single Update: the effect is played once and the state
						// moves straight on to coin.
						EffectManager.PlayEffect (EffectType.Boss, new Vector2 (640f, 320f));
						state = DantouState.coin;
				} else if (state == DantouState.coin) {
						timer += Time.deltaTime;
						// coin and win_tween share timer, which is reset at each transition. So
						// coin waits 0.5 s and win_tween a further 2 s before state returns to
						// none.
						if (timer >= 0.5f) {
								timer = 0f;
								state = DantouState.win_tween;
								EffectManager.PlayFlash (dantou_sell_price);
								GlobalObject.instance.sound.PlaySound (SoundGroupType.V2_Normal, "3.2/coins_fly_in", false);
						}
				} else if (state == DantouState.win_tween) {
						timer += Time.deltaTime;
						if (timer >= 2.0f) {
								//停顿两秒
								timer = 0f;
								state = DantouState.none;
						}
				}
		}

		private static Dictionary<string,int> fa;
		
		void OnGUI ()
		{
		}
	
	
		public void ShowDantouEffect (string dantou_type)
		{
				// The price is read before the switch. A type not among the three cases keeps
				// whatever sprite name was set last.
				dantou_sell_price = GlobalUI.instance.GetGameAssets ().GetItemManager ().GetItemSell (dantou_type);
				switch (dantou_type) {
				case "pea1":
						dantou_sprite.spriteName = "zdjm_109";
						break;
				case "pea5":
						dantou_sprite.spriteName = "zdjm_110";
						break;
				case "pea9":
						dantou_sprite.spriteName = "zdjm_111";
						break;
				}
		
				state = DantouEffect.DantouState.pos_tween;
				is_play_pos_tween = false;
		}

		public void PlayTweenPos ()
		{
				GlobalObject.instance.sound.PlaySound (SoundGroupType.V2_Normal, "3.2/ddz25", false);
				dantou_sprite.gameObject.SetActive (true);
				is_play_pos_tween = true;
				tween_pos.enabled = true;
				tween_pos.duration = 1.3f;
				tween_pos.ResetToBeginning ();
				tween_pos.PlayForward ();
		}

		public void TweenFinish ()
		{
				GlobalObject.instance.sound.PlaySound (SoundGroupType.V2_Normal, "3.2/cycle_bomb", false);
				dantou_sprite.gameObject.SetActive (false);
				state = DantouState.boom;
				is_play_pos_tween = false;
		}
}

public class AtlasSpriteAnimation : MonoBehaviour
{
		[SerializeField]
		private UISprite sprite;
		[SerializeField]
		private string[] frames;
		[SerializeField]
		float fps = 20;
		private int SequenceNum;
		private int currentFrame = 0;
		private float timeElipsed = 0;


		void Awake ()
		{
				if (sprite == null) {
						sprite = GetComponent<UISprite> ();
				}
		}
		// Use this for initialization
		void Start ()
		{
				// The frame count is cached once here, so later changes to frames are not picked
				// up.
				SequenceNum = frames.Length;
		}
	
		// Update is called once per frame
		void Update ()
		{

				AutoPlayTexture ();	
		}

		void AutoPlayTexture ()
		{
				if (sprite && SequenceNum > 0) {		
			
						timeElipsed += Time.deltaTime;
						// timeElipsed is reset to 0 rather than reduced, so at most one frame
						// advances per Update; at 20 fps the interval is 0.05 s. currentFrame is
						// incremented before use, so the first switch shows frames[1] and
						// frames[0] appears only after the wrap.
						if (timeElipsed >= 1.0 / fps) {
								timeElipsed = 0;
								currentFrame++;
								if (currentFrame >= SequenceNum) {
										currentFrame = 0;
								}
								sprite.SetSprite (frames [currentFrame]);
						}
				}
		}
}
