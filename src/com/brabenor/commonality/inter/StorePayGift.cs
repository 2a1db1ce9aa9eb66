/*
 * Fills one gift row in the store from a PayloadPayItemList.PayItem, showing icon, price, title
 * and remark. Buy clicks are forwarded to the callback stored by SetItem. Items flagged SoldOut
 * show a sold-out marker in place of the price and cannot be clicked.
 */
using UnityEngine;
using com.brabenor.ui;
using System;
using com.brabenor.commonality.protocol;
namespace com.brabenor.commonality.inter
{
		/// <summary>
		/// 商店购买物品
		/// </summary>
		public class StorePayGift : MonoBehaviour
		{
				[SerializeField]
				private GameObject btn_buy;
				[SerializeField]
				private UILabel label_price;
				[SerializeField]
				private UILabel label_title;
				[SerializeField]
				private UISprite sprite_remark_bg;
				[SerializeField]
				private UILabel label_remark;
				[SerializeField]
				private GameObject go_soldout;
				[SerializeField]
				private UISprite sprite_icon;
		
				private Action<PayloadPayItemList.PayItem> on_buy;
				private PayloadPayItemList.PayItem item;
				
				void Start ()
				{
						UITool.RegistClickFun (btn_buy, OnBuyClick);
				}
				
				private void OnBuyClick(GameObject go){
						on_buy (item);
				}
		
				void Update ()
				{
			
				}
				internal void SetItem (PayloadPayItemList.PayItem item, Action<PayloadPayItemList.PayItem> on_buy)
				{
						int icon = item.icon;
						
						AtlasDictionary.SetSprite (this.sprite_icon, "StoreItem_" + icon);
						
						this.item = item;
						this.on_buy = on_buy;
						
						this.label_price.text = ""+item.price;
						
						this.label_title.text = item.name;
						
						if (string.IsNullOrEmpty (item.remark)) {
								label_remark.gameObject.SetActive (false);
						} else {
								// The remark format is "text^bg", and only the text part is shown
								// on this row. int.Parse throws if the part after '^' is not a
								// number.
								string[] remark = item.remark.Split ('^');
								label_remark.gameObject.SetActive (true);
								label_remark.text = remark [0];
								
								int remark_bg = 0;
								if (remark.Length > 1) {
										remark_bg = int.Parse (remark [1]);
								}
						}
						bool soldout = item.HasFlg (PayloadPayItemList.PayItem.Flag.SoldOut);
						this.label_price.gameObject.SetActive (!soldout);
						go_soldout.SetActive (soldout);
						
						// Disabling the button's BoxCollider2D stops clicks from reaching it, so a
						// sold-out gift cannot be bought. This needs a BoxCollider2D on btn_buy.
						this.btn_buy.GetComponent<BoxCollider2D> ().enabled = !soldout;
				}
				
				/// <summary>
				/// Returns the item last passed to SetItem.
				/// </summary>
				internal PayloadPayItemList.PayItem GetPlayItem {
						get {
								return item;
						}
				}
		}
}
