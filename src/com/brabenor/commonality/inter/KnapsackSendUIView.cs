/*
 * Gift dialog that sends a chosen item to another player by user id. Init must run first: it
 * parents a KnapsackItem cell under trans_item as the preview. SetSelect then fills that cell with
 * the chosen MyItem, clears the nickname and user id and resets the count to 1. The query button
 * or submitting the id raises Send_Query, and SetQueryNick shows the reply. The count moves by
 * single clicks, by held repeat buttons that speed up, or by a typed submit, and those paths clamp
 * it to between 1 and the held amount; the send button raises Send with item, id and count.
 */
using System;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    /// <summary>
    /// 背包赠送UIView
    /// </summary>
    public class KnapsackSendUIView : UIViewM
    {
        /// <summary>
        /// 赠送用户的UserID
        /// </summary>
        [SerializeField]
        private UIInput input_user_id;
        /// <summary>
        /// 玩家名字
        /// </summary>
        [SerializeField]
        private UILabel label_nick_name;
        /// <summary>
        /// 赠送物品数量
        /// </summary>
        [SerializeField]
        private UIInput input_count;
        /// <summary>
        /// 物品名称
        /// </summary>
        [SerializeField]
        private UILabel label_item_name;
        /// <summary>
        /// 关闭按钮
        /// </summary>
        [SerializeField]
        GameObject btn_close;
        /// <summary>
        /// 赠送按钮
        /// </summary>
        [SerializeField]
        GameObject btn_send;
        /// <summary>
        /// 查询按钮
        /// </summary>
        [SerializeField]
        GameObject btn_query;
        /// <summary>
        /// 赠送数量增加
        /// </summary>
        [SerializeField]
        private UIRepeatButton btn_add;
        /// <summary>
        /// 赠送数量减小
        /// </summary>
        [SerializeField]
        private UIRepeatButton btn_sub;
        /// <summary>
        /// 物品出生位置
        /// </summary>
        [SerializeField]
        private Transform trans_item;
        /// <summary>
        /// UI工具
        /// </summary>
        private IUIUtil ui_util;
        /// <summary>
        /// 物品数量每次增加多少
        /// </summary>
        private int number_inc;
        /// <summary>
        /// 选中物品
        /// </summary>
        private KnapsackItem item;
        /// <summary>
        /// 上一次鼠标点击UI
        /// </summary>
        public GameObject lastFocusGameObject;
        private void Start()
        {
            UITool.RegistClickFun(btn_close,OnCloseClick);
            UITool.RegistClickFun(btn_send, OnSendClick);
            // The query button ignores its GameObject argument and runs the same check as
            // submitting the id.
            UITool.RegistClickFun(btn_query, go => OnUserIDChange());
            UITool.RegistClickFun(btn_add.gameObject, OnNumberAdd);
            UITool.RegistClickFun(btn_sub.gameObject, OnSubClick);
            btn_add.SetRepeatdDelegate(OnNumberAddRepeate);
            btn_sub.SetRepeatdDelegate(OnNumberSubRepeat);
            
            input_user_id.onSubmit.Add(new EventDelegate(OnUserIDChange));
            input_user_id.label.multiLine = false;
            // Starts the hold-acceleration counter at zero.
            ResetTween();
            UITool.SetUIInput(input_user_id);
            UITool.SetUIInput(input_count);
            input_count.onSubmit.Add(new EventDelegate(OnCountChange));
        }

        /// <summary>
        /// 数量改变
        /// </summary>
        private void OnCountChange()
        {
            // With 5 held, a submitted 12 becomes 5 and 0 becomes 1; non-numeric text makes
            // int.Parse throw.
            int num = int.Parse(input_count.value);
            num = Mathf.Clamp(num, 1, item.GetIteminfo.num);
            input_count.value = num.ToString();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="item"></param>
        public void Init(KnapsackItem item)
        {
            this.item = item;
            // Zero local position and unit scale put the cell exactly on trans_item at its own
            // size.
            item.transform.parent = trans_item;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
        }
        /// <summary>
        /// 重置变量
        /// </summary>
        private void ResetTween()
        {
            number_inc = 0;
        }
        /// <summary>
        /// 数量减少按下回调
        /// </summary>
        /// <param name="state"></param>
        private void OnNumberSubRepeat(bool state)
        {
            if (state)
            {
                number_inc++;
                // Steps grow with hold length: ticks 1 to 10 move by 1, 11 to 20 by 10, then by
                // 100, so holding 25 ticks from 1 adds 10+100+500, clamped to the held count.
                int vel = number_inc > 20 ? 100 : number_inc > 10 ? 10 : 1;
                ChangeNumber(-vel);
            }
            else
            {
                // Release resets the counter so the next hold starts slow again.
                ResetTween();
            }
        }

        /// <summary>
        /// 数量增加按下回调
        /// </summary>
        /// <param name="state"></param>
        private void OnNumberAddRepeate(bool state)
        {
            Debug.Log("OnNumberAddPress:" + state);
            if (state)
            {
                number_inc++;
                // Same acceleration as the decrease path, with a positive step.
                int vel = number_inc > 20 ? 100 : number_inc > 10 ? 10 : 1;
                ChangeNumber(vel);
            }
            else
            {
                ResetTween();
            }
        }
        /// <summary>
        /// 改变数量
        /// </summary>
        private void ChangeNumber(int v)
        {
            int num = int.Parse(input_count.value);
            num += v;
            // Example: 95 plus a step of 10 with 100 held gives 100.
            num = Mathf.Clamp(num, 1, item.GetIteminfo.num);
            input_count.value = num.ToString();
        }
        /// <summary>
        /// 赠送数量减少
        /// </summary>
        /// <param name="go"></param>
        private void OnSubClick(GameObject go)
        {
            ChangeNumber(-1);
        }

        /// <summary>
        /// 背包数量增加
        /// </summary>
        /// <param name="go"></param>
        private void OnNumberAdd(GameObject go)
        {
            ChangeNumber(1);
        }

        /// <summary>
        /// user_id改变事件
        /// </summary>
        private void OnUserIDChange()
        {
            string str = input_user_id.value;
            Debug.Log("OnUserIDChange：" + str);
            // Empty input raises nothing; whitespace-only text still passes IsNullOrEmpty.
            if (!string.IsNullOrEmpty(str))
            {
                CallEvent(KnapsackUIView.Event.Send_Query, input_user_id.value);
            }
        }

        /// <summary>
        /// 赠送
        /// </summary>
        /// <param name="go"></param>
        private void OnSendClick(GameObject go)
        {
            // The count is parsed from the input text as it stands.
            int count = int.Parse(input_count.value);
            CallEvent(KnapsackUIView.Event.Send, item.GetIteminfo, input_user_id.value, count);
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="go"></param>
        private void OnCloseClick(GameObject go)
        {
            Hide();
            if (lastFocusGameObject != null)
            {
                // Gives NGUI hover back to lastFocusGameObject once, then forgets it.
                UICamera.hoveredObject = lastFocusGameObject;
                lastFocusGameObject = null;
            }
        }
        
        /// <summary>
        /// 关闭背包
        /// </summary>
        public void closeBox()
        {
            OnCloseClick(btn_close);
        }

        /// <summary>
        /// 选中道具
        /// </summary>
        /// <param name="item_select"></param>
        public void SetSelect(MyItem item_select)
        {
            // A null callback keeps the preview cell from reacting to clicks; item must already be
            // set by Init.
            item.SetItem(item_select, null);
            label_nick_name.text = String.Empty;
            input_count.value = "1";
            input_user_id.value = String.Empty;
            label_item_name.text = item_select.name;
        }

        /// <summary>
        /// 查询成功的玩家昵称
        /// </summary>
        /// <param name="nickname"></param>
        internal void SetQueryNick(string nickname)
        {
            label_nick_name.text = nickname;
        }

        /// <summary>
        /// 发送物品成功
        /// </summary>
        internal void OnSendItemOver()
        {
            // Only hides; the stored hover object is left as it is.
            Hide();
        }
    }
}
