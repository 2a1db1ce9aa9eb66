/*
 * Builds a scrollable avatar picker. Each UpdateIocn call clears the previous contents, turns up
 * to three encoded avatar groups into a tab label followed by rows of SelectIcon entries, and then
 * re-lays-out the table and resets the scroll view. Rows and icons come from two object pools,
 * whose deactivate callbacks park items under root_unused. Tab labels are instantiated and
 * destroyed directly. Each group has its own check delegate, and its result for an avatar goes to
 * SelectIcon.SetAvatar with the selection callback. Init must run before UpdateIocn, because the
 * pools and the label list are created there.
 */
using com.brabenor.tool;
using com.brabenor.ui;
using System;
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.commonality.protocol;

namespace com.brabenor.commonality.inter
{
    [Serializable]
    public class ModifyAvatarUIView : UIViewM
    {
        /// <summary>
        /// Horizontal distance in local units between neighbouring icon centres inside one row.
        /// </summary>
        [SerializeField]
        private int offset;
        /// <summary>
        /// Number of icons per row. AddAvatar uses it as a divisor and modulus, so it must be above
        /// zero.
        /// </summary>
        [SerializeField]
        private int line_count;
        [SerializeField]
        private GameObject prefab_label_tap;
        [SerializeField]
        private Transform prefab_line;
        [SerializeField]
        private SelectIcon prefeb_avatar;
        [SerializeField]
        private UITable grid_line;
        /// <summary>
        /// Parking parent for rows and icons that have just been created or have been handed back
        /// to the pools.
        /// </summary>
        [SerializeField]
        private Transform root_unused;
        [SerializeField]
        private GameObject btn_close;
        [SerializeField]
        private UIScrollView scroll_view;

        private ObjectPool<Transform> pool_line;
        private ObjectPool<SelectIcon> pool_avatar;

        /// <summary>
        /// Tab labels are not pooled, so UpdateIocn destroys these by hand before each rebuild.
        /// </summary>
        private List<GameObject> list_labels;
        /// <summary>
        /// Avatar names looked up by CheckExAvatar. The controller fills this from the account's
        /// bag.
        /// </summary>
        private string[] avatars_ex_enable;

        private bool is_rich = false;

        delegate bool CheckAvatar(string avatar);

        public void Init()
        {
            pool_line = new ObjectPool<Transform>(3, 5, CreateLine, ActiveLine, DeactiveLine, DestroyLine);
            pool_avatar = new ObjectPool<SelectIcon>(10, 30, CreateRoom, ActiveRoom, DeactiveRoom, DestroyRoom);
            UITool.RegistClickFun(btn_close, OnClose);
            list_labels = new List<GameObject>();
        }

        private void OnClose(GameObject go)
        {
            Hide();
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
        }

        private void DestroyRoom(SelectIcon t)
        {
            GameObject.Destroy(t.gameObject);
        }

        private void DestroyLine(Transform t)
        {
            GameObject.Destroy(t.gameObject);
        }

        private void DeactiveRoom(SelectIcon t)
        {
            t.transform.parent = root_unused;
        }

        private void ActiveRoom(SelectIcon t)
        {
        }

        private SelectIcon CreateRoom()
        {
            SelectIcon SelectIcon = GameObject.Instantiate(prefeb_avatar);
            SelectIcon.transform.parent = root_unused;
            SelectIcon.transform.localPosition = Vector3.zero;
            SelectIcon.transform.localScale = Vector3.one;
            return SelectIcon;
        }

        private void DeactiveLine(Transform t)
        {
            t.parent = root_unused;
        }

        private void ActiveLine(Transform t)
        {
        }

        private Transform CreateLine()
        {
            Transform t = GameObject.Instantiate(prefab_line);
            t.parent = root_unused;
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
            return t;
        }

        private void AddTap(string str)
        {
            GameObject go = GameObject.Instantiate(prefab_label_tap);
            go.GetComponentInChildren<UILabel>().text = str;
            Transform t = go.transform;
            t.transform.parent = grid_line.transform;
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
            list_labels.Add(go);
        }

