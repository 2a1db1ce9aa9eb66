/*
 * Drives one shell sprite in the treasure round. While alive, it loops the first few frame names
 * at a fixed rate, and once caught it stays on a result frame. One TweenPosition both slides the
 * shell between two fixed points and shakes it sideways when hit. Each tween starts only if the
 * component is not already running, so a hit during a move or a shake is ignored.
 */
using UnityEngine;
using com.brabenor.cmd_fish;
using System.Collections.Generic;
using com.brabenor.game.fish;

namespace com.brabenor.game.treasure {
    public class FishShell : MonoBehaviour
    {
        [SerializeField]
        private UISprite sprite_;
        [SerializeField]
        private TweenPosition Tween_pos;
        [SerializeField]
        private UISpriteAnimationExtend fish_Swimming_;
        private string                  get_pearl = string.Empty;

        [SerializeField]
        private List<string>            names = null;
        [SerializeField]
        private int                     FPS = 30;
        [SerializeField]
        private int normal_loop_frame = 2;
        [SerializeField]
        private int result_shell_index = 3;
        [SerializeField]
        private int shell_null_index = 4;
        [SerializeField]
        private float move_duration = 1.0f;
        [SerializeField]
        private Vector2                 move_from = Vector2.zero;
        [SerializeField]
        private Vector2                 move_to = Vector2.zero;
        [SerializeField]
        private float shake_size = 10f;
        [SerializeField]
        private float shake_duration = 0.5f;
        [SerializeField]
        private float shake_dead_duration = 0.3f;

        /// <summary>
        /// Set once in Awake to the number of sprite names. It stays 0 when names is null, which
        /// turns off the frame loop and the caught frame.
        /// </summary>
        private int                     frame_num_ = 0;
        private int                     CurrentFrameCount;
        private float                   TimeElapsed;

        private bool                    isDead = false;   

        void Awake()
        {
            if (names != null)
            {
                frame_num_ = names.Count;
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Being dead stops the loop, and so does a names list with one entry or none.
            if (!isDead && frame_num_ > 1)
            {
                TimeElapsed += Time.deltaTime;
                if (TimeElapsed >= 1f / FPS)
                {
                    // The timer is reset to zero instead of reduced by one frame time, so leftover
                    // time is dropped and the loop can run a little slower than FPS.
                    TimeElapsed = 0f;
                    CurrentFrameCount++;
                    // Only indices below normal_loop_frame are shown. With the default of 2, the
                    // sprite alternates between names 1 and 0.
                    if (CurrentFrameCount>= normal_loop_frame)
                    {
                        CurrentFrameCount = 0;
                    }

                    // When normal_loop_frame is larger than the names list, the change is skipped
                    // instead of indexing past the end.
                    if (sprite_ && CurrentFrameCount < frame_num_)
                    {
                        sprite_.spriteName = names[CurrentFrameCount];
                    }
                }
            }
        }

        private void Shake(EventDelegate shake_delegate, Keyframe[] keys, float duration)
        {
            if (Tween_pos)
            {
                // The tween runs from shake_size left of the current position to shake_size right
                // of it, so a curve value of 0.5 is the starting spot, and both hit curves end at
                // 0.5 to leave the shell where it was. With shake_size 10 and x at 100, a value of
                // 0 maps to 90 and 1 maps to 110.
                Vector3 pos = transform.localPosition;
                pos.x -= shake_size;
                Tween_pos.animationCurve = new AnimationCurve(keys);
                Tween_pos.from = pos;
                pos.x += shake_size*2;
                Tween_pos.to = pos;
                Tween_pos.duration = duration;
                Tween_pos.ResetToBeginning();
                Tween_pos.PlayForward();
                Tween_pos.SetOnFinished(shake_delegate);
            }
        }

        public void Move()
        {
            if (Tween_pos != null && !Tween_pos.enabled)
            {
                Vector3 pos = transform.localPosition;
                Keyframe[] move_keys = new Keyframe[]{
                 new Keyframe(0, 0),
                new Keyframe(1.0f, 1.0f),
            };
                // A straight line from 0 to 1 gives constant speed from move_from to move_to. Both
                // are Vector2, so z becomes 0.
                Tween_pos.animationCurve = new AnimationCurve(move_keys);
                Tween_pos.from = move_from;
                Tween_pos.to = move_to;
                Tween_pos.duration = move_duration;
                Tween_pos.ResetToBeginning();
                Tween_pos.PlayForward();
            }
        }

        public bool Dead
        {
            get
            {
                return isDead;
            }
            set
            {
                isDead = value;
            }
        }

        public string PearlType
        {
            get
            {
                return get_pearl;
            }
            set
            {
                get_pearl = value;
            }
        }

        public void CatchShell(bool have_peal)
        {
            isDead = true;

            // result_shell_index is shown when have_peal is true and shell_null_index otherwise.
            // The guard compares only shell_null_index with the name count, so with the default of
            // 4 the list needs five names.
            if (sprite_ && shell_null_index < frame_num_)
            {
                sprite_.spriteName = names[have_peal?result_shell_index:shell_null_index];
            }
        }

        public void Attack(bool strong = false)
        {
            if (Tween_pos != null && !Tween_pos.enabled)
            {
                if (strong)
                {
                    Keyframe[] keys = new Keyframe[]{
                    new Keyframe(0, 0),
                    new Keyframe(0.1f, 2f),
                    new Keyframe(0.2f, -1),
                    new Keyframe(0.3f, 1.4f),
                    new Keyframe(0.4f, -0.4f),
                    new Keyframe(0.5f, 1f),
                    new Keyframe(0.6f, 0f),
                    new Keyframe(0.7f, 0.7f),
                    new Keyframe(0.8f, 0.3f),
                    new Keyframe(0.9f, 0.6f),
                    new Keyframe(1.0f, 0.5f),
                };
                    // The strong hit swings further, overshooting to curve values 2 and -1, and
                    // with the default shake_duration of 0.5 it lasts 0.4 seconds.
                    Shake(new EventDelegate(), keys, shake_duration*0.8f);
                }
                else
                {
                    Keyframe[] keys = new Keyframe[]{
                        new Keyframe(0, 0),
                        new Keyframe(0.2005668f, 1f),
                        new Keyframe(0.3908494f, 0.2f),
                        new Keyframe(0.560759f, 0.8f),
                        new Keyframe(0.6959161f, 0.4f),
                        new Keyframe(0.8834690f, 0.6f),
                        new Keyframe(1.000000f, 0.5f),
                };
                    Shake(new EventDelegate(), keys, shake_duration);
                }
            }
        }


		public void PausepSpriteAnimation()
		{
			if (fish_Swimming_)
			{
				fish_Swimming_.Pause();
            }
		}

		public void SetSpriteSize(int width, int height)
		{
			if (sprite_)
			{
				sprite_.width = width;
				sprite_.height = height;
			}
		}

        public void SetPosition()
        {
            transform.localPosition = new Vector2(640, 360);
        }
 
    }
}
