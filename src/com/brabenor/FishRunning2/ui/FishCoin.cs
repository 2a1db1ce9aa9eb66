/*
 * One flying coin. Move tweens it between two local points, and onComplete optionally plays a coin
 * sound and then passes the coin to the recycle callback, which may be null so the coin stays
 * where it landed.
 */
using UnityEngine;
using System;
using com.brabenor.ui;

namespace com.brabenor.FishRunning2.ui
{
	public class FishCoin : UIViewM
	{
		[SerializeField]
		private TweenPosition t_pos_;


		private Action<FishCoin> fun;

		private bool sound;

		public void RigistRecycleCoin(Action<FishCoin> fun)
		{
			this.fun = fun;
		}

		public void Move(Vector3 from, Vector3 to,bool sound)
		{

			this.sound = sound;
			t_pos_.from = from;
			t_pos_.to = to;
			t_pos_.ResetToBeginning();
			t_pos_.PlayForward();
		}

		public void onComplete()
		{
			if (sound&&GlobalObject.instance)
			{
				GlobalObject.instance.PlaySound(SoundGroupType.Coin,1);
			}

			if (fun!=null){

				fun.Invoke(this);
			}

		}

	}
}
