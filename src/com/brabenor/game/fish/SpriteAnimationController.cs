using UnityEngine;

namespace com.brabenor.game.fish
{
	/// <summary>
	/// Counts frames and loops for a colour animation at 30 FPS over 6 frames, but only while
	/// isPlayColorAni is set. PauseColorAni clears the flag.
	/// </summary>
	public class SpriteAnimationController : MonoBehaviour {

		[SerializeField]
		private PlayAnimationByArray play_aniByArr;
		[SerializeField]
		private SpriteAnimaction spr_ani;
		private int FPS=30;
		/// <summary>
		/// A value of −1 means the animation never stops on its own.
		/// </summary>
		private int Loop=-1;
		private int frame_num_ = 6;

		private int color_loop_num;
		private int color_loop_curr_num;
		private int CurrentFrameCount;
		private int CurrentLoopCount;
		private bool isPlayColorAni = false;
		private float TimeElapsed = 0;

		void Start ()
		{

		}


		public void PauseColorAni()
		{
			isPlayColorAni=false;
		}

		/** Main Update call.
		 */
		void Update ()
		{
			if(isPlayColorAni)
			{
				TimeElapsed += Time.deltaTime;
				
				if(TimeElapsed >= 1.0f/(float)FPS) 
				{
					// Resetting the timer to 0 drops any leftover time, so each Update moves
					// forward by at most one frame.
					TimeElapsed=0;
					CurrentFrameCount++;
					if(CurrentFrameCount>=frame_num_){
						CurrentFrameCount=0;
						CurrentLoopCount++;
					}
				}
				if(CurrentLoopCount>=Loop&&Loop!=-1)
				{
					isPlayColorAni=false;
				}
			}
		}
	}
}
