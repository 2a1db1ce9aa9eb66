/*
 * Shows a player's past match results for the current race mode as a scrollable list of pooled
 * rows, and sends row actions to a controller. Show takes the server's JSON reply, and Init splits
 * its list into daily, weekly and VIP groups keyed by mode. GetMyDic copies the group for the
 * current mode, ShowItem fills and activates that many rows, and resetfocus links the visible
 * award buttons into an up/down gamepad chain that starts at the close button. Row actions raise
 * Event values through CallEvent, and RecordWinController turns them into hints or the prize
 * window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Newtonsoft.Json;
using com.brabenor.commonality.inter;

public class RecordWin : com.brabenor.ui.UIViewM
{
		/// <summary>
		/// Raised by ShowReceived, ShowNotObtain and ShowGetAward, and handled in
		/// RecordWinController.OnEvent.
		/// </summary>
		public enum Event
		{
				Received,
				NotObtain,
				GetAward,
		}

		public GameObject ItemObject;
		public UIGrid ItemGrid;
		public UIScrollView scrollview;
		public int number;
		public UIButton close;
		private List<ItemSetting> ItemList = new List<ItemSetting> ();
		private List<ItemSetting> activeItemList = new List<ItemSetting> ();
		private List<Dictionary<string,object>> diclist;//每个赛场的list
		private Dictionary<GameInfo.Mode,List<Dictionary<string,object>>> mydic;//存着日赛周赛vip的字典
		private IUIUtil imp;
		string url = string.Empty;
		public static string msg;
		public static GameInfo.Mode game_mode;
		
		public int raceid;
		//点击赛场列表事件
		public void ShowReceived ()
		{
				CallEvent (Event.Received);
		}

		public void ShowNotObtain ()
		{
				CallEvent (Event.NotObtain);
		}

		public void ShowGetAward (int raceid)
		{
				// The race id is stored before the event fires because the controller reads it
				// back from the view through GetView().raceid.
				this.raceid = raceid;
				CallEvent (Event.GetAward);
		}
		
		void Update ()
		{
				if (GamePadUtils.IsBackKeyDown ()) { 
						Hide ();     
				}       
		}
		public void Show (string json)
		{
				UICamera.hoveredObject = close.gameObject;
				// The mode is read from the race view on every call, so the list follows the race
				// screen's current mode. A null or empty reply skips parsing and leaves the rows
				// from the previous call as they were, though focus is still rebuilt.
				game_mode = MenuUIManager.instance.view_race.GetGameMode ();
				if (json != null && !string.Empty.Equals (json)) {
						Init (json);
						GetMyDic (game_mode);
						if (diclist != null) {
								ShowItem (diclist.Count, diclist);
						}
				}
				// Focus must be rebuilt after ShowItem, since it checks which rows are active.
				resetfocus ();
				EventDelegate.Add (close.onClick, closeClick);
				gameObject.SetActive (true);
		}
		//解析json数据
		void Init (string json)
		{
				// The map is rebuilt on every parse, so groups from an earlier reply never carry
				// over. When status is not 0 the map stays empty and the list shows no rows.
				mydic = new Dictionary<GameInfo.Mode, List<Dictionary<string,object>>> ();
				JsonData jd = JsonMapper.ToObject (json);
				if ((int)jd ["status"] == 0) {
						List<Dictionary<string,object>> day = new List<Dictionary<string, object>> ();
						List<Dictionary<string,object>> week = new List<Dictionary<string, object>> ();
						List<Dictionary<string,object>> vip = new List<Dictionary<string, object>> ();
						JsonData data = jd ["data"];
						for (int i = 0; i < data ["list"].Count; i++) {
								JsonData jsond = data ["list"] [i];
								// raceTag "1", "2" and "3" select daily, weekly and VIP. Any other
								// tag is dropped. Storing the list into the map on each hit stores
								// the same reference again.
								switch (jsond ["raceTag"].ToString ()) {
								case "1":
										day.Add (SetListInfo (GameInfo.Mode.ROOM_TYPE_DAILYMATCH, jsond));
										mydic [GameInfo.Mode.ROOM_TYPE_DAILYMATCH] = day;
										break;
								case "2":
										week.Add (SetListInfo (GameInfo.Mode.ROOM_TYPE_WEEKMATCH, jsond));
										mydic [GameInfo.Mode.ROOM_TYPE_WEEKMATCH] = week;
										break;
								case "3":
										vip.Add (SetListInfo (GameInfo.Mode.ROOM_TYPE_VIPMATCH, jsond));
										mydic [GameInfo.Mode.ROOM_TYPE_VIPMATCH] = vip;
										break;
								default:
										break;
								}
						}
				}
		}
		
		/// <summary>
		/// Sets the list info.存储moshi赛场里赛果信息里的数据
		/// </summary>
		/// <returns>The list info.</returns>
		/// <param name="mode">Mode.</param>
		/// <param name="jsond">Jsond.</param>
		private Dictionary<string,object> SetListInfo (GameInfo.Mode mode, JsonData jsond)
		{
				// Builds the row dictionary later passed to ItemSetting.SetInfo. type is the
				// isReceived value, or 2 when the entry lacks that key. rank is stored as text and
				// endTime as the raw JsonData.
				Dictionary<string,object> dic = new Dictionary<string,object> ();
				if (!((IDictionary)jsond).Contains ("isReceived")) {
						dic ["type"] = 2;
				} else {
						dic ["type"] = (int)jsond ["isReceived"];
				}
				dic ["raceID"] = (int)jsond ["raceID"];
				dic ["play_position"] = jsond ["rank"].ToString ();
				dic ["time"] = jsond ["endTime"];
				return dic;
		}
		
		/// <summary>
		/// Gets my dic.从字典里面取数据
		/// </summary>
		/// <returns>The my dic.</returns>
		/// <param name="mode">Mode.</param>
		private List<Dictionary<string,object>> GetMyDic (GameInfo.Mode mode)
		{	
				// Returns a fresh copy of the mode's group, or an empty list when the mode has
				// none, in which case ShowItem hides every row.
				diclist = new List<Dictionary<string,object>> ();
				if (mydic.ContainsKey (mode) && mydic [mode] != null) {
						for (int i = 0; i < mydic[mode].Count; i++) {
								diclist.Add (mydic [mode] [i]);
						}
				}
				return diclist;
		}
		
		public void closeClick ()
		{
				Hide ();
		}
		//上下按钮
		public void ButtonClick ()
		{
				// Scrolls the view by a fixed step; the two buttons pass opposite signs, so they
				// move the list in opposite directions.
				scrollview.Scroll (-0.87f);
		}
		//向下按钮
		public void btnclick ()
		{
				scrollview.Scroll (1f);
		}
		//创建item
		public List<ItemSetting> ShowItem (int num, List<Dictionary<string,object>> dlist)
		{
				GameObject ob = null;
				ItemSetting its = null;
				// Rows are pooled. With 2 pooled and num 5, three clones of ItemObject are made
				// under its parent and named "2" to "4". With 5 pooled and num 3, rows 3 and 4 are
				// deactivated. Rows 0 to num-1 are then filled from dlist, so dlist needs at least
				// num entries.
				if (num > ItemList.Count) {
						for (int i = ItemList.Count; i < num; i++) {
								ob = GameObject.Instantiate (ItemObject) as GameObject;
								ob.transform.parent = ItemObject.transform.parent.transform;
								ob.transform.localPosition = Vector3.zero;
								ob.transform.localEulerAngles = Vector3.zero;
								ob.transform.localScale = Vector3.one;
								ob.name = i.ToString ();
								its = ob.GetComponent<ItemSetting> ();
								ItemList.Add (its);
						}
				} else {
						for (int i = num; i < ItemList.Count; i++) {
								ItemList [i].gameObject.SetActive (false);
						}
				}

				for (int i = 0; i < num; i++) {
						ItemList [i].SetInfo (dlist [i]);
						ItemList [i].gameObject.SetActive (true);
				}
				// Reposition runs after activation so the grid lays out the rows now shown.
				ItemGrid.Reposition ();
				// The whole pool is returned, inactive rows included.
				return ItemList;
		}
		
		private void resetfocus ()
		{
				// Only rows that are active and whose award button is shown take part. With rows 0
				// and 2 eligible, close points down to row 0, row 0 points up to close and down to
				// row 2, and row 2 points down to itself.
				activeItemList.Clear ();
				for (int i = 0; i < ItemList.Count; i++) {
						if (ItemList [i].gameObject.activeSelf && ItemList [i].Awardbtn.gameObject.activeSelf) {
								activeItemList.Add (ItemList [i]);
						}
						
						
				}
				for (int i = 0; i < activeItemList.Count; i++) {

						FocusableKeyNavigation key = activeItemList [i].Awardbtn.gameObject.GetComponent<FocusableKeyNavigation> ();
						
						// Left and right point at the button itself, so sideways input keeps focus
						// in place.
						key.onLeft = activeItemList [i].Awardbtn.gameObject;
						key.onRight = activeItemList [i].Awardbtn.gameObject;
						if (i == 0) {
								key.onUp = close.gameObject;
								FocusableKeyNavigation key1 = close.gameObject.gameObject.GetComponent<FocusableKeyNavigation> ();
								key1.onDown = activeItemList [i].Awardbtn.gameObject;
						} else {
								key.onUp = activeItemList [i - 1].Awardbtn.gameObject;
						}
						
						if (i == activeItemList.Count - 1) {
								key.onDown = activeItemList [i].Awardbtn.gameObject;
						} else {
								key.onDown = activeItemList [i + 1].Awardbtn.gameObject;
						}
				}
		}

		internal void BindCommonality (IUIUtil imp)
		{
				this.imp = imp;
		}
		
		public void Hide ()
		{
				// The shared commonality UI is shown again before this window is deactivated.
				UICommonality.instance.Show ();
				if (gameObject.activeSelf) {
						gameObject.SetActive (false);
				}
		}
		
		public string GetGameType (GameInfo.Mode mode)
		{
				// Maps the three match modes to their display labels and returns an empty string
				// for any other mode.
				if (mode == GameInfo.Mode.ROOM_TYPE_DAILYMATCH) {
						return "日赛";
				}
				if (mode == GameInfo.Mode.ROOM_TYPE_WEEKMATCH) {
						return "周赛";
				}
				if (mode == GameInfo.Mode.ROOM_TYPE_VIPMATCH) {
						return "VIP赛事";
				}
				return string.Empty;
		}
}
public class RecordWinController : com.brabenor.ui.UIControllerM<RecordWin,com.brabenor.commonality.inter.UICommonality>
{
		public RecordWinController (RecordWin view, com.brabenor.commonality.inter.UICommonality manager) : base (view, manager)
		{
				view.SetEventDelegate<RecordWin.Event> (OnEvent);
		}

		void OnEvent (RecordWin.Event evt, params object[] objs)
		{
				// GetAward hides this window before opening the prize window for the race id
				// stored by ShowGetAward; the other two events only show a hint.
				switch (evt) {
				case RecordWin.Event.Received:
						GetManager ().ShowHint ("您已领取奖品!");
						break;
				case RecordWin.Event.GetAward:
						Hide ();
						com.brabenor.commonality.inter.UICommonality.instance.ShowPrizesWin (GetView ().raceid);
						break;
				case RecordWin.Event.NotObtain:
						GetManager ().ShowHint ("未中奖,继续加油欧!");
						break;
				default:
						break;
				}
		}
		
		void Start ()
		{
		}
		
		void Update ()
		{
		}
}
