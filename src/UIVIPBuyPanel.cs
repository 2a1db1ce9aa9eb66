/*
 * Shows a VIP dialog with the player's level and progress bar on top, plus one browsable page per
 * VIP level with a description, gift counts and a claim button. ShowPanel copies the level list
 * and claim states from the game info and opens on the player's own level. The arrow buttons step
 * through the pages with wrap-around. Claiming raises Get with a zero-based index, and the
 * server's reply overwrites the claim states through ResponseApplyVipGift. init must run before
 * any click, and BindCommonality must run before ShowPanel, because SetTop reads texts through
 * imp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.commonality.inter;
using com.brabenor.ui;
using com.brabenor.commonality.protocol;

public class UIVIPBuyPanel : BaseDialogUIView
{
	public enum Event
	{
		Close,
		Get,
		Store
	}
	
	[SerializeField] GameObject btn_close;
	
	[SerializeField] UIPlayAnimationController anim_ctl;
	
	private IUIUtil imp;
	
	[SerializeField] GameObject btn_pay;
	[SerializeField] UILabel moneyneed_label;
	[SerializeField] UILabel moneyneed_text_label;
	[SerializeField] UILabel vip_label_before;
	[SerializeField] UILabel vip_label_next;
	[SerializeField] UISprite m_spriteSlider;
	[SerializeField] GameObject btn_left;
	[SerializeField] GameObject btn_right;
	[SerializeField] UILabel desc_label;
	[SerializeField] UILabel label_vip_show;
	[SerializeField] UISprite[] sprite_awards;
	[SerializeField] UILabel[] label_awards;
	[SerializeField] GameObject btn_get;
	[SerializeField] UISprite btn_get_sprite;

	[SerializeField] GameObject go_vip_progress;
	[SerializeField] GameObject go_vip_full;
	[SerializeField] UILabel label_vip_full;
	[SerializeField] UILabel vip_full_title;

	private BoxCollider2D collider_get;
	private UISprite btn_get_sprite_bg;

	/// <summary>
	/// One entry per VIP level; index i holds the page for level i + 1.
	/// </summary>
	private List<PayloadVipState.PayloadVipList> list_temp = new List<PayloadVipState.PayloadVipList>();
	
	/// <summary>
	/// Claim state per level, in the same order as list_temp. SetButtonGetState treats 0 as
	/// claimable or locked and 1 as claimed.
	/// </summary>
	private int[] vip_state;

	private int vip_now;

	private int vip_max;

	private int to_charge;

	/// <summary>
	/// The one-based level of the page being shown. Every lookup uses vip_temp - 1, with a guard
	/// that keeps the index at 0 or above.
	/// </summary>
	private int vip_temp = 1;

	/// <summary>
	/// Static, so it is shared by all panels. OnClose restores hover to it once and then clears it.
	/// </summary>
	[NonSerialized] public static GameObject lastFocusGameObject;

	internal void init()
	{
		UIEventListener.Get(btn_pay).onClick = OnBtnPayClick;
		UIEventListener.Get(btn_close).onClick = OnClose;
		UIEventListener.Get(btn_get).onClick = OnGet;
		UIEventListener.Get(btn_left).onClick = OnLeftBtnClick;
		UIEventListener.Get(btn_right).onClick = OnRightBtnClick;
		collider_get = btn_get.GetComponent<BoxCollider2D>();
		btn_get_sprite_bg = btn_get.GetComponent<UISprite>();
	}

	private void OnBtnPayClick(GameObject go)
	{
		CallEvent(Event.Store);
	}

	internal void BindCommonality(IUIUtil imp)
	{
		this.imp = imp;
	}

	public void ResponseApplyVipGift(List<object> states)
	{
		// states must hold at least vip_state.Length entries; they are copied in order.
		for(int i = 0;i < vip_state.Length;i++){
			vip_state[i] = (int)states[i];
		}
		// Only the button of the page currently shown is refreshed.
		SetButtonGetState(vip_state[vip_temp - 1 > 0 ? vip_temp - 1:0]);
		Hide();
	}

	public void PlayAnim()
	{
		anim_ctl.Play (true);
	}

	private static Dictionary<string, int> dx;

	public void ShowPanel(PayloadGameInfo info)
	{
		this.vip_now = info.ext_config.e8_vip;
		this.vip_max = info.ext_config.e8_vip_list.Count;
		// Clamped to at least 1, so a player at level 0 opens on page 1, and a player at level 3
		// opens on page 3.
		this.vip_temp = Mathf.Clamp(info.ext_config.e8_vip, 1, vip_max + 1); ;
		this.to_charge = info.ext_config.e8_vip_to_charge;
		list_temp.Clear();
		for(int i = 0;i < info.ext_config.e8_vip_list.Count;i++){
			list_temp.Add(info.ext_config.e8_vip_list[i]);
		}
		// e8_vip_states must have at least as many entries as e8_vip_list.
		this.vip_state = new int[list_temp.Count];
		for(int i = 0;i < vip_state.Length;i++){
			vip_state[i] = (int)info.ext_config.e8_vip_states[i]; 
		}
		UpdatePage(list_temp[vip_temp - 1 > 0 ? vip_temp - 1:0]);
		SetTop();
		// The fill is the part of e8_vip_money already covered. With 1000 and 250 still to charge
		// it is 750 / 1000 = 0.75, and when to_charge is at or above the total it is 0.
		m_spriteSlider.fillAmount = (info.ext_config.e8_vip_money - info.ext_config.e8_vip_to_charge) > 0 ? ((float)(info.ext_config.e8_vip_money - info.ext_config.e8_vip_to_charge)) / info.ext_config.e8_vip_money : 0;
	}

	private void SetTop()
	{
		// At the top level there is no next level, so the amount still needed is hidden.
		if(vip_now == vip_max){
			moneyneed_label.gameObject.SetActive(false);
		}else{
			moneyneed_label.gameObject.SetActive(true);
			moneyneed_label.text = to_charge.ToString();
			moneyneed_text_label.text = imp.GetText("VipNeedMoneyText");
		}
		SetVipSprite();
	}

	private void SetVipSprite()
	{
		if(vip_now == vip_max){
			go_vip_full.SetActive(true);
			go_vip_progress.SetActive(false);
			label_vip_full.text = vip_now.ToString();
			vip_full_title.text = imp.GetText("VipFullTitle");
		}else{
			go_vip_full.SetActive(false);
			go_vip_progress.SetActive(true);
			vip_label_before.text = vip_now.ToString();
			vip_label_next.text = vip_now == vip_max ? vip_now.ToString() :(vip_now + 1).ToString();
		}
	}

	void OnGet(GameObject go){
		// Sends the zero-based index; the controller passes it straight to the gift request.
		CallEvent(Event.Get,vip_temp - 1);
	}

	private void UpdatePage(PayloadVipState.PayloadVipList payload){
		desc_label.text = payload.desc;
		label_vip_show.text = vip_temp.ToString();
		SetButtonGetState(vip_state[vip_temp - 1 > 0 ? vip_temp - 1:0]);
		for(int i = 0;i < sprite_awards.Length;i++){ 
			sprite_awards[i].gameObject.SetActive(true);
			label_awards[i].gameObject.SetActive(true);
			// Each gift is a "type:count" string. payload.gifts needs at least as many entries as
			// sprite_awards, and label_awards must be aligned with sprite_awards.
			string[] strs = payload.gifts[i].ToString().Split(':');
			int index = SetAwardSprite(strs[0]);
			// The mapped index only decides whether the count is written. Label i gets the text
			// either way, and an unknown type leaves the label's earlier text.
			if(index >= 0 && index < label_awards.Length){
				label_awards[i].text = "x" + StringTool.GetCoinText(int.Parse(strs[1]));
			}
		}
	}

	/// <summary>
	/// Maps a gift type to 0–4, or -1 for anything else. No sprite is changed here.
	/// </summary>
	private int SetAwardSprite(string award)
	{
		switch(award){
			case "money": return 0;
			case "rmb":return 1;
			case "gemr":return 2;
			case "gemg":return 3;
			case "gemy":return 4;
			default:return -1;
		}
	}

	private void SetButtonGetState(int state)
	{
		// State 0 always shows the button: it is disabled for levels above the player's and
		// enabled otherwise, and keypad-down from the pay button moves to it only when it is
		// enabled. State 1 hides the button. Any other value changes nothing.
		switch(state){
			case 0:
				if(vip_temp > vip_now){
					btn_get.SetActive(true);
					UITool.SetButtonState(btn_get,false);
					FocusableKeyNavigation flb = btn_pay.GetComponent<FocusableKeyNavigation>();
					flb.onDown = btn_pay;
				}else{
					btn_get.SetActive(true);
					UITool.SetButtonState(btn_get,true);
					FocusableKeyNavigation flb = btn_pay.GetComponent<FocusableKeyNavigation>();
					flb.onDown = btn_get;
				}
				break;
			case 1:
				if(btn_get){
					btn_get.SetActive(false);
					FocusableKeyNavigation flb = btn_pay.GetComponent<FocusableKeyNavigation>();
					flb.onDown = btn_pay;
				}
				break;
		}
	}

	void OnLeftBtnClick(GameObject go){
		SetVipTemp(true);
		// After the page index wraps, the page is redrawn for the new level.
		UpdatePage(list_temp[vip_temp - 1 > 0 ? vip_temp - 1:0]);
	}

	void OnRightBtnClick(GameObject go){
		SetVipTemp(false);
		UpdatePage(list_temp[vip_temp - 1 > 0 ? vip_temp - 1:0]);
	}

	void OnClose(GameObject go) {
		// Close is ignored while the open animation plays.
		if(!anim_ctl.Playing())
		{
			CallEvent(Event.Close);
			if (lastFocusGameObject != null)
			{
				if (lastFocusGameObject.activeSelf)
				{
					// Hover is restored only if the remembered object is still active, but the
					// reference is cleared in both cases.
					UICamera.hoveredObject = lastFocusGameObject;
				}
				lastFocusGameObject = null;
			}
		}
	}
	
    /// <summary>
    /// 响应系统返回键
    /// </summary>
	public override void OnDismiss()
	{
		// OnClose does not read its argument, so null is passed.
		OnClose(null);
	}

	/// <summary>
	/// Wraps in both directions. With vip_max 5, left from 1 goes to 5, and right from 5 goes to 1.
	/// </summary>
	private void SetVipTemp(bool left)
	{
		int vip_temp = this.vip_temp;
		if(left){
			vip_temp--;
			if(vip_temp == 0){
				vip_temp = vip_max;
			}
		}else{
			vip_temp++;
			if(vip_temp == vip_max + 1){
				vip_temp = 1;
			}
		}
		this.vip_temp = vip_temp;
	}

}
