/*
 * Shows a string as a row of NGUI character sprites, using the same pivot-based layout as
 * DigitalSprite but with no prefix sprite or animation. InitData replaces the serialized size and
 * pivot and hides every slot. SetNumber then shows one slot per character and hides the rest.
 */
using System;
using UnityEngine;
using com.brabenor.tool;

namespace com.brabenor.game
{
    public class NumberBase : MonoBehaviour
    {
        #region//数字成员
        [SerializeField]
        private UIPanel panel;

        [SerializeField]
        private UISprite[] numbers_;

        [SerializeField]
        private UIWidget.Pivot pivot_ = UIWidget.Pivot.Center;

        [SerializeField]
        private Vector2 size = new Vector2(48.0f, 64.0f);
        #endregion

        /// <summary>
        /// Replaces the serialized size and always sets the pivot, to Center when none is given.
        /// </summary>
        public void InitData(Vector2 size, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
        {
            this.size = size;
            pivot_ = pivot;
            foreach (UISprite sprite in numbers_)
            {
                sprite.width = Mathf.RoundToInt(size.x);
                sprite.height = Mathf.RoundToInt(size.y);
                sprite.pivot = pivot_;
                sprite.gameObject.SetActive(false);
            }
        }

        public void SetDepth(int depth)
        {
            if (panel)
            {
                panel.depth = depth;
            }
        }

        public void SetNumber(string score)
        {
            char[] arr = score.ToCharArray();
            int total = arr.Length;
            // A string longer than numbers_ is rejected and the sprites already shown
            // stay as they are.
            if (total > numbers_.Length)
            {
                TestTool.LogWarning("DigitalSprite.cs---SetDigitals()   error:Array index is out of range");
                return;
            }
            float old_x = 0;
            float space_x = size.x;
            switch (pivot_)
            {
                case UIWidget.Pivot.TopLeft:
                case UIWidget.Pivot.Left:
                case UIWidget.Pivot.BottomLeft:
                    {
                        break;
                    }
                case UIWidget.Pivot.Center:
                    {
                        // Two 48-wide characters with Center land at -24 and 24.
                        old_x = -size.x * 0.5f * (total - 1);
                        break;
                    }
                case UIWidget.Pivot.TopRight:
                case UIWidget.Pivot.Right:
                case UIWidget.Pivot.BottomRight:
                    {
                        old_x = -size.x * (total - 1);
                        // With a right pivot, two 48-wide characters land at -48 and 0, so the
                        // last one sits on the origin.
                        break;
                    }
            }
            Vector3 vect3;
            UISprite temp;
            // Walks every slot rather than just total, so a shorter string hides slots left over
            // from a longer one; 12 after 345 shows 1 and 2 and hides the third slot.
            for (int i = 0, j = numbers_.Length; i < j; i++)
            {
                temp = numbers_[i];
                if (i >= total)
                {
                    temp.gameObject.SetActive(false);
                }
                else
                {
                    temp.gameObject.SetActive(true);
                    temp.spriteName = arr[i].ToString();

                    vect3 = Vector3.zero;
                    vect3.x = old_x;
                    // Only x is laid out; y and z are reset to 0.
                    temp.transform.localPosition = vect3;
                    old_x += space_x;
                }
            }

        }

        /// <summary>
        /// Destroys the whole GameObject, not just this component.
        /// </summary>
        public void Destroy()
        {
            GameObject.Destroy(gameObject);
        }
    }
}
