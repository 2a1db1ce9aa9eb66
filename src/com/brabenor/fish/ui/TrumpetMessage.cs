/*
 * Formats one message row and holds message records: TrumpetMessage shows or hides a leading icon
 * and resizes its label to match, while MessageData pairs a text with a Chat, System or Announce
 * type.
 */
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.fish.ui
{
		public class TrumpetMessage : UIViewM
		{ 
				[SerializeField]private UILabel label;
				[SerializeField]private UISprite trumpet_icon;
				float hide_icon_pos = 50F;

				//设置内容，是否激活图标
				public void SetMessage (string text,bool active_icon)
				{
						if (label) {
								Vector3 pos = label.transform.localPosition;
										
								// Without the icon the label starts at x 0 and spans 820; with it
								// the label moves right by hide_icon_pos (50) and narrows to 775,
								// leaving room for the icon.
								if (!active_icon) {
										pos.x = 0;
										label.width = 820;
								} else {
										pos.x = hide_icon_pos;
										label.width = 775;
								}

								label.transform.localPosition = pos;
								label.text = text;
						}
			
						if (trumpet_icon) {
								trumpet_icon.gameObject.SetActive (active_icon);
						}
				}

				//重置字体大小
				public void SetLabelSize (int size)
				{
						if (label) {
								label.fontSize = size;
						}
				}
		}

		public class MessageData
		{
				public enum MessageType
				{
						Chat,
						System,
						Announce,
				}
	
				MessageData.MessageType type;
				string text;
	
				public MessageData(string text,MessageData.MessageType type){
						this.type = type;
						this.text = text;
				}

				public MessageData.MessageType GetMessageType(){
						return this.type;
				}

				public string GetText(){
						return this.text;
				}

				public void SetMessageText(string text){
						this.text = text;
				}
		}
}
