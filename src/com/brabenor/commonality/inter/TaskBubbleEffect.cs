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
                // Speed is the travel distance divided by a random factor, so a larger speed_min
                // or speed_max gives a smaller value; with pos_x_move 100 and a factor of 2 the
                // value is 50.
                float speed = pos_x_move / Random.Range(speed_min, speed_max);
                bubble.SetLocalScale(new Vector3(scale, scale, scale));
                bubble.SetLocalEulerAngles(Vector3.zero);
                // Every bubble moves horizontally from x 0 to pos_x_move at one random height, so
                // its path stays level.
                bubble.Move(new Vector3(0, final_y, 0), new Vector3(pos_x_move, final_y, 0), speed);
            }

        }

        public override void OnUpdate(float deltaTime)
        {
            OnUpdate2(deltaTime);
        }
    }
}
