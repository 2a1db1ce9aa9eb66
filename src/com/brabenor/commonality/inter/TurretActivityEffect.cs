/*
 * When its object is enabled, this component gradually reveals a sprite from empty to full with a
 * vertical fill, then switches the sprite to simple drawing. Each OnEnable starts the reveal over
 * again.
 */
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    [System.Serializable]
    public class TurretActivityEffect : MonoBehaviour
    {
        [SerializeField]
        private UISprite sprite_1;
        [SerializeField]
        private float time_scale = 1f;

        //是否开始工作
        private float step;
        private bool is_start;

        private void Awake()
        {


        }

        /// <summary>
        /// The fill is reset here rather than in Awake, so the reveal plays again every time the
        /// object becomes active.
        /// </summary>
        private void OnEnable()
        {
            step = 0;
            is_start = true;
            sprite_1.type = UIBasicSprite.Type.Filled;
            sprite_1.fillDirection = UIBasicSprite.FillDirection.Vertical;
            sprite_1.fillAmount = 0f;
        }

        private void Update()
        {
            if (!is_start)
            {
                return;
            }
            // The fill grows by time_scale per second; with time_scale 0.5 it reaches 1 after
            // about two seconds.
            step += time_scale * Time.deltaTime;
            sprite_1.fillAmount = step;

            // Once the fill reaches 1, the sprite is drawn as a simple sprite again and Update
            // does nothing further until the next enable.
            if (step >= 1)
            {
                is_start = false;
                sprite_1.type = UIBasicSprite.Type.Simple;
            }

        }


    }
}
