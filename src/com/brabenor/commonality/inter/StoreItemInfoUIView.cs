/*
 * Popup that shows one pay item's icon, name, description and price, and passes the item to a
 * callback when buy is clicked. Closing, by the button or by closeBox, hides the view. It then
 * gives UI hover back to lastFocusGameObject if that object is still active, and clears it.
 */
using System;
using UnityEngine;
using com.brabenor.commonality.protocol;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
		public class StoreItemInfoUIView:UIViewM
		{
				[SerializeField]
				private UISprite sprite_icon;
				[SerializeField]
				private UILabel label_title;
				[SerializeField]
				private UILabel label_desc;
				[SerializeField]
				private GameObject btn_close;
				[SerializeField]
				private GameObject btn_buy;
				[SerializeField]
				private UILabel label_price;
		
		
		
				private PayloadPayItemList.PayItem item;
		
				private Action<PayloadPayItemList.PayItem> on_buy;
				
				void Start ()
				{
						UITool.RegistClickFun (this.btn_close, OnCloseClick);
						UITool.RegistClickFun (this.btn_buy, OnBuyClick);
				}
				
				private void OnBuyClick(GameObject go){
						this.on_buy (this.item);
				}
		
				private void OnCloseClick (GameObject go)
				{
						this.Hide ();
						if(lastFocusGameObject!=null && lastFocusGameObject.activeSelf)
						{
								UICamera.hoveredObject = lastFocusGameObject;
						}
						lastFocusGameObject = null;
				}

				
				public void closeBox()
				{
						this.OnCloseClick (null);
				}
				/// <summary>
				/// Set by whoever opens the popup so that closing can return hover to this object.
				/// It is cleared after every close.
				/// </summary>
				public GameObject lastFocusGameObject;
				
				
				public void SetItem (PayloadPayItemList.PayItem item, Action<PayloadPayItemList.PayItem> on_buy)
				{
						int icon = item.icon;
						
						// The sprite name is "StoreItem_" plus the icon number, so icon 3 gives
						// "StoreItem_3".
						AtlasDictionary.SetSprite (this.sprite_icon, "StoreItem_" + icon);
						
						this.item = item;
						this.on_buy = on_buy;
						
						this.label_price.text = ""+item.price;
						
						this.label_title.text = item.name;
						this.label_desc.text = item.desc;
				}
		
		}
}
