/*
 * Builds arrow guides from serialized ArrowGuideData and controls a shared close button. InitData
 * creates one hidden ArrowGuide per entry, and ShowGuide and HideGuide then toggle guides by type.
 * A guide whose data has show_close_collider also shows or hides the close button. close_type
 * records which guide type the button belongs to, and OnClose passes that type to fun_back when
 * the button is pressed.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brabenor.ui;
using com.brabenor.commonality.protocol;
using System;

namespace com.brabenor.fish.ui
{
	public class ArrowGuideUIView : UIViewM
	{

		[SerializeField]
		private GameObject btn_close;
		[SerializeField]
		private ArrowGuide arrow_pre;
		[SerializeField]
		private Transform parent;
		[SerializeField]
		private ArrowGuideData[] guide_datas;
		private List<ArrowGuide> show_list;
		private Action<ArrowGuideType> fun_back;
		private ArrowGuideType close_type;

		public void InitData()
		{
			close_type=ArrowGuideType.None;
			UIEventListener.Get(btn_close).onClick=OnClose;
			OnCreateGuides();
			// OnCreateGuides may have turned the button on for a show_close_collider entry. This
			// hides it again but keeps close_type, because SetCloseButton records the type only
			// when activating.
			SetCloseButton(close_type,false);
			Show();
		}

		private void OnCreateGuides()
		{
			if( guide_datas !=null )
			{
				show_list=new List<ArrowGuide>();
				foreach(var data in guide_datas)
				{
					ArrowGuide go=OnCreate();
					if(GlobalUI.instance)
					{
						data.text = GlobalUI.instance.GetText(data.type.ToString());
					}
					// Missing text switches show_text off in the shared data entry, so the label
					// stays hidden.
					if(String.IsNullOrEmpty(data.text))
					{
						data.show_text=false;
					}
					go.InitData(data);
					go.SetGameobjectsLayer(gameObject.layer);
					// Lets ArrowGuide.MoveCallBack with hide set route back here to hide its own
					// guide and, if needed, the close button.
					go.hide_calback=HideGuide;
					go.Hide();
					show_list.Add(go);
					if(data.show_close_collider)
					{
						// If several entries set show_close_collider, the last one becomes
						// close_type.
						close_type=data.type;
						SetCloseButton(data.type,true);
					}
				}
			}
		}

		public void SetLocalPostion(ArrowGuideType type,Vector3 local_postion)
		{
			// Unlike SetGuideActive, this moves every guide with the type, not only the first.
			foreach(var m in show_list)
			{
				if(m.GuideType==type)
				{
					m.LocalPostion(local_postion);
				}
			}
		}
		
		public void ClearAllGuide()
		{
			SetCloseButton(close_type,false);
			if(show_list!=null)
			{
				// Only the list is emptied; after this, every lookup by type finds nothing.
				show_list.Clear();
			}
		}

		public void HideAllGuide()
		{
			foreach(var m in show_list)
			{
				m.Hide();
			}
			SetCloseButton(close_type,false);
		}

		public void ShowGuide(ArrowGuideType type)
		{

			bool newbee=false;
			if(GlobalUI.instance.NewbeeState==PayloadGameInfo.NewBeeState.NewBeeEnd)
			{
				switch(type)
				{
				case ArrowGuideType.ChaoJiLiBao:case ArrowGuideType.ChaoJiLiBaoAnNiu:case ArrowGuideType.DuanWeiShengJi: case ArrowGuideType.DuanWeiShengJiAnNiu:case ArrowGuideType.ZhenZhuHaiWan:case ArrowGuideType.HaoJiao:case ArrowGuideType.JiangJunYu:
					// Example: for ChaoJiLiBaoAnNiu with the ChaoJiLiBao flag unset, the guide
					// shows. Once that flag is set, this test fails and the final else checks the
					// ChaoJiLiBaoAnNiu flag itself.
					if(type==ArrowGuideType.ChaoJiLiBaoAnNiu&&!GlobalUI.instance.ArrowGuideHasFlag(ArrowGuideType.ChaoJiLiBao))
					{
						if(!GlobalUI.instance.ArrowGuideHasFlag(ArrowGuideType.ChaoJiLiBao))
						{
							newbee=true;
						}
					}else if(type==ArrowGuideType.DuanWeiShengJiAnNiu)
					{
						if(!GlobalUI.instance.ArrowGuideHasFlag(ArrowGuideType.DuanWeiShengJi))
						{
							newbee=true;
						}
					}
					else
					{
						if(!GlobalUI.instance.ArrowGuideHasFlag(type))
						{
							newbee=true;
						}
					}
					break;
				}
			}
			// Outside NewBeeEnd, or for any type not listed, newbee stays false, so this call
			// hides the guide.
			SetGuideActive(type,newbee);
		}

		public void HideGuide(ArrowGuideType type)
		{
			SetGuideActive(type,false);
			if(close_type==type)
			{
				SetCloseButton(type,false);
			}
		}

		public ArrowGuide GetGuide(ArrowGuideType type)
		{
			if(show_list!=null)
			{
				foreach(var m in show_list)
				{
					if(m.GuideType==type)
					{
						return m;
					}
				}
			}
			return null;
		}

		#region private method
		private void SetGuideActive(ArrowGuideType type,bool active)
		{
			// Only the first guide with the matching type is changed, and the close button follows
			// it if its data asks for that.
			foreach(var m in show_list)
			{
				if(m.GuideType==type)
				{
					if(active)
					{
						m.Show();
					}else{
						m.Hide();
					}
					ArrowGuideData data =m.GetData();
					if(data!=null&&data.show_close_collider)
					{
						SetCloseButton(data.type,active);
					}
					return;
				}
			}
		}

		private ArrowGuide OnCreate()
		{
			GameObject go=(GameObject)GameObject.Instantiate(arrow_pre.gameObject);
			// Rotation and scale are reset after reparenting, so the clone takes identity rotation
			// and unit scale under parent.
			go.transform.parent=this.parent;
			go.transform.localEulerAngles=Vector3.zero;
			go.transform.localScale=Vector3.one;
			return go.GetComponent<ArrowGuide>();
		}

		private void SetCloseButton(ArrowGuideType type,bool active)
		{

			if(active)
				close_type=type;
			if(btn_close)
			{
				btn_close.SetActive(active);
			}
		}

		private void OnClose(GameObject go)
		{
			if(fun_back!=null)
			{
				fun_back(close_type);
			}
			SetCloseButton(close_type,false);
		}
		#endregion
		
	}

}
