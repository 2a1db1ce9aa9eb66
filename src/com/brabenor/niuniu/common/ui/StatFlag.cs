/*
 * Shows a win or lose title with an optional count sprite, or a neutral title with no count.
 */
using System;
using UnityEngine;

namespace com.brabenor.niuniu.common.ui
{
    public class StatFlag : MonoBehaviour
    {
        [SerializeField]
        private UISprite label_title;
        [SerializeField]
        private String spname_win;
        [SerializeField]
        private String spname_lose;
        [SerializeField]
        private String spname_none;
        [SerializeField]
        private UISprite sprite_num;
        [SerializeField]
        private String[] sprite_num_strings;
        internal void SetStat(bool p, string str)
        {
            // str must be an integer string; int.Parse throws otherwise.
            int val = int.Parse(str);
            gameObject.SetActive(true);
            if (p)
            {
                label_title.spriteName = spname_win;
            }
            else
            {
                label_title.spriteName = spname_lose;
            }
            // A count of 1 shows no number. Higher counts index from 2, so 3 picks
            // sprite_num_strings[1], and 0 or a count beyond the array throws.
            if (val == 1)
            {
                sprite_num.gameObject.SetActive(false);
            }
            else
            {
                sprite_num.gameObject.SetActive(true);
                sprite_num.spriteName = sprite_num_strings[val - 2];
            }
        }

        internal void SetNostat()
        {
            label_title.spriteName = spname_none;
            sprite_num.gameObject.SetActive(false);
        }
    }
}
