/*
 * A reward item popup. Setters fill in the item icon, count label and background chip icon, then
 * Play shows the view and starts its scale, position and color tweens with the same delay. The
 * position tween always starts at x 0 and ends at the caller's x, so each item can fly to its own
 * offset. Only the scale tween is given the callback, which is why that tween's duration is
 * exposed.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.tool;
using com.brabenor.game.fish;

namespace com.brabenor.game.treasure {
    public class GetGoods : UIViewM {

        [SerializeField]
        TweenColor tween_col;
        [SerializeField]
        TweenPosition tween_pos;
        [SerializeField]
        TweenScale tween_scale;

        [SerializeField]
        UISprite sprite_goods;
        [SerializeField]
        UISprite sprite_chip;
        [SerializeField]
        UILabel num;

        /// <summary>
        /// Only the x of the serialized from/to vectors is overwritten; y and z keep their
        /// inspector values. Duration and curve are read back from each tween's own settings.
        /// </summary>
        public void Play(float delay, float x, EventDelegate.Callback callback) {
            Show();
            tween_pos.from.x = 0;
            tween_pos.to.x = x;
            // The callback goes only to the scale tween; the color tween gets null and the
            // position tween gets no callback at all.
            TweenAnimControl.TweenScalePlay(tween_scale, tween_scale.from, tween_scale.to, tween_scale.duration, delay, tween_scale.animationCurve, callback);
            TweenAnimControl.TweenPositionPlay(tween_pos, tween_pos.from, tween_pos.to, tween_pos.duration, delay, tween_pos.animationCurve);
            TweenAnimControl.TweenColorPlay(tween_col, tween_col.from, tween_col.to, tween_col.duration, delay, tween_col.animationCurve, null);
        }

        /// <summary>
        /// 物品图标名字
        /// </summary>
        /// <param name="name"></param>
        public void SetSpriteGoodsName(string name) {
            // Unity's bool check skips a missing or destroyed sprite, and a null or empty name
            // leaves the current sprite unchanged.
            if (sprite_goods&&!string.IsNullOrEmpty(name)) {
                sprite_goods.spriteName = name;
            }
        }
        /// <summary>
        /// 物品的数量
        /// </summary>
        /// <param name="number"></param>
        public void SetGoodsNum(string number) {
            // The label is first activated and then hidden again when number is null or empty. An
            // empty count therefore hides the label instead of showing an old value, though its
            // old text stays in place.
            if(num){
                num.gameObject.SetActive(true);
                if (!string.IsNullOrEmpty(number)) {
                    num.text = number;
                }else{
                    num.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 背景珍珠图标名字
        /// </summary>
        /// <param name="name"></param>
        public void SetSpriteChipName(string name) {
            if (sprite_chip&&!string.IsNullOrEmpty(name)) {
                sprite_chip.spriteName = name;
            }
        }

        public void SpriteChipActive(bool active) {
            if (sprite_chip) {
                sprite_chip.gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// The scale tween's duration; the scale tween is also the one that fires the Play
        /// callback.
        /// </summary>
        public float GetTweenScaleDuration { get { return tween_scale.duration; } }

    }
}