        /// <summary>
        /// Expects "label:name1,name2,...". The part before the first colon becomes a tab and the
        /// comma list becomes icons; anything after a second colon is ignored. An empty list adds
        /// nothing, not even the tab.
        /// </summary>
        private void AddAvatar(string avatar, CheckAvatar check, Action<string> on_select)
        {
            string[] line = avatar.Split(':');
            if (string.IsNullOrEmpty(line[1]))
            {
                return;
            }
            string[] data = line[1].Split(',');
            int count = data.Length;

            // Left-most x that centres the row on zero. With offset 100 and line_count 5 this
            // gives -200, and the icons sit at -200, -100, 0, 100 and 200. Integer division
            // truncates, so offset 25 with line_count 4 gives -37.
            int base_dis = -offset * (line_count - 1) / 2;
            this.AddTap(line[0]);
            Transform t_line = null;
            for (int i = 0; i < count; i++)
            {
                // A fresh row starts every line_count icons. For example, 7 names with line_count
                // 5 spawn rows at i=0 and i=5, and the second row holds two icons.
                if (i % line_count == 0)
                {
                    t_line = pool_line.Spawn();
                    t_line.parent = grid_line.transform;
                }
                SelectIcon icon = pool_avatar.Spawn();
                int index_icon = i % line_count;
                icon.transform.parent = t_line;
                Vector3 pos = new Vector3(base_dis + offset * index_icon, 0, 0);
                icon.transform.localPosition = pos;
                // The check result is worked out per avatar name at build time, not when the icon
                // is clicked.
                icon.SetAvatar(data[i], on_select, check(data[i]));
            }
        }

        public void UpdateIocn(string avatars_str, string avatars_ex_str, string avater_rich_str, string[] avatar_enable, bool is_vip, Action<string> on_select)
        {
            // Detaching before Destroy keeps the old labels out of the Reposition below, since
            // Unity delays the actual destruction until the end of the frame.
            for (int i = 0; i < list_labels.Count; i++)
            {
                list_labels[i].transform.parent = null;
                GameObject.Destroy(list_labels[i]);
            }
            list_labels.Clear();
            pool_line.RecycleAll();
            pool_avatar.RecycleAll();

            // Saved for CheckRichAvatar and CheckExAvatar, which run while AddAvatar builds the
            // icons.
            is_rich = is_vip;
            avatars_ex_enable = avatar_enable;

            // Groups are appended to grid_line in the order of these three calls.
            this.AddAvatar(avater_rich_str, //这个是大于等于某会员等级的头像
                CheckRichAvatar,
                on_select);

            this.AddAvatar(avatars_str, //这个是没有限制等级的头像
                CheckNormalAvatar,
                on_select);

            this.AddAvatar(avatars_ex_str, //这个是限制等级的头像
                CheckExAvatar,
                on_select);

            // Layout runs only after all three groups exist. The scroll view is then reset so that
            // it matches the new content.
            grid_line.repositionNow = true;
            grid_line.Reposition();
            scroll_view.ResetPosition();
            scroll_view.UpdatePosition();
        }

        private bool CheckNormalAvatar(string avatar)
        {
            return true;
        }

        private bool CheckExAvatar(string avatar)
        {
            return GetAvatarEnable(avatar, avatars_ex_enable);
        }

        /// <summary>
        /// Gives the same answer for every avatar in the group: the VIP condition the caller passed
        /// in.
        /// </summary>
        private bool CheckRichAvatar(string avatar)
        {
            return is_rich;
        }

        /// <summary>
        /// Exact, case-sensitive match found by linear scan. An empty array yields false.
        /// </summary>
        private bool GetAvatarEnable(string p, string[] avatar_enable)
        {
            for (int i = 0; i < avatar_enable.Length; i++)
            {
                if (p == avatar_enable[i])
                {
                    return true;
                }
            }
            return false;
        }
    }
}
