/*
 * A tutorial box: callers place and size it with InitData, register one Action<int> with
 * RegistOnClick, and the NGUI click listener wired in Awake routes button clicks to OnClick.
 * OnClick hides the light ring and passes the stored id back, so callers can tell which box
 * opened. The ring starts hidden and each InitData call shows it again.
 */
using System;
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    public class TutorialCase : MonoBehaviour
    {
        [SerializeField] GameObject btn;    //箱子开启按钮
        [SerializeField] BoxCollider2D collider;//用来防止其他操作的碰撞框
        [SerializeField] UISprite case_sprite;//箱子的贴图组件
        [SerializeField] UISprite case_light;//箱子的光圈

        private int id;                     //全局唯一的箱子id
        /// <summary>
        /// Only one receiver is kept, so a later RegistOnClick replaces the earlier one; with none
        /// set, a click is dropped.
        /// </summary>
        private Action<int> fun;            //最终接收点击回调的方法

        void Awake()
        {
            // Assigning onClick replaces any handler already on the button instead of adding to
            // it.
            UIEventListener.Get(btn).onClick = OnClick;
            SetCaseLightActive(false);
        }

        //配置箱子位置
        void SetPosition(Vector3 postion)
        {
            transform.localPosition = postion;
        }

        //设置箱子贴图大小
        void SetCaceSpriteSize(Vector2 size)
        {
            if (case_sprite)
            {
                // The cast truncates toward zero, so a size of 120.7 gives a width of 120.
                case_sprite.width = (int)size.x;
                case_sprite.height = (int)size.y;
            }
        }

        //设置箱子光圈大小
        void SetCaseLightSize(Vector2 size)
        {
            if (case_light)
            {
                case_light.width = (int)size.x;
                case_light.height = (int)size.y;
            }
        }

        //设置箱子碰撞框大小
        void SetCollierSize(Vector2 size)
        {
            if (collider)
            {
                // The collider keeps the unrounded size, so it can be slightly larger than the
                // truncated sprite.
                collider.size = size;
            }
        }

        //箱子回调接收方法，回调给最终接收人  用于确定是哪个箱子被打开
        void OnClick(GameObject go)
        {
            // Hidden before the listener, so a listener that calls InitData again keeps its
            // highlight.
            SetCaseLightActive(false);
            if (fun != null)
            {
                fun(id);
            }
        }

        //初始化箱子数据
        public void InitData(int id, Vector3 postion, Vector2 size)
        {
            this.id = id;
            SetPosition(postion);
            SetCaceSpriteSize(size);
            SetCaseLightSize(size);
            SetCollierSize(size);
            SetCaseLightActive(true);
        }

        //箱子打开的回调事件
        public void RegistOnClick(Action<int> fun)
        {
            this.fun = fun;
        }

        //判断箱子是否可用
        public bool isButtonActive()
        {
            // This checks only the button's own active flag, so it still returns true when a
            // parent is hidden.
            return btn.activeSelf;
        }

        /// <summary>
        /// NGUI bug PC 上经常出现不能使用 Enter 触发用户点击的问题
        /// 通过手动操作 NGUI 组件使得可以使用回车进行触发
        /// </summary>
        public void resetFocus()
        {
            UICamera.hoveredObject = btn.gameObject;
        }

        void SetCaseLightActive(bool acitve)
        {
            if (case_light)
            {
                case_light.gameObject.SetActive(acitve);
            }
        }

        public void ColliderActive(bool active)
        {
            if (collider)
            {
                // This toggles the collider's whole GameObject, so any other components on it
                // switch as well.
                collider.gameObject.SetActive(active);
            }
        }
    }
}
