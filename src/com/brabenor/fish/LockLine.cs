/*
 * Draws a lock indicator from a gun point to a target: a flag sprite at the target and a dotted
 * line of sprites between them. Line sprites are instantiated from line_pre when needed, kept in
 * line_list and reused across calls. Show places the flag, works out how many segments fit and
 * positions them from the muzzle outward, hiding any extras. Hide deactivates the flag and every
 * pooled sprite.
 */
using com.brabenor.cmd_fish;
using com.brabenor.tool;
using System.Collections.Generic;
using UnityEngine;

namespace com.brabenor.fish
{
    public class LockLine : MonoBehaviour
    {
        [SerializeField]
        private UISprite lock_chairid_flag;
        [SerializeField]
        private GameObject line_pre;
        private List<UISprite> line_list;
        /// <summary>
        /// Size of each line sprite; segments are spaced twice its width apart.
        /// </summary>
        private Vector2 line_size = new Vector2(40, 40);
        void Awake()
        {
            line_list = new List<UISprite>();
            Hide();
        }

        /// <summary>
        /// me selects which of two flag sprite names is used.
        /// </summary>
        public void SetLockFlag(bool me)
        {
            if (lock_chairid_flag)
            {
                if (me)
                {
                    lock_chairid_flag.spriteName = "yxjm-99";
                }
                else
                {
                    lock_chairid_flag.spriteName = "yxjm-83";
                }
            }
        }

        /// <summary>
        /// New sprites are appended inactive, so the line_list index matches segment order along
        /// the line.
        /// </summary>
        private void OnCreate()
        {
            GameObject obj = GameObject.Instantiate(line_pre) as GameObject;
            obj.transform.parent = transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = Vector3.zero;
            obj.transform.localScale = Vector3.one;

            UISprite sprite = obj.GetComponent<UISprite>();
            sprite.width = Mathf.CeilToInt(line_size.x);
            sprite.height = Mathf.CeilToInt(line_size.y);
            obj.SetActive(false);
            line_list.Add(sprite);
            TestTool.LogWarning("tag_playermgr", "-----line_size=(" +
                sprite.width + "," + sprite.height + ")----temp=" + sprite + "------line_size=" + line_size);
        }

        public void OnDestory()
        {
            // Only drops the references; the instantiated children remain under this transform.
            line_list.Clear();
        }

        public void Hide()
        {
            if (lock_chairid_flag)
            {
                lock_chairid_flag.gameObject.SetActive(false);
            }
            foreach (UISprite i in line_list)
            {
                if (i)
                {
                    i.gameObject.SetActive(false);
                }
            }
        }

        public void Show(Vector2 gun_pos, Vector2 fish_pos)
        {
            if (lock_chairid_flag)
            {
                lock_chairid_flag.gameObject.SetActive(true);
                lock_chairid_flag.transform.localPosition = MyMath.ConvertToUI(fish_pos);
            }

            //画线
            Vector2 line_vect = fish_pos - gun_pos;
            float line_width = line_size.x * 2;
            float line_length = Mathf.Sqrt(line_vect.x * line_vect.x + line_vect.y * line_vect.y);
            // Stays 0 when both points coincide, so MathFix.Angle is never asked for a zero
            // vector.
            int angle = 0;
            if (line_length > 0)
            {
                angle = MathFix.Angle(line_vect.x, line_vect.y);
            }
            // line_vect now holds the first segment's position: the gun point pushed along the
            // line angle by the muzzle offset plus half a segment.
            line_vect.x = gun_pos.x + (CMDFish.kMuzzleOffset.x + line_size.x / 2) * MathFix.Cos(angle);
            line_vect.y = gun_pos.y + (CMDFish.kMuzzleOffset.y + line_size.x / 2) * MathFix.Sin(angle);
            // Whole segments only, at 80 units each: a length of 250 gives 3 segments, at the
            // start point, +80 and +160.
            int line_total = MyMath.max(0, (int)(line_length / line_width));
            for (int i = 0; i < line_total; i++)
            {
                // On the last pass, pooled sprites beyond the needed count are hidden.
                if (i >= (line_total - 1) && line_total < line_list.Count)
                {
                    //超出的隐藏
                    for (int j = line_total; j < line_list.Count; j++)
                    {
                        UISprite del_sprite = line_list[j];
                        if (del_sprite)
                        {
                            del_sprite.gameObject.SetActive(false);
                        }
                    }
                }
                else if (i >= line_list.Count)
                {
                    // The pool grows only here, when i equals its size, so line_list[i] exists on
                    // the next line.
                    OnCreate();
                }
                UISprite sprite = line_list[i];
                if (sprite)
                {
                    Vector3 pos = MyMath.ConvertToUI(new Vector2
                        (line_vect.x+i*line_width*MathFix.Cos(angle),
                        line_vect.y+i*line_width*MathFix.Sin(angle)));
                    sprite.gameObject.SetActive(true);
                    sprite.transform.localPosition = pos;
                }
            }
        }
    }
}
