/*
 * One selectable avatar cell. SetAvatar assigns the sprite name, the selection callback and
 * whether the cell can be picked, and greys the sprite when it cannot. A click on an enabled cell
 * passes the stored sprite name to the callback, and GetAvatar returns that same name.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.tool;

namespace com.brabenor.commonality.inter
{
    public class SelectIcon : MonoBehaviour
    {
        [SerializeField]
        private GameObject btn_select;

        [SerializeField]
        private UISprite sprite_avatar;

        private string sp_name;

        private System.Action<string> on_select;

        private bool avatar_enable;

        // Use this for initialization
        void Start()
        {
            UITool.RegistClickFun(btn_select, OnSelectClick);
        }

        private void OnSelectClick(GameObject go)
        {
            // Disabled cells ignore clicks entirely.
            if (!avatar_enable)
            {
                return;
            }

            TestTool.Log("Commonality", "OnSelect:" + sp_name + "   " + on_select);

            // on_select is called directly, so SetAvatar must have supplied a callback before an
            // enabled cell is clicked.
            on_select(sp_name);
        }

        internal void SetAvatar(string p, System.Action<string> on_select, bool enabe)
        {
            this.avatar_enable = enabe;

            if (enabe)
            {
                sprite_avatar.color = new Color(1, 1, 1, 1);
            }
            else
            {
                // Half-brightness RGB with full alpha marks a disabled avatar.
                sprite_avatar.color = new Color(0.5f, 0.5f, 0.5f, 1);
            }

            sp_name = p;
            sprite_avatar.spriteName = p;
            this.on_select = on_select;
        }

        internal string GetAvatar()
        {
            return sp_name;
        }
    }
}
