/*
 * Shows a 3-2-1-0 countdown. Each finished scale tween calls AnimEnd, which lowers the count,
 * swaps the sprite and replays the tween; at 0 it plays a sound, calls the function from RegistFun
 * and hides. RegistFun must run before the countdown reaches 0.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.effect;
using com.brabenor.FishRunning.config;

namespace com.brabenor.FishRunning.ui
{
	public class ReadyUIView : UIViewM
	{
		[SerializeField]
		private UISprite Texture;
		[SerializeField]
		private TweenScale tween_scale;

		private int curr_time;
		private System.Action fun;
		private bool playing = false;


		internal void RegistFun(System.Action fun)
		{
			this.fun = fun;

		}

		internal void Ready()
		{
			Show();

			curr_time = 3;
			SetTexture(curr_time);
			tween_scale.SetOnFinished(AnimEnd);
			GlobalObject.instance.PlaySound(SoundGroupType.FishRun,2);

			playing = true;
			PlayAnim();
		}

		internal void HandHide()
		{
			if (gameObject.activeSelf)
			{
				Hide();
				GlobalObject.instance.StopAllSound();
			}
		}


		/// <summary>
		/// A count of 0 uses its own sprite name; any other count uses the number itself as the
		/// sprite name.
		/// </summary>
		private void SetTexture(int time)
		{
			if (time == 0)
			{
				Texture.spriteName = "djs-1";
			}
			else
			{
				Texture.spriteName = time.ToString();
			}
			Texture.MakePixelPerfect();
		}

		private void PlayAnim()
		{
			tween_scale.ResetToBeginning();
			tween_scale.PlayForward();
		}

		/// <summary>
		/// The playing flag stops a late call from stopping sounds and hiding again once the
		/// countdown has already finished.
		/// </summary>
		public void StopReady()
		{
			if (playing)
			{
				playing = false;
				GlobalObject.instance.StopAllSound();
				Hide();
			}
		}

		public void AnimEnd()
		{
			if (curr_time == 0)
			{
				GlobalObject.instance.PlaySound(SoundGroupType.FishRun,3);
				fun();
				Hide();
				playing = false;
			}
			else
			{
				curr_time--;
				SetTexture(curr_time);
				PlayAnim();
			}
		}


	}
}
