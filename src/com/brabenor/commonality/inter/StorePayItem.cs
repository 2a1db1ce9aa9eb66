/*
 * Fills one pay-store row from a PayloadPayItemList.PayItem and forwards buy clicks to the
 * callback saved by SetItem. Timed items show their remaining days through the "VIP_TIME" text
 * instead of their description. SyscTurretTime can later refresh that line with a new time.
 */
using System;
using UnityEngine;
using com.brabenor.commonality.protocol;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
		/// <summary>
		/// 商店购买物品
		/// </summary>
		public class StorePayItem : MonoBehaviour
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
				[SerializeField]
				private string[] spname_remark;
				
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
						
						if (item.time > 0) {
								// time is in milliseconds and is rounded up to whole days:
								// 90,000,000 ms is about 1.04 days and is shown as 2.
								this.label_description.text = string.Format (DatasetText.GetText ("VIP_TIME"), Mathf.CeilToInt (item.time / 1000f / 60f / 60f / 24f));
						} else {
								this.label_description.text = item.desc;
						}
						
						if (string.IsNullOrEmpty (item.remark)) {
								this.label_remark.gameObject.SetActive (false);
						} else {
								// The remark format is "text^bg". "New^2" shows "New" on
								// spname_remark[2], and with no '^' background 0 is used. A
								// non-numeric part after '^' makes int.Parse throw.
								string[] remark = item.remark.Split ('^');
								this.label_remark.gameObject.SetActive (true);
								this.label_remark.text = remark [0];
								
								int remark_bg = 0;
								if (remark.Length > 1) {
										remark_bg = int.Parse (remark [1]);
								}
								
								this.sprite_remark_bg.spriteName = spname_remark [remark_bg];
						}
				}
				
				
				internal void SyscTurretTime (long time)
				{
						// A time of zero or less leaves the current description as it is.
						if (time > 0) {
								this.label_description.text = string.Format (DatasetText.GetText ("VIP_TIME"), Mathf.CeilToInt (time / 1000f / 60f / 60f / 24f));
						}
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
