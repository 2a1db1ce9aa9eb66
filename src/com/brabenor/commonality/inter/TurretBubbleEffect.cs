/*
 * Bubbles are moved in a straight horizontal line from x 0 to pos_x_move, each at a random height,
 * scale and duration. The duration is drawn directly from a range, not worked out from distance
 * and speed. OnUpdate just forwards to the base class's OnUpdate2.
 */
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    public class TurretBubbleEffect : UIBubbleManager
    {
        [SerializeField]
        private float duration_min = 2;
        [SerializeField]
        private float duration_max = 4;

        protected override void OnAwake()
        {
        }

        protected override void BubbleMove(BubbleEffect bubble)
        {

            if (bubble)
            {
                float final_y = Random.Range(pos_y_min, pos_y_max);
                float scale = Random.Range(scale_min, scale_max);
                // A larger duration means a slower bubble; with the defaults every bubble takes
                // between 2 and 4 seconds to cross.
                float duration = Random.Range(duration_min, duration_max);
                bubble.SetLocalScale(new Vector3(scale, scale, scale));
                bubble.SetLocalEulerAngles(Vector3.zero);
                // Start and end share the same y, so the path is purely horizontal, and the
                // rotation is reset beforehand so no earlier tilt carries over.
                bubble.Move(new Vector3(0, final_y, 0), new Vector3(pos_x_move, final_y, 0), duration);
            }

        }

        public override void OnUpdate(float deltaTime)
        {
            OnUpdate2(deltaTime);
        }
    }
}
