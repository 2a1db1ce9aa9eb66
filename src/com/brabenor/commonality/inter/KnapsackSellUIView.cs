/*
 * Sell dialog for one knapsack cell. SetSelect stores the cell and resets the count text to 1. The
 * sell button parses the count and raises KnapsackUIView.Event.Sell_Pea with the item info and
 * count through CallEvent, and closing hides the dialog and drops the cell.
 */
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    /// <summary>
    /// 背包出售UIView
    /// </summary>
    public class KnapsackSellUIView : UIViewM
    {
        /// <summary>
        /// 需要出售的数量
        /// </summary>
        [SerializeField]
        private UIInput input_count;

        /// <summary>
        /// 关闭按钮
        /// </summary>
        [SerializeField]
        private GameObject btn_close;

        /// <summary>
        /// 出售按钮事件
        /// </summary>
        [SerializeField]
        private GameObject btn_sell;

        private IUIUtil ui_util;

        /// <summary>
        /// 选中的物品信息
        /// </summary>
        private KnapsackItem item_select;

        private void Start()
        {
            UITool.RegistClickFun(btn_close, OnCloseClick);
            UITool.RegistClickFun(btn_sell, OnSellClick);
            UITool.SetUIInput(input_count);
        }

        /// <summary>
        /// 出售
        /// </summary>
        /// <param name="go"></param>
        private void OnSellClick(GameObject go)
        {
            // int.Parse throws FormatException on empty or non-numeric text.
            int count = int.Parse(input_count.value);
            // item_select must have been set through SetSelect before the button is pressed.
            CallEvent(KnapsackUIView.Event.Sell_Pea, item_select.GetIteminfo, count);
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        /// <param name="go"></param>
        private void OnCloseClick(GameObject go)
        {
            Hide();
            // After this a later sell needs SetSelect again.
            item_select = null;
        }

        /// <summary>
        /// 设置选中信息
        /// </summary>
        /// <param name="item_select"></param>
        public void SetSelect(KnapsackItem item_select)
        {
            this.item_select = item_select;
            input_count.value = "1";
        }
    }
}
