/*
 * Shows the ranking panel inside the race screen for the mode set by SetGameMode. Show calls init,
 * which rebuilds pooled PlayItem rows from MenuUIManager.GetMatchInfo(). The up and down buttons
 * forward Scroll_up and Scroll_down to the race callback registered through
 * RegistRaceButtonClickFun. Unlike the dialog, it has no separate row for the local player, and it
 * falls back to a fixed text when a name decodes to nothing.
 */
using UnityEngine;
using com.brabenor.commonality.protocol;
using System.Collections.Generic;
using com.brabenor.commonality;
using com.brabenor.commonality.inter;
using com.brabenor.ui;
using System.Web;

public class RankingUIView : UIViewM
{
	
	public UIGrid grid;
	
	public GameObject _go;
	
	[SerializeField]
	private UIScrollView scrollview;
	
	/// <summary>
	/// Gets or sets the scrollview.
	/// </summary>
	/// <value>The scrollview.</value>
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
	
	private int old_size;
	private List<PlayItem> play_list = new List<PlayItem>();
	
	/// <summary>
	/// The Practice CallbackFun
	/// </summary>
	private  System.Action<RaceUIView.ButtonActionType> btn_practice_fun;
	
	[SerializeField]
	private GameObject btn_up;
	
	[SerializeField]
	private GameObject btn_down;
	
	/// <summary>
	/// btn_practice_fun must be set here before the up or down buttons are clicked, because the
	/// scroll handlers call it unconditionally.
	/// </summary>
	internal void RegistRaceButtonClickFun (System.Action<RaceUIView.ButtonActionType> fun)
	{
		btn_practice_fun = fun;
		


		UITool.RegistClickFun( btn_up,Scroll_up);
		UITool.RegistClickFun( btn_down,Scroll_down);
	}

	private GameInfo.Mode game_mode;
	
	public void SetGameMode(GameInfo.Mode gamemode){
		
		game_mode = gamemode;
	}
	
	public GameInfo.Mode GetGameMode(){
	
		return game_mode;
	}

	private void Scroll_up (GameObject go)
	{
		btn_practice_fun (RaceUIView.ButtonActionType.Scroll_up);
	}


	private void Scroll_down (GameObject go)
	{
		btn_practice_fun (RaceUIView.ButtonActionType.Scroll_down);
	}
	public override void Show ()
	{
		base.Show ();
		init ();
	}
	public void init ()
	{
		List<PlayItemInfo> player_list = inititem ();

		

		PlayItem item = null;
		// This uses the same pooling as the dialog: grow the pool to the data size, or hide the
		// rows beyond it. Rows are never destroyed.
		if (player_list.Count >= play_list.Count) {
			for (int i = play_list.Count; i < player_list.Count; i ++) {
				GameObject item_go = (GameObject)GameObject.Instantiate (_go); 
		
				item_go.transform.parent = grid.transform;
				item_go.transform.localScale = Vector3.one;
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


			play_list [i].gameObject.name = i + string.Empty;
			play_list [i].Play_position.text = player_list [i].Position.ToString ();

			
			play_list[i].SetIconBg(player_list[i].Position);
			// Icon strings "0" to "16" are kept; any other value shows sprite "0".
			for (int j = 0; j < 17; j++) {
				if (player_list [i].Player_icon.Equals (j + string.Empty)) {
					play_list[i].Player_icon.spriteName = player_list [i].Player_icon;
					break;
				} else {
					play_list[i].Player_icon.spriteName = "0";
				}
			}
			
			// If the decoded name is null or empty, a fixed fallback text is shown instead.
			string name = HttpUtility.UrlDecode (player_list [i].Player_name);
			if( name == null || string.Empty.Equals(name)){
				play_list [i].Player_name.text = "用户昵称获取失败";
			}else {
				play_list [i].Player_name.text = HttpUtility.UrlDecode (player_list [i].Player_name);
			}

			
			
			
			if (player_list [i].Userid.Equals (PlayerMsg.PlayerId)) {
				// The local player's row uses a different sprite pair from the dialog's.
				play_list[i].Me_bg.spriteName = "bg_list_item_me_l";
			} else {
				play_list[i].Me_bg.spriteName = "bg_list_item_l";
			}
			
			play_list [i].Player_award.text = player_list [i].Player_award;
			play_list [i].Player_score.text = player_list [i].Player_score.ToString ();
			

		}
		grid.repositionNow = true;
	}
	
	public List<PlayItemInfo> inititem ()
	{
		List<PlayItemInfo> player_list = new List<PlayItemInfo>();

		
		MatchInfo match_info = MenuUIManager.GetMatchInfo()[game_mode];
		// Missing match info or an empty top list gives an empty list, so init hides every pooled
		// row.
		if(match_info != null && match_info.topplayer.Count >0){
			for (int i = 0; i < match_info.topplayer.Count; i ++) {
				MatchInfo.RankInfo info = match_info.topplayer[i];
				if(info.reward == null){
					player_list.Add( new PlayItemInfo(info.UserID, info.rank, info.avatar, info.username, (ulong)info.value, "无"));
				}else{
					player_list.Add( new PlayItemInfo(info.UserID, info.rank, info.avatar, info.username, (ulong)info.value, info.reward.award_name));
				}
				
			}
		}

		return player_list;
	}
}
