/*
 * Runs a panel with two scrolling lists: recent chat lines and a few system notices. InitData must
 * run first; it creates the data lists, pre-builds a fixed pool of hidden rows for each list,
 * registers the buttons and hides the panel. New text enters through SetMessage, which appends to
 * a bounded list and then redraws every pooled row from the data. PlayAnim opens the panel and
 * stores a callback that TrumpetHide runs on closing, and sending only hands the typed text to the
 * callback given to InitData.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brabenor.ui;
using com.brabenor.tool;
using System;

namespace com.brabenor.fish.ui
{
		public class TrumpetUIView : UIViewM
		{
				//当个喇叭信息类
				[SerializeField]TrumpetMessage message;
	
				//系统消息列
				[SerializeField]
				UITable view_sys;
	
				//临时聊天信息列
				[SerializeField]
				UITable view_chat;
	
				[SerializeField]
				UILabel message_number;
				[SerializeField]
				UILabel label;
				[SerializeField]
				UIInput input;
	
				//聊天列滚动条
				[SerializeField]
				UIScrollBar bar_chat;
				//系统消息列滚动条
				[SerializeField]
				UIScrollBar bar_sys;
				//聊天列副滚动条
				[SerializeField]
				UIScrollBar bar_chat_copy;
				//系统列副滚动条
				[SerializeField]
				UIScrollBar bar_sys_copy;
	
				//发送按钮
				[SerializeField]
				GameObject btn_send;
				//关闭按钮
				[SerializeField]
				GameObject btn_close;
	
				//喇叭开启动画
				[SerializeField]
				UIPlayAnimationController anim_ctl;
	
				//系统规定消息最大条数
				[SerializeField]int sys_message_show_num = 3;
				//临时聊天信息最大条数
				[SerializeField]int chat_message_show_num = 10;
				//缓存文件名称
				string file = "trumpet";
				//截取分割列名字符
				char unicode = '|';
	
				//发送类型函数
				Action<string> fun;
	
				/// <summary>
				/// Pooled rows built once by InitMessage; ShowMessage fills row i from data entry i
				/// and hides the rest, so a list never shows more lines than its pool holds.
				/// </summary>
				List<TrumpetMessage> chat_messages;
				List<TrumpetMessage> sys_messages;
	
				//聊天日志数据(只有10条)
				List<MessageData> chat_message_datas;
				//系统日志数据（只有3条）
				List<MessageData> sys_message_datas;

				//喇叭数量
				int curr_trumpet_num;
		
				//初始化数据
				public void InitData (Action<string> fun,string qq,string phone,string qq_group)
				{
						this.fun = fun;
				
						// The data lists must exist before ShowMessage and ShowDefaultSysMessage
						// read or add to them, and the pools must exist before ShowMessage, so
						// this order matters.
						chat_message_datas = new List<MessageData> ();
						sys_message_datas = new List<MessageData> ();
			
						InitMessage (MessageData.MessageType.Chat);
						InitMessage (MessageData.MessageType.System);

						UITool.RegistClickFun (btn_send, SendMessage);
						UITool.RegistClickFun (btn_close, Close);
			
						SetMessageNumber (curr_trumpet_num);
						ShowMessage ();

						ShowDefaultSysMessage (qq, phone, qq_group);
						if (label) {
								label.text = GlobalUI.instance.GetText("Trumpet_Text_Prompt");
						}
						Hide ();
				}

				//设置默认系统消息
				private void ShowDefaultSysMessage (string qq, string phone, string qq_group)
				{
						// A contact line is added only while no system notice exists. Phone gets a
						// two-space prefix, qq gets one only when phone is present, and qq_group
						// is used as given; they join as group, phone, qq. Example: group "G",
						// phone "P", qq "Q" gives "G  P  Q"; all three empty leave nothing after
						// Trim, so no message is added.
						if (sys_message_datas.Count < 1) {
								phone = string.IsNullOrEmpty (phone) ? string.Empty : "  " + phone;
								qq = string.IsNullOrEmpty (qq) ? string.Empty : string.IsNullOrEmpty (phone) ? qq : "  " + qq;
								qq_group = string.IsNullOrEmpty (qq_group) ? string.Empty : string.IsNullOrEmpty (phone) && string.IsNullOrEmpty (qq) ? qq_group : qq_group;
				
								string sub = qq_group + phone + qq;
								if (!string.IsNullOrEmpty (sub.Trim ())) {
										string msg = GlobalUI.instance.GetText("Official_Text_Prompt") + sub;
										SetMessage (msg, MessageData.MessageType.System);
								}
						}
				}

				//发送新消息
				public void SetMessage (string text, MessageData.MessageType type)
				{
						NewMessage (text, type);
						ShowMessage ();
				}

				//设置喇叭数量
				public void SetMessageNumber (int num)
				{
						num = MyMath.IntValueTest (num, true);
						curr_trumpet_num = num;

						if (message_number) {
								message_number.text = num.ToString ();
						}
				}

				//发送聊天函数
				private void SendMessage (GameObject go)
				{
			
						// Clicks are ignored while the opening animation plays. The input is
						// trimmed but not cleared here; an empty result shows a prompt instead of
						// calling the send callback.
						if (anim_ctl.Playing()) {
								return;
						}
			
						string text = input.value.Trim ();
						TestTool.Log ("tag_global", "SendMessage()----" + text);
						if (string.IsNullOrEmpty (text)) {
								if (GlobalUI.instance) {
										GlobalUI.instance.com.ShowMessage (GlobalUI.instance.GetText ("Trumpet_Send_Fail_Null"));
								}
						} else {
								fun (text);
						}
				}

				//商店购买回调
				private void PayStore (SelectMessageBox box, bool b, object[] objs)
				{
						// Confirming opens the store with StoreTag.icon; the box is destroyed
						// whatever the choice.
						if (b) {
								GlobalUI.instance.OpenCommonalityStore (StoreTag.icon);
						}

						box.Destroy ();
				}

				//创建信息
				private void CreateMessage (string text, MessageData.MessageType type)
				{
						// Each row is a clone of the serialized template row, parented to the
						// table that matches its type.
						GameObject go = Instantiate (this.message.gameObject) as GameObject;
						TrumpetMessage message = go.GetComponent<TrumpetMessage> ();

						// Chat rows go under view_chat; System rows go under view_sys with font
						// size 22; an Announce clone is created and reset but added to neither
						// pool.
						switch (type) {
						case MessageData.MessageType.Chat:
								go.transform.parent = view_chat.transform;
				
								if (type == MessageData.MessageType.Announce) {
										message.SetMessage (text, false);
								} else {
										message.SetMessage (text, false);
								}
				
								chat_messages.Add (message);
								break;
						case MessageData.MessageType.Announce:
								break;
						case MessageData.MessageType.System:
								go.transform.parent = view_sys.transform;
								message.SetMessage (text, false);
								message.SetLabelSize (22);
								sys_messages.Add (message);
								break;
						}

						// Transforms are reset after reparenting so each clone sits at the table
						// origin, unrotated, at unit scale until Reposition lays the table out;
						// rows start hidden until ShowMessage fills them.
						go.transform.localPosition = Vector3.zero;
						go.transform.localEulerAngles = Vector3.zero;
						go.transform.localScale = Vector3.one;
						message.Hide ();
				}

				//初始化消息实体
				void InitMessage (MessageData.MessageType type)
				{
						// num defaults to the chat size; each call replaces the pool list for its
						// type and creates that many empty rows.
						int num = chat_message_show_num;
			
						switch (type) {
						case MessageData.MessageType.Chat:
								num = chat_message_show_num;
								chat_messages = new List<TrumpetMessage> ();
								break;
						case MessageData.MessageType.System:
								num = sys_message_show_num;
								sys_messages = new List<TrumpetMessage> ();
								break;
						}
			
						for (int i=0; i<num; i++) {
								CreateMessage (string.Empty, type);
						}
				}

				//产生新的系统/临时聊天日志数据 默认传入临时聊天日志
				void NewMessage (string text, MessageData.MessageType type)
				{ 
						// Each list is a bounded queue: when full, the oldest entry at index 0 is
						// dropped before appending. Example: with chat_message_show_num 10 and ten
						// entries, an eleventh removes the first, keeping ten. Announce text is
						// not stored.
						switch (type) {
						case MessageData.MessageType.Chat:
								if (chat_message_datas.Count >= chat_message_show_num) {
										chat_message_datas.RemoveAt (0);
								}
								chat_message_datas.Add (new MessageData (text, type));
								break;
						case MessageData.MessageType.Announce:
				
								break;
						case MessageData.MessageType.System:
								if (sys_message_datas.Count >= sys_message_show_num) {
										sys_message_datas.RemoveAt (0);
								}
								sys_message_datas.Add (new MessageData (text, type));
								break;
						}
				}

				//显示临时信息和系统消息
				void ShowMessage ()
				{
						// Row i shows data entry i, so the oldest entry sits in the first row;
						// rows past the data count are hidden.
						int chat_num = chat_message_datas.Count;
						int sys_num = sys_message_datas.Count;
			
						for (int i=0; i<chat_messages.Count; i++) {
								TrumpetMessage tm = chat_messages [i];
								if (tm == null) {
										continue;
								}
				
								if (i < chat_num) {
										MessageData md = chat_message_datas [i];
										if (md == null) {
												continue;
										}
					
										string text = md.GetText ();
					
										tm.Show ();
					
										// Chat rows show the icon for every type except Announce;
										// system rows below always hide it.
										if (md.GetMessageType () == MessageData.MessageType.Announce) {
												tm.SetMessage (text, false);
										} else {
												tm.SetMessage (text, true);
										}
					
								} else {
										tm.Hide ();
								}
				
						}
			
						for (int i=0; i<sys_messages.Count; i++) {
								TrumpetMessage tm = sys_messages [i];
								if (tm == null) {
										continue;
								}
				
								if (i < sys_num) {
										MessageData md = sys_message_datas [i];
										if (md == null) {
												continue;
										}
					
										string text = md.GetText ();
					
										tm.Show ();
										tm.SetMessage (text, false);
								} else {
										tm.Hide ();
								}
						}
			
						// Tables are repositioned after rows change visibility, then each visible
						// scroll bar (alpha above 0) is set to 1, the end of its range.
						Reposition ();
			
			
						if (bar_chat && bar_chat.alpha > 0) {
								bar_chat.value = 1;
						}				

						if (bar_sys && bar_sys.alpha > 0) {
								bar_sys.value = 1;
						}
				}

				//读取缓存信息
				void LoadAccess ()
				{
						// Cache lines have the form type|text, with the type written as the enum's
						// integer value.
						string data = FileAccess.ReadFileString (file);
						if (string.IsNullOrEmpty (data)) {
								return;
						}
			
						string[] arr_data = data.Split (new char[]{'\n'});
			
						//从下往上拿
						for (int i = arr_data.Length - 1; i >= 0; i--) {
				
								//根据"|"分割该条消息 截取到信息类型和文本
								string[] arr_sub = arr_data [i].Split (new char[]{unicode});
								//数组不完整则继续
								if (arr_sub.Length < 2 || (arr_sub.Length >= 2 && string.IsNullOrEmpty(arr_sub[1]))) {
										// Lines without a separator or with empty text are
										// skipped, including the empty first line WriteAccess
										// produces when it has chat entries but no system ones.
										continue;
								}
				
								//获取文本
								string text = arr_sub [1];
								//获取类型
								MessageData.MessageType type = (MessageData.MessageType)(int.Parse (arr_sub [0]));
								// int.Parse throws on a non-numeric type field, and only the part
								// between the first and second separator is kept as text. Walking
								// from the last line keeps the newest entries once a list is full.
								switch (type) {
								case MessageData.MessageType.Chat:
										if (chat_message_datas.Count < chat_message_show_num) {
												chat_message_datas.Add (new MessageData (text, type));
										}
										
										break;
								case MessageData.MessageType.Announce:
					
										break;
								case MessageData.MessageType.System:
					
										if (sys_message_datas.Count < sys_message_show_num) {
												sys_message_datas.Add (new MessageData (text, type));
										}
					
										break;
								}
				
						}
			
						// Lines were collected newest first, so reversing restores oldest-first
						// order. Example: system limit 3 and lines s1 to s5 collect s5, s4, s3,
						// which become s3, s4, s5. Entries are appended to whatever the lists
						// already hold.
						chat_message_datas.Reverse ();
						sys_message_datas.Reverse ();
				}

				//写入缓存信息
				void WriteAccess ()
				{
						// System entries are written first, then chat, one per line, with a
						// joining newline only when chat entries exist. Example: by enum order
						// System is 1 and Chat is 0, so one notice A and one chat B give 1|A and
						// then 0|B on the next line.
						string write = string.Empty;

						for (int i=0; i<sys_message_datas.Count; i++) {
								write += (int)(sys_message_datas [i].GetMessageType ()) + unicode.ToString () + sys_message_datas [i].GetText ();
								if (i != sys_message_datas.Count - 1) {
										write += "\n";
								}
						}
			
						if (chat_message_datas.Count > 0) {
								write += "\n";
						}
			
						for (int i=0; i<chat_message_datas.Count; i++) {
								write += (int)(chat_message_datas [i].GetMessageType ()) + unicode.ToString () + chat_message_datas [i].GetText ();
								if (i != chat_message_datas.Count - 1) {
										write += "\n";
								}
						}

						TestTool.Log ("tag_global", "write trumpetmessage:chat_num" + chat_message_datas.Count + "   sys_num=" + sys_message_datas.Count + "     " + write);
						FileAccess.WriteFileString (file, write);
				}

				//获取喇叭数量
				public int GetTrumpetNum ()
				{
						return curr_trumpet_num;
				}

				//主动关闭消息面板
				public void TrumpetHide ()
				{
						// Clears the input, hides the panel, then runs the callback stored by
						// PlayAnim if there is one.
						ClearInputText ();
						Hide ();
			            if (hide_fun != null) {
			                hide_fun ();
						}
				}

				//关闭消息面板
				private void Close (GameObject go)
				{
			
						// Closing is ignored while the opening animation plays, so the sound plays
						// only on an actual close.
						if (anim_ctl.Playing()) {
								return;
						}
			
						TrumpetHide ();
						GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,40);
				}

				private void ClearInputText ()
				{
						if (input) {
								input.value = string.Empty;
						}
				}

				//输入框文本改变
				public void InputTextChange ()
				{
						// Newlines are stripped on every change so a message stays on one line;
						// reaching characterLimit shows a warning but does not cut the text.
						input.value = input.value.Replace ("\n", string.Empty);
						if (input.value.Length >= input.characterLimit) {
								GlobalUI.instance.com.ShowMessage (GlobalUI.instance.GetText ("Trumpet_Text_Upper_Limit"));
						}
				}

				//聊天列滚动条
				public void BarChatChange ()
				{
						// The copy bar mirrors the main one inverted: a main value of 0.3 sets the
						// copy to 0.7, and the bar sizes match.
						bar_chat_copy.value = 1 - bar_chat.value;
						bar_chat_copy.barSize = bar_chat.barSize;
				}

				public void BarChatCopyChange ()
				{
						// The copy writes back only while the main bar is visible (alpha above 0),
						// using the same inversion.
						if (bar_chat.alpha > 0) {
								bar_chat.value = 1 - bar_chat_copy.value;
						}
				}

				//系统列滚动条
				public void BarSysChange ()
				{
						// Same inverted mirroring as the chat bars.
						bar_sys_copy.value = 1 - bar_sys.value;
						bar_sys_copy.barSize = bar_sys.barSize;
				}
		
				public void BarSysCopyChange ()
				{
						if (bar_sys.alpha > 0) {
								bar_sys.value = 1 - bar_sys_copy.value;
						}
				}

				//重新排列
				public void Reposition ()
				{ 
						view_sys.Reposition ();
						view_chat.Reposition ();
				}

				//打开面板动画
	
				public static GameObject lastFocusGameObject;

				/// <summary>
				/// Shows the panel, plays the opening animation and stores hide_fun for
				/// TrumpetHide; a later call replaces the stored callback.
				/// </summary>
				internal void PlayAnim (Action hide_fun)
				{
						Show ();
						anim_ctl.Play (true, false);
						this.hide_fun = hide_fun;
				}

				Action hide_fun;    
    
				void Update ()
				{
						// The back key goes through Close, so it does nothing while the animation
						// plays, yet the static lastFocusGameObject, when set, still becomes the
						// hovered object again and is cleared.
						if (GamePadUtils.IsBackKeyDown ()) {
								Close (btn_close);
								if (lastFocusGameObject != null) {
										UICamera.hoveredObject = lastFocusGameObject;
										lastFocusGameObject = null;
								}
						} else if (GamePadUtils.IsUpKeyDown ()) {
								// Up and down step the chat bar by 0.2, up only while the value is
								// above 0 and down only while it is below 1. Example: at 1, down
								// does nothing and up moves to 0.8.
								if (bar_chat.value > 0 && bar_chat.value <= 1) {
										bar_chat.value -= 0.2f;
								}
						} else if (GamePadUtils.IsDownKeyDown ()) {
								if (bar_chat.value >= 0 && bar_chat.value < 1) {
										bar_chat.value += 0.2f;
								}
						}
				}
		}
}
