using UnityEngine;

namespace com.brabenor.game.fish
{
    /// <summary>
    /// A coin dropped by a caught fish: it waits a moment where it fell, then flies to a seat's
    /// coin anchor at 1000 units per second and is handed back to its pool.
    /// </summary>
    public class Coin : ItemAnim
    {
        protected override void OnAwake()
        {
            EventDelegate.Set(t_pos_.onFinished, onComplete);
        }

        public void Init()
        {
            currPlayer = null;
            sprite.transform.localScale = Vector3.one * scale_size;
        }

        public void Move(Vector3 from, Player player, int score)
        {
            currPlayer = player;
            Move(from, player.coin_pos, score);
        }

        public void Move(Vector3 from, Vector3 coin_position, int score)
        {
            t_pos_.from = from;
            t_pos_.to = coin_position;
            t_pos_.duration = Vector3.Distance(from, coin_position) / 1000f;
            t_pos_.delay = 0.8f;
            t_pos_.ResetToBeginning();
            t_pos_.PlayForward();
        }

        /// <summary>
        /// The seat's coin counter plays when the coin arrives.
        /// </summary>
        protected override void Complete()
        {
            if (fun != null)
            {
                fun(this);
            }
            if (currPlayer)
            {
                currPlayer.PlayCoinAnim();
            }
        }
    }
}
