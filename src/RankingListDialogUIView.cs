/*
 * Shows a modal ranking list of the top players for one game mode, plus a separate row for the
 * local player. Show calls init, which reads MenuUIManager.GetMatchInfo() for the mode stored by
 * SetGameMode. init then grows, reuses or hides pooled PlayItem rows to match the data and fills
 * them in. Closing, from the close button or the back key, raises EventS.Close to the listening
 * controller. A close is only accepted when no animation is playing, and it puts hover focus back
 * on a remembered object.
 */
using UnityEngine;
using com.brabenor.commonality.protocol;
using System.Collections.Generic;
using com.brabenor.commonality;
using com.brabenor.commonality.inter;
using com.brabenor.ui;
using System.Web;

public class RankingListDialogUIView : UIViewM
{
	/// <summary>
	/// Raised with CallEvent. This view only ever raises Close.
	/// </summary>
	public enum EventS
	{
		Close,Scroll_up,Scroll_Down
	}
	public UIGrid grid;
	
	public GameObject _go;
	
	[SerializeField]
	private PlayItem myPlayInfoView;
	
	[SerializeField]
	private UIScrollView scrollview;
	
	public UIScrollView Scrollview
	{
		get
		{
			return scrollview;
		}
		set
		{
			scrollview = value;
		}
	}
	
	private List<PlayItem> play_list = new List<PlayItem>();
	
	private IUIUtil imp;
	
	[SerializeField]
	private  UIPlayAnimationController anim_ctl;
	/// <summary>
	/// Static, so it is shared by all dialogs. OnClose reads it and then clears it.
	/// </summary>
	public static GameObject lastFocusGameObject = null;
	
	
	
	[SerializeField]
	private GameObject btn_up;
	
	[SerializeField]
	private GameObject btn_down;
	
	[SerializeField]
	private GameObject btn_close;
	
	private void Start ()
	{

		UITool.RegistClickFun (btn_close,OnClose);
		UITool.RegistClickFun( btn_up,OnScroll_up);
		UITool.RegistClickFun( btn_down,OnScroll_down);

	}

	void Update ()
	{
	
		// Checked every frame, so the back key takes the same guarded path as the close button.
		if (GamePadUtils.IsBackKeyDown ()) {
			OnClose(btn_close);
		}
	}
	private void OnScroll_up (GameObject go)
	{
	}
	
	
	private void OnScroll_down (GameObject go)
	{
	}
	
	
	
	private void OnClose (GameObject go)
	{
		// A close request made while the dialog's animation is still playing is dropped rather
		// than queued.
		if (!anim_ctl.Playing ()) {
			this.CallEvent<EventS> (EventS.Close);
			
			if(lastFocusGameObject!=null){
				// Focus goes back to the object remembered before the dialog opened. The field is
				// then cleared so the restore happens only once.
				UICamera.hoveredObject = lastFocusGameObject;
				lastFocusGameObject = null;
			}
			
		}
	}
	
	
	internal void BindCommonality (IUIUtil imp)
	{
		this.imp = imp;
	}

	private GameInfo.Mode game_mode;
	
	public void SetGameMode(GameInfo.Mode gamemode){
		game_mode = gamemode;
	}
	
	public GameInfo.Mode GetGameMode(){
		return game_mode;
	}



