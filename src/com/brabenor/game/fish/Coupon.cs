using UnityEngine;

namespace com.brabenor.game.fish
{
    /// <summary>
    /// A coupon won from a fish, shown as the coupon kind's sprite; it hops, then flies to the
    /// player's coin anchor.
    /// </summary>
    public class Coupon : UIGoods
    {
        /// <summary>
        /// Sprite numbers of the coupon kinds "a" to "i".
        /// </summary>
        private static readonly int[] coupon_sprites = { 45, 51, 52, 130, 48, 47, 49, 50, 46 };

        public void ConponItem(string item_type)
        {
            int index = string.IsNullOrEmpty(item_type) ? -1 : "abcdefghi".IndexOf(item_type[0]);
            if (index >= 0)
            {
                SetSpriteName("yxjm-" + coupon_sprites[index]);
            }
        }

        public void SetSize(float size)
        {
            sprite.transform.localScale = Vector3.one * scale_size * size;
        }

        public void Move(Vector3 from, Player player, float delay)
        {
            currPlayer = player;
            Move(from, player.coin_pos, delay, true);
        }
    }
}
