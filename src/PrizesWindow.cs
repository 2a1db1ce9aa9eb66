/*
 * Shows a QR code for claiming a race prize and polls the server every 3 seconds until the claim
 * succeeds, fails or the window closes. The code encodes a URL carrying the player id, the
 * URL-encoded player name, a fresh 32-character token and the race id. While qrcode_flag is
 * nonzero, each poll asks whether that token has been scanned (request 1). Once the server answers
 * code 0, Operation is raised, a 180-second timeout starts, and polling switches to user info
 * (request 2) until an address and phone number come back. The poll timer uses thandle and the
 * timeout uses thandle2; both are cancelled on close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Antares.QRCode;
using com.brabenor.commonality;
using com.brabenor.commonality.inter;
using com.brabenor.ui;
using LitJson;
using UnityEngine;

public class PrizesWindow : UIViewM , RequestCallback
{
	public enum Event {
		Success,
		Failed,
		Operation
	}

	public GameObject QRCodeWin ;
	public UITexture QRCodeTexture ;

	public UIButton CloseBtn;

	private IUIUtil imp ;
	private bool isClose = true;
	/// <summary>
	/// Random token placed in the QR URL and sent with each scan query, so the server can match the
	/// phone's scan to this window.
	/// </summary>
	private String qrcode = null;
	private int raceid ;
	/// <summary>
	/// Handle of the repeating 3-second poll timer set up in SendMsg.
	/// </summary>
	TimerHandle thandle = new TimerHandle ();
	/// <summary>
	/// Handle of the 180-second entry timeout started after the scan is confirmed.
	/// </summary>
	TimerHandle thandle2 = new TimerHandle ();
	/// <summary>
	/// Starts at 200, which is not 0, so the first polls are scan queries; it becomes 0 once the
	/// server reports the scan.
	/// </summary>
	int qrcode_flag = STATUS_OK;
	/// <summary>
	/// True while waiting for the address to be entered on the phone; while it is set, CloseClick
	/// does nothing.
	/// </summary>
	bool isShowConnect = false;
	private String url = "https://www.fishgame.example/m/fish-hunter/userInfo.html";

	void Update () {
	
	}

	public void Show ( int raceid) {
	    // Gives gamepad focus to the close button.
	    UICamera.hoveredObject = CloseBtn.gameObject;
		base.Show();
		isClose = false;
		init (raceid);
		// Starts the polling loop, which re-arms itself every 3 seconds.
		SendMsg ();
		gameObject.SetActive (true);

	}



	private void init (int raceid) {
		this.raceid = raceid;
		qrcode_flag = STATUS_OK;
		StringBuilder sb = new StringBuilder (url);
		sb.Append ("?");
		sb.Append ("userid=" + PlayerMsg.PlayerId + "&");
		sb.Append ("username=" + HttpUtility.UrlEncode (PlayerMsg.PlayerName) + "&");
		qrcode = GetRandomString(32, true, true, true, false, null);
		sb.Append ("qrcode=" + qrcode + "&");
		sb.Append ("raceId=" + raceid);
		// Level H is the highest QR error-correction level, which keeps the 260x260 code readable
		// even if part of it is damaged.
		QRCodeTexture.mainTexture = QRCodeProcessor.Encode (sb.ToString (), 260, 260, ErrorCorrectionLevel.H, url);

	    EventDelegate.Add(CloseBtn.onClick, new EventDelegate.Callback(CloseClick));
    }
	
	/// <summary>
	/// Builds the alphabet from custom plus the chosen sets, then picks each character by taking 4
	/// random bytes as a uint modulo the alphabet length; with digits, lower and upper case that
	/// gives 62 characters. For length 0 the result is null rather than an empty string.
	/// </summary>
	public static string GetRandomString(int length, bool useNum, bool useLow, bool useUpp,
	                                     bool useSpe, string custom)
	{
		byte[] b = new byte[4];
		RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
		string s = null, str = custom;
		if(useNum == true) { str += "0123456789"; }
		if(useLow == true) { str += "abcdefghijklmnopqrstuvwxyz"; }
		if(useUpp == true) { str += "ABCDEFGHIJKLMNOPQRSTUVWXYZ"; }
		if(useSpe == true) { str += "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~"; }
		for(int i = 0; i < length; i++)
		{
			rng.GetBytes(b);
    		s += str.Substring((int)(BitConverter.ToUInt32(b, 0) % (uint)str.Length), 1);
		}
		return s;
	}


	private void SendMsg () {
		// Branches on the last scan result: nonzero keeps asking whether the token was scanned,
		// and 0 asks for the entered user info.
		if (qrcode_flag != 0) {
			Dictionary<String,object> param = new Dictionary<string, object> ();
			param.Add ("qrcode", qrcode) ;
			KOWebRequest.instance.requestKoServerGet (1, KOWebRequest.QRCODE_SCAN_QUERY, param, this);
		} else {
			Dictionary<String,object> param = new Dictionary<string, object> ();
			param.Add ("userid", PlayerMsg.PlayerId) ;
			param.Add ("raceId", raceid) ;
			KOWebRequest.instance.requestKoServerGet (2, KOWebRequest.QUERY_USER_INFO, param, this);
		}
		// Schedules the next poll, so polling continues until thandle is cancelled.
		Slg<TimerMgr>.Instance.AddTimer (3, () => {
			SendMsg();
		}, thandle);
	}




	const int  STATUS_OK = 200;
	public void onSuccess (int requestcode, String json) {
		Debug.Log ("requestcode:" + requestcode + "json:" +json);
		if (requestcode == 1) {
			JsonData qrcodeCheckCode = JsonMapper.ToObject (json);
			// Saving the code switches SendMsg to info queries from the next poll on, so the
			// 180-second timer is set only once.
			qrcode_flag = (int)qrcodeCheckCode ["code"];
			if (qrcode_flag == 0) {
				CallEvent (Event.Operation);
				isShowConnect = true;
				Slg<TimerMgr>.Instance.AddTimer (180, () => {
					CallEvent( Event.Failed);
					isShowConnect = false;
					// isShowConnect is cleared first, or CloseClick would ignore the close.
					CloseClick();
					thandle.Cancel();
					UICommonality.instance.HideShowLongConnect();
				}, thandle2);
			}
		}
		if (requestcode == 2) {
			JsonData jsonData = JsonMapper.ToObject (json);
			JsonData data = jsonData ["data"] ;
			// Success only when the first data entry holds both address and tel; any other reply
			// leaves polling running.
			if (data != null && data.Count > 0 && ((IDictionary)data[0]).Contains ("address") && ((IDictionary)data[0]).Contains ("tel")) {
				isShowConnect = false;
				CloseClick ();
				UICommonality.instance.HideShowLongConnect ();
				thandle2.Cancel ();
				thandle.Cancel();
				CallEvent (Event.Success);
			}
		}
	}

	public void onFailed (int requestcode, int status, String error) {
			// Only a non-200 failure of a scan query, while the window is open, ends the flow;
			// failed info queries are ignored and polling goes on.
			if (requestcode == 1 && status != STATUS_OK && !isClose) {
				CallEvent (Event.Failed);
				CloseClick ();
				thandle2.Cancel ();
				thandle.Cancel();
			}

	}

	void CloseClick () {
		// Ignored while waiting for address entry, so the user cannot close the window mid-entry.
		if (!isShowConnect) {
			Hide ();
			isClose = true;
			thandle2.Cancel ();
			thandle.Cancel();
		} 
	}
	internal void BindCommonality (IUIUtil imp) {
		this.imp = imp;
	}
}