	public override void Show ()
	{
		base.Show ();
		init ();


		// Hover moves to the close button after the list is built, so gamepad input starts there.
		UICamera.hoveredObject = btn_close;
	}
	public void init ()
	{
		List<PlayItemInfo> player_list = inititem ();
		
		SetMyPlayInfo(initmyinfo());

		PlayItem item = null;
		// Rows are pooled and never destroyed. With 3 pooled rows and 5 players, 2 rows are
		// created and all 5 are shown. With 5 pooled rows and 2 players, the first 2 are shown and
		// the other 3 are hidden.
		if (player_list.Count >= play_list.Count) {
			for (int i = play_list.Count; i < player_list.Count; i ++) {
				GameObject item_go = (GameObject)GameObject.Instantiate (_go); 

				item_go.transform.parent = grid.transform;
				item_go.transform.localScale = Vector3.one;
				item_go.transform.localPosition = Vector3.zero;
				item_go.SetActive (true);
				item = item_go.GetComponent<PlayItem> ();
				play_list.Add (item);
			}
			foreach (PlayItem each in play_list) {
				each.gameObject.SetActive(true);
			}
		} else if (player_list.Count < play_list.Count) {
			for (int i = 0; i < player_list.Count; i++) {
				play_list [i].gameObject.SetActive (true);
			}
			for (int i = player_list.Count; i < play_list.Count; i++) {
				play_list [i].gameObject.SetActive (false);
			}
		}
		for (int i = 0; i < player_list.Count; i ++) {
			play_list [i].gameObject.name  =i + string.Empty;
			play_list [i].Play_position.text = player_list [i].Position.ToString ();
			play_list[i].SetIconBg(player_list[i].Position);
			// Only the icon strings "0" to "16" are kept; anything else, such as "20" or "05", is
			// shown as sprite "0". The else branch sets "0" on each miss until a match breaks the
			// loop.
			for (int j = 0; j < 17; j++) {
				if (player_list [i].Player_icon.Equals (j + string.Empty)) {
					play_list[i].Player_icon.spriteName = player_list [i].Player_icon;
					break;
				} else {
					play_list[i].Player_icon.spriteName = "0";
				}
			}
			
			// The row whose user id equals the local player's id gets the highlighted background.
			if (player_list [i].Userid.Equals (PlayerMsg.PlayerId)) {
				play_list[i].Me_bg.spriteName = "bg_item_me";
			} else {
				play_list[i].Me_bg.spriteName = "bg_item_l";
			}
			// List names are URL-decoded, while SetMyPlayInfo shows the local player's name as
			// stored.
			play_list [i].Player_name.text = HttpUtility.UrlDecode(player_list [i].Player_name);
			play_list [i].Player_award.text = player_list[i].Player_award;
			play_list [i].Player_score.text =  player_list [i].Player_score.ToString ();
			
		}
		// Asks the grid to lay out again, so rows that were just created or reactivated are put in
		// position.
		grid.repositionNow = true;
	}
	
	public List<PlayItemInfo> inititem ()
	{
		List<PlayItemInfo> player_list = new List<PlayItemInfo>();

		// The match info is used without a null check.
		MatchInfo match_info = MenuUIManager.GetMatchInfo()[game_mode];
		for (int i = 0; i < match_info.topplayer.Count; i ++) {
			MatchInfo.RankInfo info = match_info.topplayer[i];
			// When there is no reward, the award column gets a fixed placeholder text.
			if(info.reward == null){
				player_list.Add( new PlayItemInfo(info.UserID, info.rank, info.avatar, info.username, (ulong)info.value, "无"));
			}else{
				player_list.Add( new PlayItemInfo(info.UserID, info.rank, info.avatar, info.username, (ulong)info.value, info.reward.award_name));
			}
			
		}
		return player_list;
	}

	public PlayItemInfo initmyinfo(){
		MatchInfo.RankInfo my_rankinfo = MenuUIManager.GetMatchInfo()[game_mode].myrankinfo;
		PlayItemInfo info = new PlayItemInfo();
		
		info.Position = my_rankinfo.rank;
		info.Player_icon = my_rankinfo.avatar;
		info.Player_name = my_rankinfo.username;
		info.Player_score = (ulong)my_rankinfo.value;
		// For the local player, both the reward and its name must be non-null; otherwise the
		// placeholder is used.
		if (my_rankinfo.reward != null && my_rankinfo.reward.award_name != null) {
			info.Player_award = my_rankinfo.reward.award_name;
		} else {
			info.Player_award =  "无";

		}
		return info;
	}
	public void SetMyPlayInfo (PlayItemInfo info)
	{
		myPlayInfoView.Play_position.text = info.Position.ToString ();
		myPlayInfoView.SetIconBg(info.Position);
		myPlayInfoView.Player_icon.spriteName = info.Player_icon;
		myPlayInfoView.Player_name.text = info.Player_name;
		myPlayInfoView.Player_score.text = info.Player_score.ToString ();
		myPlayInfoView.Player_award.text = info.Player_award;
	}
}
