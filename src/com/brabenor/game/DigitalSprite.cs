/*
 * Shows a score popup as a row of NGUI digit sprites led by an add sprite, then animates it. Init
 * sizes and hides every sprite, creates an ActionScore from pos, view_chair_id and score and an
 * ActionScaleTo from daley and size_1, and lays out the digits. OnUpdate runs the score action to
 * completion and then the scale action. Render copies their current position and scale onto the
 * transform. OnUpdate returns true when the scale action is done.
 */
using UnityEngine;
using System;
using com.brabenor.tool;
namespace com.brabenor.game
{
    public class DigitalSprite : MonoBehaviour
    {
        #region//数字成员
        [SerializeField]
        private UIPanel panel;

        [SerializeField]
        private UISprite add;

        /// <summary>
        /// One slot per character of the score; its length caps how many characters can be shown.
        /// </summary>
        [SerializeField]
        private UISprite[] digitals_;

        /// <summary>
        /// Only the Left, Center and Right pivot groups shift the layout; any other pivot lays out
        /// like Left.
        /// </summary>
        [SerializeField]
        private UIWidget.Pivot pivot_ = UIWidget.Pivot.Center;

        [SerializeField]
        private Vector2 size = new Vector2(48.0f, 56.0f);


        [SerializeField]
        private Vector2 add_size=new Vector2(49.0f, 49.0f);

        private ActionScore action_score_;
        private ActionScaleTo action_size_;

        public void Init(Vector2 pos, int view_chair_id, int score, float daley, bool is_pivot = false,
            UIWidget.Pivot pivot = UIWidget.Pivot.Center, float size_1 = 1.0f)
        {
            // The serialized pivot is kept unless is_pivot is true.
            if (is_pivot)
            {
                pivot_ = pivot;
            }
            foreach (UISprite sprite in digitals_)
            {
                sprite.width = Mathf.RoundToInt(size.x);
                sprite.height = Mathf.RoundToInt(size.y);
                sprite.pivot = pivot_;
                sprite.gameObject.SetActive(false);
            }

            add.width = Mathf.RoundToInt(add_size.x);
            add.height = Mathf.RoundToInt(add_size.y);
            add.pivot = pivot_;
            add.gameObject.SetActive(false);

            action_score_ = new ActionScore(pos, view_chair_id, score);
            // size_1 is passed as both the x and y arguments.
            action_size_ = new ActionScaleTo(daley, size_1, size_1, 0 );
            // Each character becomes a sprite name, so 1250 uses the sprites named 1, 2, 5 and 0.
            SetDigitals(score.ToString());
        }

        public void SetDepth(int depth)
        {
            if (panel ) 
            {
                panel.depth = depth;
            }
        }

        private void SetDigitals(string score)
        {
           
            char[] arr = score.ToCharArray();
            int total = arr.Length;
            // A score longer than digitals_ leaves every digit hidden.
            if (total > digitals_.Length)
            {
                TestTool.LogWarning("DigitalSprite.cs---SetDigitals()   error:Array index is out of range");
                return;
            }
            float old_x = 0;
            float space_x = size.x;
            switch(pivot_){
                case UIWidget.Pivot.TopLeft:
                case UIWidget.Pivot.Left:
                case UIWidget.Pivot.BottomLeft:
                    {
                        break;
                    }
                case UIWidget.Pivot.Center:
                    {
                        // Centers the row on 0: three 48-wide digits land at -48, 0 and 48.
                        old_x = -size.x * 0.5f * (total - 1);
                        break;
                    }
                case UIWidget.Pivot.TopRight:
                case UIWidget.Pivot.Right:
                case UIWidget.Pivot.BottomRight:
                    {
                        // Ends the row at 0: three digits land at -96, -48 and 0.
                        old_x = -size.x * (total - 1);
                        break;
                    }
            }
            Vector3 vect3 ;
            UISprite temp;
            for (int i = 0; i < total; i++)
            {
                temp = digitals_[i];
                temp.gameObject.SetActive(true);
                temp.spriteName = arr[i].ToString();

                vect3 = Vector3.zero;
                if (i == 0)
                {
                    add.gameObject.SetActive(true);
                    // The add sprite sits a fixed 50 units left of the first digit, whatever
                    // add_size is.
                    vect3.x = old_x-50; 
                    add.transform.localPosition = vect3;
                }
                vect3.x = old_x; 
                temp.transform.localPosition = vect3;
                old_x += space_x;
            }
        }

        public void Render()
        {
            if (transform == null)
            {
                return;
            }
            transform.localPosition = action_score_.position();
            transform.localScale = new Vector3(action_size_.scale().x, action_size_.scale().y, 0);
        }

        /// <summary>
        /// On the call where the score action finishes, the scale action does not step yet; it
        /// starts on the next call.
        /// </summary>
        public bool OnUpdate(float deltaTime)
        {
            if (action_score_.IsDone() == false)
            {
                action_score_.Step(deltaTime);
            }
            else
            {
                action_size_.Step(deltaTime);
                if (action_size_.IsDone())
                {
                    return true;
                }
            }
            return false;
        }

        public void Destroy()
        {
            GameObject.Destroy(gameObject);
        }
        #endregion
    }
}
