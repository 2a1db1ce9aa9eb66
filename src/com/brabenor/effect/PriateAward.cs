/*
 * Shows a sprite picked from a pirate event state, plays a pop-in animation, then flies the sprite
 * toward a target while shrinking it. InitData must run first: it finds the animation controller,
 * registers AnimEnd as its finish callback and hides the object. When the controller finishes,
 * AnimEnd starts the position and scale tweens and schedules HideFlash. onComplete deactivates the
 * object, and PlayAnim needs it inactive before starting again.
 */
using UnityEngine;

namespace com.brabenor.effect
{
	public class PriateAward : MonoBehaviour
	{
		[SerializeField]
		private UIPlayAnimationController ctl;
		[SerializeField]
		private TweenPosition tween_position;

		[SerializeField]
		private TweenScale tween_scale;
		[SerializeField]
		private UISprite sprite;
		[SerializeField]
		private Transform sprite_parent;
		[SerializeField]
		private UISprite flash;

		/// <summary>
		/// World-space target kept from PlayAnim for AnimEnd, which converts it into
		/// sprite_parent's local space.
		/// </summary>
		Vector3 postion;

		/// <summary>
		/// Method name used by Invoke, IsInvoking and CancelInvoke; it must match HideFlash
		/// exactly.
		/// </summary>
		string fun_name = "HideFlash";
	
		public void InitData()
		{
			if(ctl == null)
			{
				ctl = GetComponent<UIPlayAnimationController>();
			}
			if(ctl != null)
			{
				ctl.SetFinished(AnimEnd);
			}
			GameObjectActive(false);
		}

		public void PlayAnim(Vector3 position, com.brabenor.game.fish.FishPirate.EventState event_state)
		{
			postion = position;
			// Nothing starts while the controller is playing or the object is active, so a second
			// call mid-effect only overwrites the stored target.
			if(ctl != null && !ctl.Playing() && tween_position!= null && !this.gameObject.activeSelf)
			{
				this.tween_position.transform.localPosition = Vector3.zero;
				this.tween_position.transform.localScale = Vector3.one;
				SetSprite(event_state);
				GameObjectActive(true);
				ctl.Play(true, false);
				flash.gameObject.SetActive(true);
			}
		}

		void SetSprite(com.brabenor.game.fish.FishPirate.EventState event_state)
		{
			if(event_state == com.brabenor.game.fish.FishPirate.EventState.P1)
			{
				sprite.spriteName = "hd_11";
			}
			else if(event_state == com.brabenor.game.fish.FishPirate.EventState.P2)
			{
				sprite.spriteName = "hd_9";
			}
			else if(event_state == com.brabenor.game.fish.FishPirate.EventState.P3)
			{
				sprite.spriteName = "hd_12";
			}
			else if(event_state == com.brabenor.game.fish.FishPirate.EventState.P4)
			{
				sprite.spriteName = "hd_10";
			}
		}

		private void GameObjectActive(bool active)
		{
			this.gameObject.SetActive(active);
		}

		private void AnimEnd()
		{
			if(null != this.tween_position)
			{
				this.tween_position.from = Vector3.zero;
				this.tween_position.to = sprite_parent.InverseTransformPoint(postion);
				// The sprite moves at 2000 local units per second: a distance of 1000 gives a 0.5
				// second tween, and the scale tween reuses that duration.
				this.tween_position.duration = Vector3.Distance(this.tween_position.from, this.tween_position.to)/2000f;

				this.tween_position.ResetToBeginning();
				this.tween_position.PlayForward();

				PlayTweenScale(this.tween_position.duration);

				// Cancelling first keeps a single pending HideFlash, which fires once the position
				// tween's delay has elapsed.
				if(IsInvoking(fun_name))
				{
					CancelInvoke(fun_name);
				}

				Invoke(fun_name, this.tween_position.delay);
			}
		}

		void HideFlash()
		{
			if(IsInvoking(fun_name))
			{
				CancelInvoke(fun_name);
			}
			flash.gameObject.SetActive(false);
		}

		public void onComplete()
		{
			GameObjectActive(false);
		}

		/// <summary>
		/// 缩放
		/// </summary>
		private void PlayTweenScale(float duration)
		{
			if(null != tween_scale)
			{
				float scale = 0.2f;
				tween_scale.from = Vector3.one;
				tween_scale.to = new Vector3(scale, scale, scale);
				tween_scale.duration = duration;
				tween_scale.ResetToBeginning();
				tween_scale.PlayForward();
			}
		}

		enum PriateAwardState
		{
			StartPlay,
			Playing,
			Stop,
			FlashsPlay,
			FlashsAnimEnd,
			Hide
		}
		
	}
}
