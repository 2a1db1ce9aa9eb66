/*
 * Animates one NGUI chip column: the column sprite fills upward while an animated top coin rides
 * at the fill line, and the score appears above it once the fill ends. Init stores the
 * MyActionInterval and score, hides the top coin and number, empties the fill and sets status to
 * MOVE. OnUpdate steps the action and uses position().y as the fill fraction. When the action is
 * done, the status becomes STOP, the top coin hides and ShowNumber runs.
 */
using com.brabenor.game;
using System.Collections.Generic;
using UnityEngine;
namespace com.brabenor.game.fish
{
    public class Jetton : MonoBehaviour
    {
        /// <summary>
        /// Cached position, so either axis can be set without reading the transform; z stays 0.
        /// </summary>
        [System.NonSerialized]
        public Vector3 postion = Vector2.zero;
        [System.NonSerialized]
        public bool move;
        [System.NonSerialized]
        public int add_tick = 0;
        [System.NonSerialized]
        public int color_index = 0;
        [System.NonSerialized]
        public int score=0;
        /// <summary>
        /// Copied into the top coin animation's sprite names in Awake through ToolList.ResetList.
        /// </summary>
        [SerializeField]
        private List<string> coin_spritenames;
        [SerializeField]
        private UISprite spr_jetton_;
        [SerializeField]
        private NumberBase spr_num;
        [SerializeField]
        private UISpriteAnimationExtend ani_top_coin;
        private int view_chair_id;
        private MyActionInterval action_jetton;
        /// <summary>
        /// Top coin's starting local position from Awake; only y is rewritten afterwards, so x and
        /// z are kept.
        /// </summary>
        private Vector3 top_coin_pos;

        /// <summary>
        /// Divisor for the number's offset above the column; the division is on integers, so it
        /// must be nonzero when a positive score is shown.
        /// </summary>
        private int kMaxLayerCount;

        public enum Status
        {
            MOVE,
            STOP,
            DESTROY
        }
        private Status status;

        void Awake()
        {
            if (ani_top_coin)
            {
                top_coin_pos = ani_top_coin.transform.localPosition;
                if (null != coin_spritenames)
                {
                    ani_top_coin.mSpriteNames = ToolList<string>.ResetList(coin_spritenames);
                }
            }
        }

        public void Init(int view_chair_id, MyActionInterval action, int score, bool move, int kMaxLayerCount)
        {
            this.score = score;
            this.view_chair_id = view_chair_id;
            this.action_jetton = action;
            this.move = move;
            this.kMaxLayerCount = kMaxLayerCount;

            TopCoinActive(false);
            SetNumberActive(false);
            SetFillAmount(0);
            status = Status.MOVE;
        }

        public void SetPositionX(float x)
        {
            postion.x = x;
            transform.localPosition = postion;
        }

        public void SetPositionY(float y)
        {
            postion.y = y;
            transform.localPosition = postion;
        }

        public void SetPosition(float x, float y)
        {
            postion.x = x;
            postion.y = y;
            transform.localPosition = postion;
        }

        public void OnUpdate(float delta_time)
        {
            // Only MOVE does work, so once the action finishes, later calls leave the column
            // unchanged.
            if (status == Status.MOVE)
            {
                action_jetton.Step(delta_time);
                if (action_jetton.IsDone())
                {
                    status = Status.STOP;
                    TopCoinAniEnd();
                }
                else
                {
                    TopCoinActive(true);
                }
                // Still runs on the finishing step, so the fill reaches its final value, but
                // status is STOP by then and the top coin is not moved.
                Render();
            }
        }

        private void Render()
        {
            float distY = 0;
            // Example: height 120 and fraction 0.5 put the top coin at y 60.
            distY = spr_jetton_.height * action_jetton.position().y;
            SetFillAmount(action_jetton.position().y);
            if (status == Status.MOVE && ani_top_coin)
            {
                top_coin_pos.y = distY;
                ani_top_coin.transform.localPosition = top_coin_pos;
            }
        }

        private void SetFillAmount(float amount)
        {
            if (spr_jetton_)
            {
                spr_jetton_.fillAmount = amount;
            }
        }

        #region//上升的那层金币
        private void TopCoinActive(bool active)
        {
            if (ani_top_coin)
            {
                // SetActive is called only when the state actually changes.
                if (!ani_top_coin.gameObject.activeSelf.Equals(active))
                {
                    ani_top_coin.gameObject.SetActive(active);
                }
            }
        }

        private void TopCoinAniEnd()
        {
            TopCoinActive(false);
            ShowNumber(score);
        }
        #endregion
        #region//上升结束后的数字显示--函数
        private void ShowNumber(int number)
        {
            if (number > 0 && spr_num)
            {
                // Height 120, fraction 1 and kMaxLayerCount 10 give 120 + 120/10*2 = 144;
                // top_coin_pos is reused, so the number keeps the top coin's x.
                top_coin_pos.y = spr_jetton_.height * action_jetton.position().y + spr_jetton_.height / kMaxLayerCount * 2;
                spr_num.transform.localPosition = top_coin_pos;

                Vector3 vect = Vector3.zero;
                // Chair ids 2 and above get the number rotated 180 degrees about z.
                if (view_chair_id >= 2)
                {
                    vect.z = 180;
                } 
                spr_num.transform.localEulerAngles = vect;
                spr_num.SetNumber(number.ToString());
                SetNumberActive(true);
            }
        }

        public int CellWidth { get { return spr_jetton_.width; } }
        public int CellHeight { get { return spr_jetton_.height; } }

        private void SetNumberPosition(Vector3 vect3)
        {
            if (spr_num)
            {
                spr_num.transform.localPosition = vect3;
            }
        }

        private void SetNumberActive(bool active)
        {
            if (spr_num)
            {
                if (!spr_num.gameObject.activeSelf.Equals(active))
                {
                    spr_num.gameObject.SetActive(active);
                }
            }
        }
        #endregion
    }
}
