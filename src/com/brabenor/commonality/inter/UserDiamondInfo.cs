using System;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    /// <summary>
    /// 用户钻石管理控件
    /// </summary>
    [Serializable]
    public class UserDiamondInfo : MonoBehaviour
    {
        /// <summary>
        /// 外部事件
        /// </summary>
        public enum Event
        {
            Close,
            Buy,
            //点击了钻石按钮
            Diamond
        }

        /// <summary>
        /// 点击钻石事件
        /// </summary>
        public delegate void OnDiamond();

        /// <summary>
        /// 玩家头像
        /// </summary>
        [SerializeField]
        private UISprite sprite_user_icon;

        /// <summary>
        /// 玩家钻石
        /// </summary>
        [SerializeField]
        private UILabel label_user_diamond;

        /// <summary>
        /// 玩家vip
        /// </summary>
        [SerializeField]
        private UISprite sprite_user_vip;

        /// <summary>
        /// vip spriteName
        /// </summary>
        [SerializeField]
        private string[] spname_user_vip;

        /// <summary>
        /// 玩家是否是富豪
        /// </summary>
        [SerializeField]
        private UISprite sprite_user_rich;

        /// <summary>
        /// 点击钻石事件
        /// </summary>
        [SerializeField]
        private GameObject btn_user_diamond;

        /// <summary>
        /// 点击钻石事件
        /// </summary>
        private OnDiamond on_diamond;

        // Use this for initialization
        public void Awake()
        {
        }

        // Use this for initialization
        public void Start()
        {
            UITool.RegistClickFun(btn_user_diamond, OnDiamondClick);
        }

        /// <summary>
        /// 点击套打钻石
        /// </summary>
        /// <param name="go"></param>
        private void OnDiamondClick(GameObject go)
        {
            // UpdateUserInfo must run before the first click, because on_diamond is invoked
            // without a null check.
            on_diamond();
        }

        /// <summary>
        /// 更新玩家信息
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="vip"></param>
        /// <param name="rich"></param>
        /// <param name="e"></param>
        public void UpdateUserInfo(string icon, int vip, bool rich, OnDiamond e)
        {
            on_diamond = e;
            sprite_user_icon.spriteName = icon;
            if (vip == 0)
            {
                sprite_user_vip.gameObject.SetActive(false);
            }
            else
            {
                sprite_user_vip.gameObject.SetActive(true);
                // VIP level 1 maps to the first sprite; levels above the array length reuse the
                // last sprite. For example, with 5 names, vip 8 gives index 4.
                int tmp_index = Mathf.Clamp(vip - 1, 0, spname_user_vip.Length - 1);
                sprite_user_vip.spriteName = spname_user_vip[tmp_index];
            }

            sprite_user_rich.gameObject.SetActive(rich);
        }

        /// <summary>
        /// 更新用户钻石
        /// </summary>
        /// <param name="diamond"></param>
        public void UpdateUserDiamond(int diamond)
        {
            label_user_diamond.text = diamond.ToString();
        }
    }
}
