using UnityEngine;

namespace com.brabenor.commonality.inter
{
    public class TaskBubbleEffect : UIBubbleManager
    {
        [SerializeField]
        private float speed_min = 1;
        [SerializeField]
        private float speed_max = 2;

        protected override void OnAwake()
        {
        }

        protected override void BubbleMove(BubbleEffect bubble)
        {

            if (bubble)
            {
                float final_y = Random.Range(pos_y_min, pos_y_max);
                float scale = Random.Range(scale_min, scale_max);
                // The duration is the travel distance divided by a random speed, so a larger
                // speed_min or speed_max gives a shorter duration; with pos_x_move 100 and a speed
                // of 2 it is 50.
                float duration = pos_x_move / Random.Range(speed_min, speed_max);
                bubble.SetLocalScale(new Vector3(scale, scale, scale));
                bubble.SetLocalEulerAngles(Vector3.zero);
                // Every bubble moves horizontally from x 0 to pos_x_move at one random height, so
                // its path stays level.
                bubble.Move(new Vector3(0, final_y, 0), new Vector3(pos_x_move, final_y, 0), duration);
            }

        }

        public override void OnUpdate(float deltaTime)
        {
            OnUpdate2(deltaTime);
        }
    }
}
