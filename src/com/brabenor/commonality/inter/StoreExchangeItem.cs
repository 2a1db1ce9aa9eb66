/*
 * Fills one exchange-store row from a PayloadExchangeItemList.ExchangeItem and passes that item to
 * a callback when the buy button is clicked. Start only wires the click. SetItem must run before
 * the first click, because it stores both the item and the callback that OnBuyClick uses. Several
 * sprite names are picked from inspector arrays by numbers in the item.
 */
using System;
using UnityEngine;
using com.brabenor.commonality.protocol;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
		/// <summary>
		/// 商店兑换道具
		/// </summary>
		public class StoreExchangeItem : MonoBehaviour
		{
				[SerializeField]
				private GameObject btn_buy;
				[SerializeField]
				private UILabel label_price;
				[SerializeField]
				private UILabel label_title;
				[SerializeField]
				private UILabel label_description;
				
				[SerializeField]
				private UILabel label_remark;
				[SerializeField]
				private UISprite sprite_remark_bg;
				/// <summary>
				/// Background sprite names for the remark badge, indexed by the number after '^' in
				/// the remark.
				/// </summary>
				[SerializeField]
				private string[] spname_remark;
				
				[SerializeField]
				private UISprite sprite_icon;
				[SerializeField]
				private string[] spname_icons;
				[SerializeField]
				private UISprite sprite_icon_price;
				[SerializeField]
				private string[] spname_icon_price;
				
				[SerializeField]
				private GameObject rmb_go;
				private Action<PayloadExchangeItemList.ExchangeItem> on_buy;
				private PayloadExchangeItemList.ExchangeItem item;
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
				
				internal void SetItem(
						PayloadExchangeItemList.ExchangeItem item,
						Action<PayloadExchangeItemList.ExchangeItem> on_buy)
				{
						// An icon at or past the end of spname_icons uses the last name: with
						// three names, icon 5 picks index 2.
						int icon = item.icon;
						
						if (icon >= spname_icons.Length) {
								this.sprite_icon.spriteName = spname_icons [spname_icons.Length - 1];
						} else {
								this.sprite_icon.spriteName = spname_icons [icon];
						}
						
						// price_by is used directly as an index, so spname_icon_price needs an
						// entry for every price_by value.
						this.sprite_icon_price.spriteName = spname_icon_price [(int)item.price_by];
						
						this.sprite_icon.MakePixelPerfect ();
						
						this.item = item;
						this.on_buy = on_buy;
						
						this.label_price.text = "" + item.price;
						
						this.label_title.text = item.name;
						this.label_description.text = item.desc;
						if (string.IsNullOrEmpty (item.remark)) {
								this.label_remark.gameObject.SetActive (false);
						} else {
								// The remark format is "text^bg". "Hot^1" shows "Hot" on
								// spname_remark[1]. Without '^' background 0 is used, and
								// int.Parse throws if the part after '^' is not a number.
								string[] remark = item.remark.Split ('^');
								this.label_remark.gameObject.SetActive (true);
								this.label_remark.text = remark [0];
								
								int remark_bg = 0;
								if (remark.Length > 1) {
										remark_bg = int.Parse (remark [1]);
								}
								
								this.sprite_remark_bg.spriteName = spname_remark [remark_bg];
						}
						
						// rmb_go is optional. When it is assigned, it is shown only for items
						// whose rmb is above zero.
						if (this.rmb_go) {
								if (item.rmb > 0) {
										rmb_go.SetActive (true);
								} else {
										rmb_go.SetActive (false);
								}
						}
				}
		}
}
