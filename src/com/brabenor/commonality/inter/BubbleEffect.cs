/*
 * Moves a bubble sprite between two local positions with a position tween and remembers the speed
 * of that move. Later moves can then keep the same pace. When onComplete is invoked, the bubble
 * passes itself to the registered callback. Move has to run before ContinueMove, because the speed
 * stays zero until then.
 */
using System;
using UnityEngine;
namespace com.brabenor.commonality.inter
{
    public class BubbleEffect : MonoBehaviour
    {
        [SerializeField]
        private TweenPosition t_pos_;
        [SerializeField]
        private UISprite sprite;
        private int id_parent;
        private Action<BubbleEffect> fun;
        /// <summary>
        /// The speed is in local units per second and is set only by Move. Until Move runs it stays
        /// zero, and ContinueMove then reuses the tween's existing duration.
        /// </summary>
        private float speed;
        public void RegistFun(Action<BubbleEffect> fun)
        {
            this.fun = fun;
        }
        public void Move(Vector3 from, Vector3 to, float duration)
        {
            this.t_pos_.from = from;
            this.t_pos_.to = to;
            this.t_pos_.duration = duration;
            this.t_pos_.ResetToBeginning();
            this.t_pos_.PlayForward();
            base.transform.localEulerAngles = Vector3.zero;
            // For example, a move from (0,0,0) to (300,0,0) over 1.5 seconds stores a speed of
            // 200.
            this.speed = Vector3.Distance(from, to) / duration;
        }
        public void ContinueMove(Vector3 to)
        {
            // The new leg starts from where the bubble is now, not from the previous target, so
            // changing course mid-flight does not make it jump.
            this.t_pos_.from = base.transform.localPosition;
            this.t_pos_.to = to;
            // This keeps the pace of the last Move. At a speed of 200 with 100 units to go, the
            // duration becomes 0.5.
            this.t_pos_.duration = ((this.speed > 0f) ? (Vector3.Distance(this.t_pos_.from, to) / this.speed) : this.t_pos_.duration);
            this.t_pos_.ResetToBeginning();
            this.t_pos_.PlayForward();
        }
        public void SetLocalScale(Vector3 size)
        {
            base.transform.localScale = size;
        }
        public void SetLocalEulerAngles(Vector3 angle)
        {
            base.transform.localEulerAngles = angle;
        }
        /// <summary>
        /// The bubble passes itself to the callback, so one handler can serve many bubbles. Nothing
        /// happens if no callback is registered.
        /// </summary>
        public void onComplete()
        {
            if (this.fun != null)
            {
                this.fun(this);
            }
        }
        public void SetSprite(UIAtlas atlas, string spritename)
        {
            // The atlas is assigned only when it differs; the sprite name is then set whenever it
            // differs, whether or not the atlas changed.
            if (this.sprite && atlas)
            {
                if (this.sprite.atlas != atlas)
                {
                    this.sprite.atlas = atlas;
                }
                if (!string.IsNullOrEmpty(spritename) && !this.sprite.spriteName.Equals(spritename))
                {
                    this.sprite.spriteName = spritename;
                }
            }
        }
        public void SetDepth(int depth)
        {
            if (this.sprite && this.sprite.depth != depth)
            {
                this.sprite.depth = depth;
            }
        }
        public int ParentID
        {
            get
            {
                return this.id_parent;
            }
            set
            {
                this.id_parent = value;
            }
        }
    }
}
