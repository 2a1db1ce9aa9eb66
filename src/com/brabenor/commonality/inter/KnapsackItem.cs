/*
 * A single knapsack cell that shows one MyItem and reports clicks. SetItem stores the item and a
 * selection callback and hides the content for an empty slot. Otherwise it picks the icon sprite,
 * shows the chip badge with a rarity sprite and a compound marker for Chip items, and finishes
 * with UpdateNum for the count label or grey mask. Clicking btn_select passes the cell to the
 * callback, and SetSelect toggles the selection marker on its own.
 */
using System;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    /// <summary>
    /// 背包的item用来显示不同类型的物品信息
    /// </summary>
    public class KnapsackItem : MonoBehaviour
    {
        /// <summary>
        /// 选择按钮
        /// </summary>
        [SerializeField]
        private GameObject btn_select;

        /// <summary>
        /// 物品数量
        /// </summary>
        [SerializeField]
        private UILabel label_num;

        /// <summary>
        /// 物品图标
        /// </summary>
        [SerializeField]
        private UISprite sprite_icon;

        /// <summary>
        /// 为鉴定物品图标
        /// </summary>
        [SerializeField]
        private string spname_unknown;

        /// <summary>
        /// 选中标志
        /// </summary>
        [SerializeField]
        private UISprite sprite_select;

        /// <summary>
        /// 灰色遮罩
        /// </summary>
        [SerializeField]
        private UISprite sprite_mask;

        /// <summary>
        /// 碎片标志
        /// </summary>
        [SerializeField]
        private UISprite sprite_chip;

        /// <summary>
        /// 可以合成标识
        /// </summary>
        [SerializeField]
        private UISprite sprite_coupound;

        /// <summary>
        /// Root of everything drawn for an item; hidden when the slot has no item.
        /// </summary>
        [SerializeField]
        private GameObject go_content;

        /// <summary>
        /// 点击物品
        /// </summary>
        private Action<KnapsackItem> on_select;

        /// <summary>
        /// 物品信息
        /// </summary>
        private MyItem item;

        /// <summary>
        /// 被选中
        /// </summary>
        private bool is_select;

        private void Start()
        {
            UITool.RegistClickFun(btn_select, OnSelectClick);
        }

        /// <summary>
        /// 点击选择事件
        /// </summary>
        /// <param name="go"></param>
        private void OnSelectClick(GameObject go)
        {
            // KnapsackSendUIView passes a null callback, so clicks on that preview cell do
            // nothing.
            if (on_select != null)
            {
                on_select(this);
            }
        }

        private void Update()
        {
        }

        /// <summary>
        /// 设置道具
        /// </summary>
        /// <param name="item"></param>
        internal void SetItem(MyItem item, Action<KnapsackItem> on_select)
        {
            this.item = item;
            this.on_select = on_select;
            // The item and callback are replaced even for null, and the return comes before any
            // item field is read.
            if (item == null)
            {
                go_content.SetActive(false);
                return;
            }
            else
            {
                go_content.SetActive(true);
            }
            if (sprite_select)
            {
                sprite_select.gameObject.SetActive(false);
            }
            // Icon ids above ItemManager.Max_Icon fall back to the empty icon; otherwise id 7 maps
            // to sprite knapsack_icon_7.
            if (item.icon > ItemManager.Max_Icon)
            {
                AtlasDictionary.SetSprite(sprite_icon,"knapsack_icon_null");
            }
            else
            {
                AtlasDictionary.SetSprite(sprite_icon, "knapsack_icon_" + item.icon);
            }

            if (item.type == KnapsackType.Chip)
            {
                sprite_chip.gameObject.SetActive(true);
                // Items typed Chip must be MyItem_Chip instances; the cast throws
                // InvalidCastException otherwise.
                MyItem_Chip chip = (MyItem_Chip) item;
                // The marker shows once enough chips are held: 10 with a compound_num of 10 shows
                // it, 9 does not.
                sprite_coupound.gameObject.SetActive(chip.num>=chip.compound_num);
                switch (item.raity)
                {
                    case Rarity.Normal:
                        AtlasDictionary.SetSprite(sprite_chip,"knapsack_chip_normal");
                        break;
                    case Rarity.Rare:
                        AtlasDictionary.SetSprite(sprite_chip, "knapsack_chip_rare");
                        break;
                    case Rarity.Legend:
                        AtlasDictionary.SetSprite(sprite_chip, "knapsack_chip_legend");
                        break;
                    default:
                        AtlasDictionary.SetSprite(sprite_chip, "knapsack_chip_normal");
                        break;
                }
            }
            else
            {
                // Both badges are switched off so a reused cell does not keep them from a previous
                // Chip item.
                sprite_chip.gameObject.SetActive(false);
                sprite_coupound.gameObject.SetActive(false);
            }
            UpdateNum(item);
        }

        /// <summary>
        /// 设置选中
        /// </summary>
        /// <param name="is_select"></param>
        internal void SetSelect(bool is_select)
        {
            this.is_select = is_select;
            if (sprite_select)
            {
                sprite_select.gameObject.SetActive(is_select);
            }
        }

        /// <summary>
        /// 获取物品信息
        /// </summary>
        internal MyItem GetIteminfo
        {
            get { return item; }
        }

        /// <summary>
        /// 更新物品数量
        /// </summary>
        /// <param name="chip"></param>
        internal void UpdateNum(MyItem chip)
        {
            // Reads the count from the stored item, not the argument, so SetItem must have stored
            // a non-null item first; a count of 0 or less hides the label and greys the cell.
            if (item.num <= 0)
            {
                label_num.gameObject.SetActive(false);
                sprite_mask.gameObject.SetActive(true);
            }
            else
            {
                label_num.gameObject.SetActive(true);
                label_num.text = item.num.ToString();
                sprite_mask.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 如果鉴定成功则隐藏数量
        /// </summary>
        internal void HideNum()
        {
            // Leaves the mask state as UpdateNum set it.
            label_num.gameObject.SetActive(false);
        }

        public void SetBaseDeepth(int depth)
        {
            // Stacks the layers above the icon: base 10 gives icon 10, chip and compound badges
            // 11, count label 12, grey mask 13 and selection marker 14 on top.
            sprite_icon.depth = depth;
            sprite_chip.depth = depth + 1;
            sprite_coupound.depth = depth + 1;
            label_num.depth = depth + 2;
            sprite_mask.depth = depth + 3;
            sprite_select.depth = depth + 4;
        }

        internal void HideMask()
        {
            sprite_mask.gameObject.SetActive(false);
        }
    }
}
