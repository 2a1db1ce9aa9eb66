using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using com.brabenor.account;
using com.brabenor.FishRunning2;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The fish race betting room ("game2"), from the lobby's arcade panel, against the server stand-in's room on short
	// rounds (the game's config_FishRunning2 with shorter bet and race times): bets, the race and its payout in
	// diamonds, refused bets, the history panel, leaving.
	[Collection("game")]
	public class RunningTests
	{
		static GameServer.Server Server { get { return Play.Server; } }

		/// <summary>
		/// `rmb` is the diamond balance the room should open with; the server user is returned so
		/// tests can read its live balance.
		/// </summary>
		static GameServer.User Enter(long rmb)
		{
			Play.ToLobby();
			string config = System.IO.Path.Combine(Setup.Root, "Resources", "Data", "config_FishRunning2.txt");
			// `(?m)` makes `^` match at each line start, so only those three keys at the start of
			// a line are rewritten; a key missing from the file leaves the text unchanged.
			System.IO.File.WriteAllText(config, Regex.Replace(Regex.Replace(Regex.Replace(System.IO.File.ReadAllText(config),
				"(?m)^BET_TIME=\\d+", "BET_TIME=5"), "(?m)^WAIT_BET_TIME=\\d+", "WAIT_BET_TIME=9"), "(?m)^FACC_ANIMATION_TIME=\\d+", "FACC_ANIMATION_TIME=3"));
			// The server's user is matched by the client account's id.
			var account = (GameAccount)typeof(GlobalObject).GetMethod("GetCurrentAccount", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(GlobalObject.instance, null);
			var user = Server.accounts.Values.First(u => u.id == account.id);
			// The balance is written under `Server.sync`, the lock the leave test also takes when
			// reading the room.
			lock (Server.sync) user.rmb = rmb;
			Play.Click("btn_dianwan");
			Play.Click("btn_wrc");
			// The room counts as open only once its diamond label shows the balance set on the
			// server.
			Assert.True(Play.Until(() => Application.loadedLevelName == "game2" && Label("leisure_info/rmb") == rmb.ToString(), 20), "the race room did not open");
			return user;
		}

		/// <summary>
		/// A missing object gives null instead of throwing, so absent labels can be compared
		/// directly.
		/// </summary>
		static string Label(string name) { try { return Program.Find(name).GetComponent<UILabel>().text; } catch (ArgumentException) { return null; } }
		static bool Shown(string name) { try { return Program.Find(name) != null; } catch (ArgumentException) { return false; } }

		// Waits for the start of a bet phase, so that a whole phase is ahead.
		static void NextBets()
		{
			// Waiting for 200 first means the 100 that follows is a phase that has just begun, not
			// one partly gone.
			Assert.True(Play.Until(() => Server.facc_state == 200, 20));
			Assert.True(Play.Until(() => Server.facc_state == 100, 20));
			Play.Wait(0.3f);
		}

		static void Leave()
		{
			Play.Click("btn_exit");
			Assert.True(Play.Until(() => Label("select_prefab(Clone)/label_message") == "确定退出游戏吗？"), "no leave question");
			Play.Wait(0.2f);
			Play.Click("select_prefab(Clone)/btn_ok");
			Assert.True(Play.Until(() => Play.InLobby() && Application.loadedLevelName == "Menu", 15), "not back in the lobby");
		}

		// Each history row marks one winner among fish 1-3 and the tie.
		static int[] HistoryRows()
		{
			// Captures, in screen order, every `zd-33` or `zd-34` sprite under the history's line
			// clones.
			var sprites = Regex.Matches(Play.Screen(), "history_view/tran/line\\(Clone\\)/\\w+ sprite=(zd-3[34])").Select(m => m.Groups[1].Value).ToArray();
			// Each group of four sprites is one row; its value is the offset of `zd-33` within the
			// group, or -1 if it has none. For example, `zd-34, zd-33, zd-34, zd-34` gives 1. A
			// leftover partial group is dropped by the integer division.
			return Enumerable.Range(0, sprites.Length / 4).Select(r => Array.IndexOf(sprites, "zd-33", r * 4, 4) - r * 4).ToArray();
		}

		[Fact]
		public void BetOnTwoFishThenTheRacePaysByTheRate()
		{
			var user = Enter(1000);
			NextBets();
			Play.Click("chip0");
			Play.Click("area0");
			Play.Click("area1");
			// chip0 bets 100, so two areas take 200 from 1000 and leave 800.
			Assert.True(Play.Until(() => Label("area0/my_bet_money") == "100" && Label("area1/my_bet_money") == "100" && Label("leisure_info/rmb") == "800"));
			Assert.Equal(800, user.rmb);
			Assert.True(Regex.Matches(Play.Screen(), "BetCoinActionManager/coin\\(Clone\\) sprite=coin").Count >= 2, "no coins fell");
			var race = UnityEngine.Object.FindObjectOfType<RunningGame>();
			Assert.True(Play.Until(() => race.game_state == RunningGameState.Result, 20), "the race did not end");
			Play.Wait(0.3f);
			string winner = Server.facc_history.Last();
			// Each bet was 100, so a win on fish 1 or 2 returns 100 × 2 = 200, bringing the
			// balance to 1000; any other winner leaves it at 800.
			int win = winner == "0" || winner == "1" ? 200 : 0;	// rate 2 on fish 1 and 2
			Assert.Equal(800 + win, user.rmb);
			string screen = Play.Screen();
			if (win > 0)	// a lost bet shows no amounts
			{
				// The 200 shown is the total staked across both areas.
				Assert.Contains("result_data/bet_money label=\"下注:[FCDE62FF]200[-]\"", screen);
				Assert.Contains("result_data/bonus_money label=\"奖金:[FCDE62FF]200[-]\"", screen);
			}
			Assert.Contains("result_data/win_lost_spr sprite=" + (win > 0 ? "zd-21" : "zd-17"), screen);
			Assert.Equal((800 + win).ToString(), Label("leisure_info/rmb"));
			Leave();
		}

		[Fact]
		public void BetsOutsideTheBetPhaseOrOverTheDiamondsAreRefused()
		{
			var user = Enter(1000);
			// Phase 200 is one in which bets are refused, as the hint that follows shows.
			Assert.True(Play.Until(() => Server.facc_state == 200, 20));
			Play.Wait(0.3f);
			Play.Click("area2");
			Assert.True(Play.Until(() => Label("view_hint/label") == "下注已结束"), "no bet-over hint");
			Assert.Equal(1000, user.rmb);
			NextBets();
			// 50 diamonds is too few for the bet, so the click is refused and the balance is kept.
			lock (Server.sync) user.rmb = 50;
			Play.Click("area2");
			Assert.True(Play.Until(() => Label("select_prefab(Clone)/label_message") == "钻石不足"), "no diamonds-short message");
			Assert.Equal(50, user.rmb);
			Assert.True(string.IsNullOrEmpty(Label("area2/my_bet_money")));
			Play.Wait(0.2f);	// a new box takes clicks once it has started
			Play.Click("select_prefab(Clone)/btn_cancel");
			Assert.True(Play.Until(() => !Shown("select_prefab(Clone)")));
			Leave();
		}

		[Fact]
		public void TheHistoryPanelListsThePastWinners()
		{
			Enter(0);
			Play.Click("btn_history");
			// The expected list is read from the server before the panel fills; `Until` retries
			// until the rows match it.
			int[] expected = Server.facc_history.Select(int.Parse).ToArray();
			Assert.True(Play.Until(() => HistoryRows().SequenceEqual(expected)), "the history does not list the last six winners");
			Play.Click("history_view/btn_close");
			NextBets();
			Play.Click("btn_history");
			expected = Server.facc_history.Select(int.Parse).ToArray();
			// After a full race, the list read again from the server includes the newest winner.
			Assert.True(Play.Until(() => HistoryRows().SequenceEqual(expected)), "the newest race is not in the history");
			Play.Click("history_view/btn_close");
			Leave();
		}

		[Fact]
		public void LeavingGoesBackToTheLobbyAndOutOfTheRoom()
		{
			Enter(0);
			// The test's user should be the room's only occupant.
			Assert.True(Play.Until(() => Server.facc_room.Count == 1));
			Leave();
			lock (Server.sync) Assert.Empty(Server.facc_room);
		}
	}
}
