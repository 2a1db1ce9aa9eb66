/*
 * Shows floating score numbers by cloning a DigitalSprite template under this object and tracking
 * each clone until it finishes. The ShowScore overloads differ only in where the number appears
 * and how it is sized or layered, and the first picks a preset position from the currency type.
 * Each frame, Update advances every tracked sprite, destroys those whose OnUpdate reports done and
 * then renders the rest. FreeAllDigital destroys and forgets all of them at once.
 */
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.tool;
namespace com.brabenor.game.fish
{
    public class MenuScoreManager : MonoBehaviour
    {
        [SerializeField]
        private Vector3 pos_money;//金币增减时的外层位置
        [SerializeField]
        private Vector3 pos_coupon;//彩金增减时的外层位置
        [SerializeField]
        private Vector3 pos_reguargift;//积分增减时的外层位置

        [SerializeField]
        private DigitalSprite score_;

        /// <summary>
        /// Live number sprites; ShowScore adds entries, and only Update or FreeAllDigital removes
        /// them.
        /// </summary>
        private List<DigitalSprite> score_vector_ = new List<DigitalSprite>();

        void ScoreDestroy(DigitalSprite digital)
        {
            if (null != digital)
            {
                GameObject.Destroy(digital.gameObject);
            }
        }
        /// <summary>
        /// 根据传进来的积分显示所要显示的图片
        /// </summary>
        /// <param name="score">要显示的分数值</param>
        /// <param name="index">要显示的货币类型</param>
        public void ShowScore(int score, int index, bool is_pivot = false, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
        {
            TestTool.LogWarning("tag_global", "-ShowScore-----score = " + score);
            // A Unity object converts to false when unassigned or destroyed, so nothing is shown
            // without a template.
            if (false == score_)
            {
                return;
            }

            // A currency type outside the three cases keeps the money position as its default.
            Vector3 show_pos = pos_money;
            switch (index)
            {
                case (int)CoinType.CoinTypeJetton:
                    {
                        show_pos = pos_money;
                    }
                    break;
                case (int)CoinType.CoinTypeRuby:
                    {
                        show_pos = pos_coupon;
                    }
                    break;
                case (int)CoinType.CoinTypeScore:
                    {
                        show_pos = pos_reguargift;
                    }
                    break;
            }
            GameObject go = GameObject.Instantiate(score_.gameObject) as GameObject;
            DigitalSprite score_sprite = go.GetComponent<DigitalSprite>();
            go.transform.parent = transform;
            score_sprite.transform.localPosition = show_pos;
            score_sprite.transform.localEulerAngles = Vector3.zero;
            score_sprite.transform.localScale = Vector3.one;
            // Init gets the same start position that was set on the transform; 0 and 0.2f are
            // passed the same way by every overload.
            score_sprite.Init(show_pos, 0, score, 0.2f, is_pivot, pivot);
            score_vector_.Add(score_sprite);
        }

        /// <summary>
        /// 根据传进来的积分显示所要显示的图片
        /// </summary>
        /// <param name="vect3">显示分数的位置</param>
        /// <param name="score">要显示的分数值</param>
        public void ShowScore(Vector3 vect3, int score)
        {
            // Places the number at an explicit local position instead of a currency preset.
            GameObject go = GameObject.Instantiate(score_.gameObject) as GameObject;
            DigitalSprite score_sprite = go.GetComponent<DigitalSprite>();
            go.transform.parent = transform;
            score_sprite.transform.localPosition = vect3;
            score_sprite.transform.localEulerAngles = Vector3.zero;
            score_sprite.transform.localScale = Vector3.one;
            score_sprite.Init(vect3, 0, score, 0.2f);
            score_vector_.Add(score_sprite);
        }

        /// <summary>
        /// 根据传进来的积分显示所要显示的图片 大小为size设置
        /// </summary>
        /// <param name="vect3">显示分数的位置</param>
        /// <param name="score">要显示的分数值</param>
        /// <param name="size">显示的大小</param>
        public void ShowScore(Vector3 vect3, int score, float size)
        {
            GameObject go = GameObject.Instantiate(score_.gameObject) as GameObject;
            DigitalSprite score_sprite = go.GetComponent<DigitalSprite>();
            go.transform.parent = transform;
            score_sprite.transform.localScale = Vector3.one;
            score_sprite.transform.localPosition = vect3;
            score_sprite.transform.localEulerAngles = Vector3.zero;
            // size is the only difference from the two-argument overload, and the pivot stays
            // Center.
            score_sprite.Init(vect3, 0, score, 0.2f, false, UIWidget.Pivot.Center, size);
            score_vector_.Add(score_sprite);
        }

        /// <summary>
        /// 根据传进来的积分显示所要显示的图片 大小为size设置
        /// </summary>
        /// <param name="vect3">显示分数的位置</param>
        /// <param name="score">要显示的分数值</param>
        /// <param name="size">显示的大小</param>
        /// <param name="depth">显示的层级</param>
        public void ShowScore(Vector3 vect3, int score, float size, int depth)
        {
            GameObject go = GameObject.Instantiate(score_.gameObject) as GameObject;
            DigitalSprite score_sprite = go.GetComponent<DigitalSprite>();
            go.transform.parent = transform;
            score_sprite.transform.localScale = Vector3.one;
            score_sprite.transform.localPosition = vect3;
            score_sprite.transform.localEulerAngles = Vector3.zero;
            score_sprite.Init(vect3, 0, score, 0.2f, false, UIWidget.Pivot.Center, size);
            // Same as the size overload, with the drawing depth set once Init has run.
            score_sprite.SetDepth(depth);
            score_vector_.Add(score_sprite);
        }

        // Render.
        public void Render()
        {
            // Entries destroyed elsewhere test false under Unity's null check and are skipped.
            foreach (DigitalSprite digital in score_vector_)
            {
                if (digital)
                {
                    digital.Render();
                }
            }
        }

        // Update.
        void Update()
        {
            List<DigitalSprite>.Enumerator digital_it = score_vector_.GetEnumerator();
            // Finished sprites are collected first and removed afterwards, because removing from
            // score_vector_ while enumerating it would throw.
            List<DigitalSprite> delete_vector = new List<DigitalSprite>();
            while (digital_it.MoveNext())
            {
                if (digital_it.Current.OnUpdate(Time.deltaTime))
                {
                    delete_vector.Add(digital_it.Current);
                }
            }

            foreach (DigitalSprite sprite in delete_vector)
            {
                // Each sprite leaves the list before it is destroyed, so the Render call below
                // never reaches it.
                score_vector_.Remove(sprite);
                if (null != sprite)
                {
                    sprite.Destroy();
                }
            }

            // Rendering comes after cleanup, so only unfinished sprites are drawn this frame.
            Render();
        }


        public void FreeAllDigital()
        {
            foreach (DigitalSprite digital in score_vector_)
            {
                if (null != digital)
                {
                    digital.Destroy();
                }
            }
            // The list is cleared after the loop because it cannot change while foreach walks it.
            score_vector_.Clear();
        }

        public Transform GetTransform
        {
            get { return transform; }
        }



    }
}
