using System;
using System.Linq;
using com.brabenor.account;
using com.brabenor.ui;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection("game")]
	public class LoginTests
	{
		static bool Has(string path) { try { Program.Find(path); return true; } catch (ArgumentException) { return false; } }
		static string Name() { return GlobalObject.instance.GetCurrentAccount().nickname; }

		// The names listed on the switch screen (the pool's spare rows are parked out of sight), newest account first.
		static UILabel[] Rows()
		{
			return Has("view_switch/grid_good") ? Program.Find("view_switch/grid_good").GetComponentsInChildren<UILabel>().Where(l => l.name == "label_id" && l.text != "").ToArray() : new UILabel[0];
		}

		static void Tap(Component row, string button) { UICamera.Notify(row.transform.Find(button).gameObject, "OnClick", null); Play.Wait(0.2f); }

		// From the login screen: the saved accounts deleted on the switch screen, so that entering makes a new guest.
		static void Forget()
		{
			Play.Click("btn_switch");
			Assert.True(Play.Until(() => { var row = Rows().FirstOrDefault(); if (row != null) Tap(row.transform.parent, "btn_delete"); return row == null; }));
			Play.Click("view_switch/btn_close");
		}

		// Registers on the switch screen; the game then logs in with the new account.
		static void Register(string name, string password)
		{
			Play.Click("btn_switch");
			Play.Click("view_switch/btn_regist");
			Play.Type("view_regist/input_id", name);
			Play.Type("view_regist/input_password", password);
			Play.Type("view_regist/input_password_confirm", password);
			Play.Click("view_regist/btn_send");
			Assert.True(Play.Until(() => Play.Screen().Contains("label_message label=\"注册成功\"")));
			Play.Wait(0.1f);
			Play.Click("singe_prefab(Clone)/btn_click");
			Assert.True(Play.Until(Play.InLobby, 15));
			Assert.Equal(name, Name());
		}

		[Fact]
		public void GuestLoginShowsTheGuestInTheLobby()
		{
			Play.ToLogin();
			Forget();
			Play.Click(Has("btn_enter_guest") ? "btn_enter_guest" : "btn_enter");
			Assert.True(Play.Until(Play.InLobby, 15));
			Play.Wait(1);
			GameServer.User guest = Play.Server.FindByToken(GlobalObject.instance.GetCurrentAccount().token);
			Assert.StartsWith("guest", guest.nickname);
			Assert.Contains("MenuUIManager/name label=\"" + guest.nickname + "\"", Play.Screen());
			Assert.Contains("MenuUIManager/money label=\"" + guest.money + "\"", Play.Screen());
		}

		[Fact]
		public void RegisteredAccountLogsInWithItsPasswordOnly()
		{
			Play.ToLogin();
			Forget();
			Register("bob", "pw");
			Play.ToLogin();
			Play.Click("btn_switch");
			Play.Click("view_switch/btn_login");
			Play.Type("view_account/input_id", "bob");
			Play.Type("view_account/input_password", "nope");
			Play.Click("view_account/btn_login");
			Assert.True(Play.Until(() => Play.Screen().Contains("label_message label=\"wrong password\"")));
			Play.Wait(0.5f);
			Assert.True(Play.InLogin());
			Play.Click("singe_prefab(Clone)/btn_click");
			Play.Type("view_account/input_password", "pw");
			Play.Click("view_account/btn_login");
			Assert.True(Play.Until(Play.InLobby, 15));
			Assert.Equal("bob", Name());
			// A password with a comma is read back whole from the saved accounts, as the next start reads them.
			Play.ToLogin();
			Register("cat", "a,b");
			Account saved = new AccountClient(new TestAccountServer()).GetLastAccount();
			Assert.Equal("cat a,b", saved.GetUserName() + " " + saved.GetPWD());
		}

		[Fact]
		public void SwitchScreenListsSavedAccountsAndLogsInWithOne()
		{
			Play.ToLogin();
			Forget();
			Register("amy", "a1");
			Play.ToLogin();
			Register("ann", "a2");
			Play.ToLogin();
			Play.Click("btn_switch");
			Assert.Equal(new[] { "ann", "amy" }, Rows().Select(l => l.text));
			Tap(Rows()[1].transform.parent, "btn_select");
			Assert.True(Play.Until(Play.InLobby, 15));
			Assert.Equal("amy", Name());
		}

		// A login type without the platform button (as ShowLogin shows types 5 and 6) enters by itself once the first
		// screen's countdown ends.
		[Fact]
		public void LoginWithoutThePlatformButtonEntersAfterTheCountdown()
		{
			Play.ToLogin();
			var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
			typeof(YJLoginNewUIView).GetField("auto_login", flags).SetValue(null, true);
			typeof(YJLoginNewUIView).GetField("duration_auto_login", flags).SetValue(null, 2f);
			Program.Find("view_yj_new").GetComponent<YJLoginNewUIView>().ShowPlatformLogin(false);
			Assert.True(Play.Until(Play.InLobby, 15));
		}

		[Fact]
		public void BackFromTheLobbyLogsOut()
		{
			Play.ToLobby();
			GameServer.User me = Play.Server.FindByToken(GlobalObject.instance.GetCurrentAccount().token);
			Play.ToLogin();
			Assert.Contains("view_yj_new/label_curr_account label=\"" + me.username + "\"", Play.Screen());
			Assert.False(GlobalObject.instance.socket.IsConnect());
			Play.Click("btn_enter");
			Assert.True(Play.Until(Play.InLobby, 15));
			Assert.Equal(me.nickname, Name());
		}

		[Fact]
		public void LobbyRequestsAreAllAnswered()
		{
			Play.ToLogin();
			Forget();
			Play.Click(Has("btn_enter_guest") ? "btn_enter_guest" : "btn_enter");
			Assert.True(Play.Until(Play.InLobby, 15));
			Play.Wait(2);
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UIConnecting>(), c => c.gameObject.activeInHierarchy);
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UIConnectingView>(), c => c.gameObject.activeInHierarchy);
		}
	}
}
