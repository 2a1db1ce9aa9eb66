/*
 * Wraps a UI2DSpriteIG with frame-animation control forwarded to a PlayAnimationByArray on the
 * same object, plus a per-frame colour fade. Awake caches that component and the starting colour;
 * Play, Pause and ResetToPlay do nothing, and IsPlay reports false, when it is missing.
 * RenderFrameColor steps the green and blue channels on each call and restores the starting colour
 * after frame_num_ calls, while PlayColorAni resets the counters and colour.
 */
using UnityEngine;

namespace com.brabenor.game.fish
{
	/// <summary>
	/// 精灵动画
	/// </summary>
	public class SpriteAnimaction : UI2DSpriteIG
	{
		/// <summary>
		/// 颜色动画模式
		/// </summary>
		enum ColorAniType
		{
			/// <summary>
			/// 顾名思义,线性
			/// </summary>
			Liner,
			/// <summary>
			/// 循环
			/// </summary>
			Loop,
			/// <summary>
			/// 乒乓
			/// </summary>
			PingPang
		}

		public PlayAnimationByArray anim_;

		private Color	color_init_;
		private Color	curr_color_;
		int frame_num_ = 30;//不含第一帧 [0-frame_num]
		int color_loop_num;
		int color_loop_curr_num;

		ColorAniType color_ani_type = ColorAniType.Loop;

		int CurrentFrameCount;	// 当前帧计数
		int CurrentLoopCount;	// 当前循环计数

		bool is_repeat;
		protected override void Awake ()
		{
			base.Awake ();
			anim_ = GetComponent<PlayAnimationByArray>();
			color_init_ = color;
			curr_color_ = color;
		}

		public void PauseColorAni()
		{
		}

		/// <summary>
		/// 渲染当前帧
		/// </summary>
		private void RenderFrameColor()
		{
			// 255/frame_num_ is integer division, so with 30 frames each call lowers g and b by 8,
			// while PingPang with is_repeat set raises them by a thirtieth of their starting
			// value.
			if(color_ani_type == ColorAniType.PingPang)
			{
				if(is_repeat)
				{
					curr_color_.g += color_init_.g/frame_num_;
					curr_color_.b += color_init_.b/frame_num_;
				}
				else
				{
					curr_color_.g -= 255/frame_num_;
					curr_color_.b -= 255/frame_num_;
				}
			}
			else
			{
				curr_color_.g -= 255/frame_num_;
				curr_color_.b -= 255/frame_num_;
			}
			com.brabenor.tool.TestTool.Log("---------curr_color_= "+curr_color_+"---------frame_num_= "+frame_num_);
			//设置颜色
			color = curr_color_;

			
			CurrentFrameCount++;	// 帧计数加1
			
			// 如果达到总帧数
			if (CurrentFrameCount >= frame_num_)
			{
				// 则重置帧计数
				curr_color_ = color_init_;
				// After frame_num_ calls, 30 by default, the next call starts again from
				// color_init_.
				CurrentFrameCount = 0;
				CurrentLoopCount++;	// 循环数加1
			}
		}

		public void PlayColorAni()
		{
			CurrentFrameCount = 0;
			CurrentLoopCount = 0;
			color = color_init_;
		}

		/// <summary>
		/// 指示动画状态是否正在播放
		/// </summary>
		public bool IsPlay
		{
			get
			{
				if(!anim_) 
				{
					return false;
				}
				
				return anim_.IsPlay();
			}
		}
		
		/// <summary> 
		/// 播放动画
		/// </summary>
		public void Play()
		{
			if(!anim_) return;
			
			anim_.Play();
		}
		/// <summary>
		/// 播放动画的帧
		/// </summary>
		/// <param name="index"></param>
		public void Play(int index)
		{
			if(!anim_) return;
			
			anim_.Play(index);
		}

		/// <summary>
		/// 暂停或继续播放动画
		/// </summary>
		public void Pause()
		{
			if(!anim_) return;

			anim_.Pause();
		}

		/// <summary>
		/// 重置状态并播放动画
		/// </summary>
		public void ResetToPlay()
		{
			if(!anim_) return;
			
			anim_.ResetToPlay();
		}
	}
}
