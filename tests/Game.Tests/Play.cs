using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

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
			Wait(0.5f);
		}

		public static void ToLobby()
		{
			Boot();
			if (InLobby()) return;
			ToLogin();
			Click("btn_enter_guest");
			Assert.True(Until(InLobby, 15), "the guest login did not reach the lobby");
			Wait(1);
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
