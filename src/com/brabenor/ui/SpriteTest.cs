/*
 * Runs every frame, in the editor too, to place this transform from a pixel position measured from
 * the top-left of a screen_width by scree_height canvas. The point is moved to a centre origin
 * with y up. It is then shifted by half the mat size so that the corner or edge named by place_
 * lands on the point.
 */
using UnityEngine;

namespace com.brabenor.ui
{
    [ExecuteInEditMode]
    public class SpriteTest : MonoBehaviour
    {
        [SerializeField]
        float mat_width;
        [SerializeField]
        float mat_height;
        [SerializeField]
        float x_;
        [SerializeField]
        float y_;
        [SerializeField]
        float screen_width = 1280f;
        [SerializeField]
        float scree_height = 720f;
        [SerializeField]
        TestPlace place_ = TestPlace.LEFT_TOP;

        Vector3 vect3 = Vector3.zero;
        void Start()
        {

        }

        void Update()
        {
            float half_width = screen_width * 0.5f;
            float half_height = scree_height * 0.5f;

            float half_mat_width = mat_width * 0.5f;
            float half_mat_height = mat_height * 0.5f;
            // For example, 1280 by 720 with x_ 0 and y_ 0 gives (-640, 360).
            vect3.x = x_ - half_width;
            vect3.y = half_height - y_;

            switch (place_)
            {
                case TestPlace.CENTER_TOP:
                    vect3.y = vect3.y - half_mat_height;
                    break;
                case TestPlace.CENTER:
                    break;
                case TestPlace.CENTER_DOWN:
                    vect3.y = vect3.y + half_mat_height;
                    break;
                case TestPlace.RIGHT_TOP:

                    vect3.y = vect3.y - half_mat_height;
                    vect3.x = vect3.x - half_mat_width;
                    break;
                case TestPlace.RIGHT_CENTER:
                    vect3.x = vect3.x - half_mat_width;
                    break;
                case TestPlace.RIGHT_DOWN:
                    vect3.y = vect3.y + half_mat_height;
                    vect3.x = vect3.x - half_mat_width;
                    break;
                case TestPlace.LEFT_TOP:

                    // With LEFT_TOP the centre moves right and down by half the mat. A 100 by 50
                    // mat placed at (-640, 360) therefore sits at (-590, 335), with its top-left
                    // corner on the point.
                    vect3.y = vect3.y - half_mat_height;
                    vect3.x = vect3.x + half_mat_width;
                    break;
                case TestPlace.LEFT_CENTER:
                    vect3.x = vect3.x + half_mat_width;
                    break;
                case TestPlace.LEFT_DOWN:
                    vect3.y = vect3.y + half_mat_height;
                    vect3.x = vect3.x + half_mat_width;
                    break;
            }
            // z stays 0 because vect3.z is never set.
            this.transform.localPosition = vect3;
        }
    }

}
