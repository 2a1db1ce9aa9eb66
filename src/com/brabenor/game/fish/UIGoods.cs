/*
 * Drives a reward sprite that flies to a target and reports back when its tween finishes. ItemAnim
 * holds the shared pieces: the position tween, the sprite, its starting x scale and a completion
 * callback. It leaves the wake-up and completion steps to subclasses. In UIGoods, Move or Play
 * starts a tween. When onComplete is triggered, it calls the registered callback with itself and,
 * if backfun is set, asks the player to play its coupon animation.
 */
using System;
using com.brabenor.config;
using com.brabenor.commonality;
using UnityEngine;
namespace com.brabenor.game.fish
{
    /// <summary>
    /// 恭喜获得文本效果
    /// </summary>
    [Serializable]
    public abstract class ItemAnim : MonoBehaviour
    {
        [SerializeField]
        protected TweenPosition t_pos_;
        [SerializeField]
        protected UISprite sprite;

        protected Player currPlayer;

        protected float scale_size;

        protected Action<ItemAnim> fun;

        private void Awake()
        {
            // Reads the sprite's x scale before the subclass's OnAwake runs, so a subclass can
            // already rely on ScaleSize there.
            scale_size = sprite.transform.localScale.x;
            OnAwake();
        }

        protected abstract void OnAwake();

        public void RegistFun(Action<ItemAnim> fun) 
        {
            this.fun = fun;
        }

        public void onComplete()
        {
            Complete();
        }

        protected abstract void Complete();

        public int Width
        {
            get { return sprite.width; }
        }

        public int Height
        {
            get { return sprite.height; }
        }

        public float ScaleSize
        {
            get { return scale_size; }
        }
    }

    public class UIGoods : ItemAnim 
    {
        [SerializeField]
        private UISprite sprite_flag;   ///需要额外播放的碎片标记

        [SerializeField]
        protected TweenPosition coin_tween;

        protected bool backfun = true;

        protected override void OnAwake()
        {

        }

        protected override void Complete()
        {
            if(fun != null) 
            {
                fun(this);
            }
            // backfun holds the value passed to the latest Move call, so a move started with false
            // skips the player's coupon animation.
            if (backfun && currPlayer) 
            {
                currPlayer.PlayCouponAnim();
            }
        }

        public void Play(Vector3 from, Vector3 vect)
        {
            this.coin_tween.from = from;
            this.coin_tween.to = vect;
            this.coin_tween.ResetToBeginning();
            this.coin_tween.PlayForward();
        }

        public void SetSpriteName(string sprite_name)
        {
            // The sprite is swapped and resized only when the name differs, so repeated calls with
            // the same name leave its size untouched.
            if (!sprite.spriteName.Equals(sprite_name))
            {
                sprite.spriteName = sprite_name;
                sprite.MakePixelPerfect();
            }
        }

        public void Move(Vector3 from, Vector3 coin_pos, float delay, bool backfun)
        {
            this.backfun = backfun;
            t_pos_.from = from;
            t_pos_.to = coin_pos;
            // The speed is fixed at 1000 units per second, so a 500-unit distance gives a 0.5 s
            // tween.
            t_pos_.duration = Vector3.Distance(t_pos_.from, t_pos_.to) / (1000);//速度
            // The flight waits three seconds beyond the caller's delay, so a delay of 0.5 starts
            // it after 3.5 s.
            t_pos_.delay = delay + 3;
            t_pos_.ResetToBeginning();
            t_pos_.PlayForward();

            coin_tween.transform.localEulerAngles = Vector3.zero;
        }

        public void SetSpriteFlagName(string sprite_names)
        {
            if (sprite_flag)
            {
                // A null or empty name keeps the flag's previous sprite.
                if (!String.IsNullOrEmpty(sprite_names))
                {
                    sprite_flag.spriteName = sprite_names;
                }
            }
        }

        public void SpriteFlagActive(bool ative)
        {
            if (sprite_flag)
            {
                sprite_flag.gameObject.SetActive(ative);
            }
        }
    }
}
