using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;
using NewBeeState = com.brabenor.commonality.protocol.PayloadGameInfo.NewBeeState;

namespace Game.Tests
{
	[CollectionDefinition("game")]
	public class GameCollection { }

	// Plays the game as the start does: the server stand-in on an ephemeral loopback port, the game's own data
	// (config_account pointed at that port), the start's scenes, frames at real time and its typed commands.
	public static class Play
	{
		public static GameServer.Server Server { get; private set; }
		static bool booted;
		static Menu lobby;	// the lobby scene of the fixture's last login

		static void Boot()
		{
			if (booted) return;
			booted = true;
			Server = new GameServer.Server(0);
			Server.Start();
			string from = Path.Combine(AppContext.BaseDirectory, "Resources"), to = Path.Combine(Setup.Root, "Resources");
			foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			{
				string dest = Path.Combine(to, Path.GetRelativePath(from, f));
				Directory.CreateDirectory(Path.GetDirectoryName(dest));
				File.Copy(f, dest, true);
			}
			foreach (string config in new[] { "config_account", "config_web", "config_activity" }) // the web side is on WebPort
				File.WriteAllText(Path.Combine(to, "Data", config + ".txt"), File.ReadAllText(Path.Combine(to, "Data", config + ".txt")).Replace("port=7701", "port=" + Server.Port).Replace(":7702", ":" + Server.WebPort));
			Scenes.Register();
			EngineHost.LoadLevelNow("Boost");
			Assert.True(Until(() => Application.loadedLevelName == "Menu", 20), "the Menu scene did not load");
		}

		public static bool InLobby() { return Application.loadedLevelName == "Menu" && GlobalObject.fish_game_state == com.brabenor.ui.FishGameState.Menu; }
		public static bool InLogin() { return Application.loadedLevelName == "Menu" && GlobalObject.fish_game_state == com.brabenor.ui.FishGameState.Login; }

		public static void ToLogin()
		{
			Boot();
			// The lobby's way back (channel 130, never played): each back press unwinds a layer (room or race buttons), then the
			// prompts "never played, leave?" (leave) and "leave?" (OK). After a game the button is the channel's exit dialog instead
			// (quit), so the fixture goes back as a new session would.
			if (InLobby())
			{
				GlobalObject.g_switch.gamed_switch = false;
				Assert.True(Until(() => { Click("btn_back_login"); return Screen().Contains("view_select/btn_text2"); }, 3), "no leave prompt");
				Click("view_select/btn_text2");
				Click("view_select/btn_text1");
			}
			Assert.True(Until(InLogin), "not at the login screen");
			PlayerMsg.PlayerId = 0;	// on the device the Java side sets it at each login; the game's handshake fills it while 0
			Wait(0.5f);
		}

		public static void ToLobby()
		{
			Boot();
			// A lobby scene reloaded since the login (back from a game) keeps the first-pay slot on the trumpet: the fixture
			// comes back as a new session would. A box left open is closed as the game does when it returns to the lobby.
			if (InLobby() && Menu.instance == lobby)
			{
				if (com.brabenor.ui.GlobalUI.instance.isMessageBoxShown()) com.brabenor.ui.GlobalUI.instance.CloseAllBox();
				return;
			}
			ToLogin();
			// A fresh install enters as a guest; once an account is saved, the front screen enters with it.
			Click(Screen().Contains("view_yj_new/btn_enter_guest") ? "btn_enter_guest" : "view_yj_new/btn_enter");
			Assert.True(Until(InLobby, 15), "the login did not reach the lobby");
			EndGuide();
			lobby = Menu.instance;
			Wait(1);
		}

		// A new account's guide ended as the game saves it (631 newbee), then the lobby entered again as a new session would.
		public static void EndGuide()
		{
			if (com.brabenor.ui.GlobalUI.instance.NewbeeState == NewBeeState.NewBeeEnd) return;
			com.brabenor.ui.GlobalUI.instance.NewbeeState = NewBeeState.NewBeeEnd;
			com.brabenor.ui.GlobalUI.instance.InGameRequestNewbee();
			Assert.True(Until(() => { lock (Server.sync) return Server.FindByToken(GlobalObject.instance.GetCurrentAccount().token).guide_state == (int)NewBeeState.NewBeeEnd; }), "the guide's end was not saved");
			ToLogin();
			Click("view_yj_new/btn_enter");
			Assert.True(Until(InLobby, 15), "the login did not reach the lobby");
		}

		public static void Wait(float seconds) { Until(() => false, seconds); }

		public static bool Until(Func<bool> cond, float timeout = 10)
		{
			var clock = Stopwatch.StartNew();
			while (clock.Elapsed.TotalSeconds < timeout)
			{
				EngineHost.RunFrame();
				if (cond()) return true;
				Thread.Sleep(15);
			}
			return cond();
		}

		public static void Click(string name) { Program.Run("click", name); EngineHost.RunFrame(); }
		public static void Type(string name, string text) { Program.Run("type", name + " " + text); EngineHost.RunFrame(); }
		public static void Key(KeyCode key) { EngineHost.PressKey(key); Wait(0.1f); }
		public static string Screen() { return Program.Screen(); }
	}
}
