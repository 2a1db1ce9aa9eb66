using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using com.brabenor.account;
using com.brabenor.commonality.inter;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The game's HTTP side: races, prizes, rankings, notice, phone/TV QR codes and web views against the web stand-in.
	[Collection("game")]
	public class WebTests : IDisposable
	{
		// The player id the web requests send: on the device the Java side sets it at each login (setMatchUserID); here the game
		// sets it at a process's first login only, so each test sets it to the player and puts back what it found.
		readonly int match_user = PlayerMsg.PlayerId;
		public void Dispose() { PlayerMsg.PlayerId = match_user; }

		static void Lobby()
		{
			Play.ToLobby();
			PlayerMsg.PlayerId = GlobalObject.instance.GetCurrentAccount().id;
		}

		static GameServer.Race Race(int tag) { return Play.Server.races.First(r => r.tag == tag); }
		static bool Shows(string text) { return Play.Until(() => Play.Screen().Contains(text)); }
		static T View<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>().First(); }

		// The QR code a texture shows (its rows run bottom-up), as a phone's camera would read it.
		static string ReadQR(Texture t)
		{
			Texture2D tex = (Texture2D)t;
			byte[] gray = new byte[tex.width * tex.height];
			for (int y = 0; y < tex.height; y++)
				for (int x = 0; x < tex.width; x++) gray[y * tex.width + x] = (byte)(tex.GetPixel(x, tex.height - 1 - y).r * 255);
			var source = new ZXing.RGBLuminanceSource(gray, tex.width, tex.height, ZXing.RGBLuminanceSource.BitmapFormat.Gray8);
			return new ZXing.QrCode.QRCodeReader().decode(new ZXing.BinaryBitmap(new ZXing.Common.HybridBinarizer(source))).Text;
		}

		// Back from a race view through the race buttons to the lobby's home buttons.
		static void BackHome()
		{
			Assert.True(Play.Until(() => { if (Play.Screen().Contains("view_homebtn/btn_jingji")) return true; Play.Key(KeyCode.Escape); return false; }, 5));
		}

		static void OpenRace(int tag)
		{
			if (!Play.Screen().Contains("race_btns/gbs0")) Play.Click("view_homebtn/btn_jingji");
			Assert.True(Shows("race_btns/gbs2/race_label"));
			Play.Click("race_btns/gbs" + (tag - 1));
			Assert.True(Shows("race_title sprite=" + new[] { "tit_daily", "tit_week", "tit_vip" }[tag - 1]), Play.Screen());
		}

		[Fact]
		public void RaceListsOpenAndLeavingARacePostsTheScore()
		{
			Lobby();
			// The week race has a single prize: after the daily race's three, its other slots are empty.
			string[] week_prizes = Race(2).prizes;
			lock (Play.Server.sync) Race(2).prizes = new[] { week_prizes[0] };
			try
			{
				for (int tag = 1; tag <= 3; tag++)
				{
					OpenRace(tag);
					Assert.True(Shows("race_lasttime label=\"距离比赛结束还剩"));
					if (tag == 2) Assert.True(Play.Until(() => Play.Screen().Contains("reward_lists0/reward_label label=\"" + week_prizes[0] + "\"") && !Play.Screen().Contains("reward_lists1/reward_label label=\"" + Race(1).prizes[1] + "\"")), Play.Screen());
					Play.Click("MenuUIManager/btn_back");
				}
			}
			finally { lock (Play.Server.sync) Race(2).prizes = week_prizes; }
			OpenRace(1);
			Play.Click(Play.Screen().Contains("view_reward_button/btn_goto_race") ? "view_reward_button/btn_goto_race" : "view_during_matchandbutton/btn_goto_race");
			Assert.True(Play.Until(() => Application.loadedLevelName == "GameGuide"));
			Assert.Equal(GameInfo.Mode.ROOM_TYPE_DAILYMATCH, GlobalObject.instance.GameMode);
			Play.Key(KeyCode.Space);
			Assert.True(Play.Until(() => Application.loadedLevelName == "game" && com.brabenor.game.fish.PlayerManager.instance.MECHAIRID >= 0));
			Play.Click("GameUIManager/btn_open_setting");
			Play.Click("GameUIManager/btn_back");
			Play.Click("select_prefab(Clone)/btn_ok");
			Assert.True(Play.Until(() => { lock (Play.Server.sync) return Race(1).entries.ContainsKey(PlayerMsg.PlayerId); }));
			Assert.Equal(HttpUtility.UrlEncode(PlayerMsg.PlayerName), Race(1).entries[PlayerMsg.PlayerId].nickname);
			// Back in the menu the race shows again, with the player in its ranking.
			Assert.True(Play.Until(Play.InLobby) && Shows("player_name label=\"" + PlayerMsg.PlayerName + "\""), Play.Screen());
			BackHome();
		}

		// A finished VIP race the player won: the record window lists it with its prize, the rule window shows the race's
		// rules, and claiming opens the prizes window's QR code; a phone that opens it and sends an address claims the prize.
		[Fact]
		public void PrizesWindowShowsTheQRCodeAPhoneClaimsThePrizeWith()
		{
			Lobby();
			GameServer.Race vip = Race(3);
			DateTime finish = vip.finish;
			try
			{
				lock (Play.Server.sync)
				{
					vip.entries[PlayerMsg.PlayerId] = new GameServer.RaceEntry { user_id = PlayerMsg.PlayerId, score = 1000000, nickname = HttpUtility.UrlEncode(PlayerMsg.PlayerName), avatar = "1" };
					vip.finish = DateTime.Now;
				}
				OpenRace(3);
				Assert.True(Shows("view_result_button/award_name label=\"" + vip.prizes[0] + "\""), Play.Screen());
				Play.Click("MenuUIManager/btn_rule");
				Assert.True(Shows("Content label=\"" + vip.rules + "\""), Play.Screen());
				View<RuleWindow>().Hide();
				Play.Click("MenuUIManager/btn_record");
				Assert.True(Shows("player_position label=\"第 1名\""), Play.Screen());
				Play.Click("recordwin/0/Awardbtn");
				PrizesWindow prizes = View<PrizesWindow>();
				Assert.True(Play.Until(() => prizes.gameObject.activeSelf && prizes.QRCodeTexture.mainTexture != null));
				Uri page = new Uri(ReadQR(prizes.QRCodeTexture.mainTexture));
				Assert.Equal(PlayerMsg.PlayerId + "", HttpUtility.ParseQueryString(page.Query)["userid"]);
				using (HttpClient phone = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + Play.Server.WebPort) })
				{
					Assert.Contains(vip.prizes[0], phone.GetStringAsync(page.PathAndQuery).Result);
					phone.PostAsync(page.PathAndQuery, new FormUrlEncodedContent(new[] { KeyValuePair.Create("address", "1 Harbour Road"), KeyValuePair.Create("tel", "13800000000") })).Result.EnsureSuccessStatusCode();
				}
				Assert.True(Play.Until(() => !prizes.gameObject.activeSelf, 15), "the prizes window did not see the claim");
				Assert.Equal("1 Harbour Road", vip.entries[PlayerMsg.PlayerId].address);
			}
			finally
			{
				lock (Play.Server.sync) vip.finish = finish;
			}
			BackHome();
		}

		// The weekly race's ranking: the players the server holds, their names sent URL-encoded as the game posts them.
		[Fact]
		public void RankListShowsTheServersPlayersWithTheirNamesDecoded()
		{
			Lobby();
			GameServer.Race week = Race(2);
			try
			{
				lock (Play.Server.sync)
					foreach (var (id, name, score) in new[] { (9001, "小明", 900L), (9002, "Ann Lee", 800L) })
						week.entries[id] = new GameServer.RaceEntry { user_id = id, nickname = HttpUtility.UrlEncode(name), avatar = "3", score = score };
				OpenRace(2);
				Assert.True(Shows("view_ranking/grid/0/player_name label=\"小明\""), Play.Screen());
				Assert.Contains("view_ranking/grid/1/player_name label=\"Ann Lee\"", Play.Screen());
			}
			finally
			{
				lock (Play.Server.sync) { week.entries.Remove(9001); week.entries.Remove(9002); }
			}
			BackHome();
		}

		// After a login the notice shows the server's image; play on phone opens; the TV account shows its across-device token
		// as a QR code once the phone's Java side has handed over the match user (setUser), as it does on the device.
		[Fact]
		public void NoticePlayOnPhoneAndTVAccountShowTheirDataOrQR()
		{
			Play.ToLogin();
			Lobby();
			if (Play.Screen().Contains("view_attendance/btn_close")) Play.Click("view_attendance/btn_close");
			Assert.True(Play.Until(() => Play.Screen().Contains("view_notice_panel/btn_jump")), Play.Screen());
			UITexture image = Program.Find("view_notice_panel").GetComponent<NoticePanelView>().mImage;
			Assert.True(Play.Until(() => image.mainTexture != null && image.mainTexture.width == 160));
			Play.Click("view_notice_panel/btn_close");
			Play.Click("btn_playon_phone");
			Assert.True(Program.Find("view_play_onphone").activeInHierarchy);
			Play.Click("view_play_onphone/btn_close");
			GameAccount me = GlobalObject.instance.GetCurrentAccount();
			GameObject.Find("AccountManager").SendMessage("setUser", "{\"userID\":" + me.id + ",\"token\":\"" + me.token + "\"}");
			UITexture qr = GameObject.Find("QRCode").GetComponent<UITexture>();
			qr.mainTexture = null;
			Play.Click("btn_getTV_Account");
			Assert.True(Play.Until(() => qr.mainTexture != null));
			var entry = Newtonsoft.Json.JsonConvert.DeserializeObject<AccrossTokenEntry>(ReadQR(qr.mainTexture));
			Assert.Equal(me.id + "", entry.userid);
			Assert.Equal(me.token, entry.token);
			Assert.NotEmpty(entry.acrossDeviceToken);
			Play.Click("view_gettv_account/btn_close");
		}

		// Exercise, exchange and ranking open the pages named in config_activity for the user's id and token (the server
		// answers them for that user); the login screen's terms of service opens config_account's page.
		[Fact]
		public void WebViewsOpenTheConfiguredPagesForTheUser()
		{
			Lobby();
			GameAccount me = GlobalObject.instance.GetCurrentAccount();
			string host = "http://127.0.0.1:" + Play.Server.WebPort + "/";
			using (HttpClient browser = new HttpClient())
			{
				foreach (var (button, page) in new[] { ("btn_exercise", "exercise/index?"), ("btn_exchange", "exchange/index.action?"), ("btn_ranking_list", "rankinglist/index.action?") })
				{
					Play.Click("MenuUIManager/" + button);
					UniWebView view = null;
					Assert.True(Play.Until(() => (view = UnityEngine.Object.FindObjectsOfType<UniWebView>().FirstOrDefault()) != null), button);
					Assert.StartsWith(host + page, view.url);
					Assert.Contains("user_id=" + me.id + "&token=" + me.token, view.url);
					Assert.Contains(me.nickname, browser.GetStringAsync(view.url).Result);
					view.url = "uniwebview://close"; // the page's close link
					view.Load();
					Assert.True(Play.Until(() => view == null), button);
					if (Play.Screen().Contains("singe_prefab(Clone)/btn_click")) Play.Click("singe_prefab(Clone)/btn_click");
				}
				Play.ToLogin();
				GameObject terms = EngineHost.AllObjects().First(g => g.name == "btn_terms_of_service");
				terms.SetActive(true); // the button GlobalSwitch.terms_of_service_switch shows
				Play.Click("btn_terms_of_service");
				UniWebView tos = UnityEngine.Object.FindObjectsOfType<UniWebView>().First();
				Assert.Equal(host + "user_agreement", tos.url);
				Assert.Contains("用户协议", browser.GetStringAsync(tos.url).Result);
				tos.url = "uniwebview://close";
				tos.Load();
				terms.SetActive(false);
			}
			Lobby();
		}
	}
}
