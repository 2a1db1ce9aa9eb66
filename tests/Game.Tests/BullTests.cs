using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using com.brabenor.account;
using com.brabenor.niuniu.common;
using com.brabenor.niuniu.protocal;
using UnityEngine;
using Xunit;
using V = com.brabenor.niuniu.common.Poker.Value;
using S = com.brabenor.niuniu.common.Poker.Variety;

namespace Game.Tests
{
	// The hand rules of the bull table's client: Poker (points, suits from the wire, sprites) and PokerGroup (sorting, deck kinds, bull).
	public class BullRuleTests
	{
		/// <summary>
		/// Builds a hand in the order given; each tuple is one card's value and suit.
		/// </summary>
		static PokerGroup Hand(params (V v, S s)[] cards) { return new PokerGroup(cards.Select(c => new Poker(c.v, c.s)).ToArray()); }

		[Fact]
		public void DeckKindsOfThreeCards()
		{
			Assert.Equal(PokerGroup.Deck.Baozi, Hand((V.P_7, S.Spade), (V.P_7, S.Heart), (V.P_7, S.Diamond)).GetDeck());
			Assert.Equal(PokerGroup.Deck.TonghuaShun, Hand((V.P_6, S.Heart), (V.P_4, S.Heart), (V.P_5, S.Heart)).GetDeck());
			// K-A-Q in one suit counts as a straight flush, so the ace also ranks above the king
			// in a run.
			Assert.Equal(PokerGroup.Deck.TonghuaShun, Hand((V.P_K, S.Flower), (V.P_A, S.Flower), (V.P_Q, S.Flower)).GetDeck());
			Assert.Equal(PokerGroup.Deck.Tonghua, Hand((V.P_2, S.Spade), (V.P_J, S.Spade), (V.P_9, S.Spade)).GetDeck());
			Assert.Equal(PokerGroup.Deck.Shunzi, Hand((V.P_3, S.Spade), (V.P_5, S.Heart), (V.P_4, S.Diamond)).GetDeck());
			Assert.Equal(PokerGroup.Deck.Shunzi, Hand((V.P_Q, S.Spade), (V.P_K, S.Heart), (V.P_A, S.Diamond)).GetDeck());
			Assert.Equal(PokerGroup.Deck.Duizi, Hand((V.P_9, S.Spade), (V.P_K, S.Heart), (V.P_9, S.Diamond)).GetDeck());
			// Three different suits make 2-3-5 the BaoziSS kind, whatever order the cards are
			// dealt in.
			Assert.Equal(PokerGroup.Deck.BaoziSS, Hand((V.P_5, S.Spade), (V.P_2, S.Heart), (V.P_3, S.Diamond)).GetDeck());
			// K-A-2 is no straight; 2-3-5 needs three suits to be the special hand, and in one suit it is a flush.
			Assert.Equal(PokerGroup.Deck.None, Hand((V.P_K, S.Spade), (V.P_A, S.Heart), (V.P_2, S.Diamond)).GetDeck());
			Assert.Equal(PokerGroup.Deck.None, Hand((V.P_5, S.Spade), (V.P_2, S.Spade), (V.P_3, S.Diamond)).GetDeck());
			Assert.Equal(PokerGroup.Deck.Tonghua, Hand((V.P_5, S.Heart), (V.P_2, S.Heart), (V.P_3, S.Heart)).GetDeck());
			Assert.Equal(PokerGroup.Deck.None, Hand((V.P_2, S.Spade), (V.P_7, S.Heart), (V.P_K, S.Flower)).GetDeck());
		}

		[Fact]
		public void DecksCompareByKindAndCardsByValue()
		{
			var ladder = new[] { PokerGroup.Deck.None, PokerGroup.Deck.Duizi, PokerGroup.Deck.Shunzi, PokerGroup.Deck.Tonghua,
				PokerGroup.Deck.TonghuaShun, PokerGroup.Deck.Baozi, PokerGroup.Deck.BaoziSS };
			// Each kind must compare below the next, so the enum's own order is the ranking
			// ladder.
			for (int i = 1; i < ladder.Length; i++) Assert.True(ladder[i - 1] < ladder[i]);
			Assert.Equal("PZ_KP10", PokerGroup.GetDeckSprite(PokerGroup.Deck.None));
			Assert.Equal("PZ_KP09", PokerGroup.GetDeckSprite(PokerGroup.Deck.Duizi));
			Assert.Equal("PZ_KP05", PokerGroup.GetDeckSprite(PokerGroup.Deck.Baozi));
			// Sorting is by value only, the ace lowest, and reorders the hand's own array.
			var g = Hand((V.P_K, S.Spade), (V.P_A, S.Heart), (V.P_7, S.Diamond));
			Poker[] cards = g.GetPockers();
			Assert.Same(cards, g.GetPockersSorted());
			Assert.Equal(new[] { V.P_A, V.P_7, V.P_K }, cards.Select(c => c.value));
		}

		[Fact]
		public void BullIsThreeCardsSummingToTens()
		{
			var g = Hand((V.P_K, S.Spade), (V.P_Q, S.Heart), (V.P_J, S.Diamond), (V.P_3, S.Spade), (V.P_7, S.Heart));
			Assert.True(g.IsBull(0, 1, 2));    // faces count ten: 30
			Assert.True(g.IsBull(0, 3, 4));    // 10 + 3 + 7
			Assert.False(g.IsBull(1, 2, 3));   // 23
			// An index of -1 gives false rather than throwing.
			Assert.False(g.IsBull(-1, 1, 2));
			// A + 2 + 3 is 6, not a multiple of ten.
			Assert.False(Hand((V.P_A, S.Spade), (V.P_2, S.Heart), (V.P_3, S.Diamond)).IsBull(0, 1, 2));
		}

		[Fact]
		public void CardsFromTheWire()
		{
			// Each PayloadCard is (suit, value); the results show suit 0 as diamond, 1 as flower,
			// 2 as heart and 3 as spade, and value 1 as the ace, 13 as the king.
			var g = PokerGroup.GetPokerGroup(new List<PayloadCard> { new PayloadCard(0, 13), new PayloadCard(1, 1), new PayloadCard(2, 10), new PayloadCard(3, 7) });
			Poker[] c = g.GetPockers();
			Assert.Equal(new[] { S.Diamond, S.Flower, S.Heart, S.Spade }, c.Select(p => p.variety));
			Assert.Equal(new[] { V.P_K, V.P_A, V.P_10, V.P_7 }, c.Select(p => p.value));
			// The sprite name carries its own suit digit (diamond 2, flower 1, heart 4, spade 3)
			// and a two-digit value, so the ace is 01.
			Assert.Equal(new[] { "PZ_PR2_13", "PZ_PR1_01", "PZ_PR4_10", "PZ_PR3_07" }, c.Select(Poker.GetPokerSprite));
		}
	}

	// The server stand-in's table ranks hands with the client's kinds (cards as suit * 13 + value - 1).
	public class BullTableRuleTests
	{
		[Fact]
		public void TheTableClassesHandsAsPokerGroupAndComparesThem()
		{
			// A fixed seed keeps the 3000 dealt hands the same on every run.
			var rnd = new System.Random(1);
			for (int n = 0; n < 3000; n++)
			{
				// Shuffling the 52 indices and taking three gives three distinct cards.
				int[] h = Enumerable.Range(0, 52).OrderBy(x => rnd.Next()).Take(3).ToArray();
				// Index 17, for example, becomes suit 1, value 5.
				var g = PokerGroup.GetPokerGroup(h.Select(c => new PayloadCard(c / 13, c % 13 + 1)).ToList());
				Assert.Equal((int)g.GetDeck(), GameServer.BullTable.Kind(h));
			}
			// a beats b only if it is strictly stronger both ways round, so equal hands beat
			// neither.
			Func<int[], int[], bool> beats = (a, b) => GameServer.BullTable.Strength(a, b) > GameServer.BullTable.Strength(b, a);
			// Decoded: pair is 5-5-10, high is K-Q-10 in three suits, trips is three 7s, s235 is
			// 2-3-5 in three suits, a23 is A-2-3 and s234 is 2-3-4.
			int[] pair = { 4, 17, 9 }, high = { 12, 24, 35 }, trips = { 6, 19, 32 }, s235 = { 1, 15, 30 }, a23 = { 0, 14, 28 }, s234 = { 1, 15, 29 };
			Assert.True(beats(pair, high));
			// Both are straights, and 2-3-4 wins, so the ace counts low in A-2-3.
			Assert.True(beats(s234, a23));
			// 2-3-5 beats three of a kind yet loses to a pair.
			Assert.True(beats(s235, trips) && beats(pair, s235));
			Assert.False(beats(high, high));
			Assert.Equal(5, GameServer.BullTable.Rate(high, trips));
			Assert.Equal(1, GameServer.BullTable.Rate(s235, trips));
		}
	}

	// The bull table ("game4") from the lobby's arcade panel, against the server stand-in's table (phases wait 3 s, bet 10 s,
	// result 15 s): a paid round, refused bets, the banker queue, the history and leaving.
	[Collection("game")]
	public class BullTests
	{
		static GameServer.BullTable Table { get { return Play.Server.bull; } }

		/// <summary>
		/// The logged-in account comes from GlobalObject's non-public GetCurrentAccount through
		/// reflection. Its id finds the server's user, whose money is set before entering, so the
		/// coin label must show exactly that sum once game4 is loaded, within a limit of 15.
		/// </summary>
		static GameServer.User Enter(long money)
		{
			Play.ToLobby();
			var account = (GameAccount)typeof(GlobalObject).GetMethod("GetCurrentAccount", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(GlobalObject.instance, null);
			var user = Play.Server.accounts.Values.First(u => u.id == account.id);
			user.money = money;
			Play.Click("btn_dianwan");
			Play.Click("btn_dn");
			Assert.True(Play.Until(() => Application.loadedLevelName == "game4" && Label("label_player_coin") == money.ToString(), 15), "the bull table did not open");
			return user;
		}

		static void Leave()
		{
			// The exit button opens a confirmation dialog; its OK button carries out the leave.
			Play.Click("btn_exit");
			Play.Click("select_prefab(Clone)/btn_ok");
			Assert.True(Play.Until(() => Play.InLobby() && Shown("btn_dianwan"), 15), "not back in the lobby");
		}

		/// <summary>
		/// Program.Find throwing ArgumentException counts as not shown, just as a null result does.
		/// </summary>
		static bool Shown(string name) { try { return Program.Find(name) != null; } catch (ArgumentException) { return false; } }
		static string Label(string name) { return Shown(name) ? Program.Find(name).GetComponent<UILabel>().text : null; }
		static int State() { lock (Play.Server.sync) return Table.state; }
		/// <summary>
		/// This gives null if the user has no seat, otherwise a copy of the seat's bets, taken
		/// while holding the lock.
		/// </summary>
		static int[] Bets(GameServer.User u) { lock (Play.Server.sync) return Table.seats.Find(x => x.user == u)?.bets.ToArray(); }
		static string History() { lock (Play.Server.sync) return Table.History(); }
		/// <summary>
		/// The phase counts as open only when the server is in BET and the client's hint also shows
		/// the bet prompt, so clicks are not made before the client has caught up.
		/// </summary>
		static bool BetPhase() { return State() == GameServer.BullTable.BET && (Label("view_hint_bottom/m_label_hint") ?? "").StartsWith("请下注"); }

		[Fact]
		public void BetOnTwoSuitsIsPaidByTheResult()
		{
			var user = Enter(5000);
			// A hint reading 请下注 1 is excluded, so the clicks below are not made at that last
			// value of the prompt.
			Assert.True(Play.Until(() => BetPhase() && Label("view_hint_bottom/m_label_hint") != "请下注 1", 40), "no bet phase");
			Play.Click("chip0");
			Play.Click("spade");
			Play.Click("heart");
			Assert.True(Play.Until(() => Label("spade/label_user") == "100" && Label("heart/label_user") == "100", 3), "the bets are not shown");
			// Positions follow the wire suits (diamond 0 to spade 3), so heart and spade are the
			// last two.
			Assert.Equal(new[] { 0, 0, 100, 100 }, Bets(user));
			Assert.True(Play.Until(() => Shown("spade/label_user_win") && Shown("heart/label_user_win") && Shown("flower/label_nobet") && Shown("diamond/label_nobet"), 25), "no result");
			string[] h = History().Split('\n');
			// The last round's W/L letters come from the first history line, and its rates come
			// from the second; position 0 belongs to spade and 1 to heart, as the label checks
			// below assume.
			string wl = h[0].Split('|').Last();
			int[] rate = h[1].Split('|').Last().Split(',').Select(int.Parse).ToArray();
			// For example, "WL" with rates 3 and 1 gives +300 for spade and -100 for heart, and
			// coins of 4800 + 400 = 5200.
			int[] win = Enumerable.Range(0, 2).Select(k => (wl[k] == 'W' ? 100 : -100) * rate[k]).ToArray();
			Assert.Equal("x" + rate[0], Label("spade/label_user_rate"));
			Assert.Equal(win[0].ToString(), Label("spade/label_user_win"));
			Assert.Equal(win[1].ToString(), Label("heart/label_user_win"));
			for (int i = 0; i < 5; i++)
				for (int c = 0; c < 3; c++) Assert.Matches("^PZ_PR[1-4]_(0[1-9]|1[0-3])$", Program.Find("hand" + i + "/sprite_pokers" + c).GetComponent<UISprite>().spriteName);
			Assert.Matches(new Regex("hand0/m_reslut/deck[0-6] sprite=PZ_KP"), Play.Screen());
			// The client label and the server's money must both move by the same payout.
			Assert.True(Play.Until(() => Label("label_player_coin") == (5000 + win.Sum()).ToString(), 10), "the coins did not change by the payout");
			Assert.Equal(5000 + win.Sum(), user.money);
			Leave();
		}

		// The client greys the areas outside the bet phase, so a late bet is one its request object sends then; a bet over
		// the money is one the server's money (spent elsewhere) no longer covers, while the client still shows the old sum.
		[Fact]
		public void BetsOutsideTheBetPhaseOrOverTheMoneyAreRefused()
		{
			var user = Enter(5000);
			Assert.True(Play.Until(() => State() != GameServer.BullTable.BET, 12), "no phase without bets");
			var game = UnityEngine.Object.FindObjectOfType<com.brabenor.niuniu.game4.BullGame>();
			// The private client field is read by reflection so a bet can be sent without the
			// greyed-out UI.
			var client = (com.brabenor.niuniu.game4.BullClient)typeof(com.brabenor.niuniu.game4.BullGame).GetField("client", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
			client.GetServerRequest().RequestBaccaratBet(Poker.Variety.Spade, 100);
			Assert.True(Play.Until(() => Label("view_hint_mid/m_label_hint") == "不能再下注", 3), "the late bet was not refused");
			// A refused bet must leave every area at zero on the server.
			Assert.Equal(new int[4], Bets(user));
			Assert.True(Play.Until(BetPhase, 25), "no bet phase");
			// The server's money drops below the 100 chip while the client still shows 5000, so
			// only the server can refuse this bet.
			user.money = 50;
			Play.Click("chip0");
			Play.Click("spade");
			Assert.True(Play.Until(() => Play.Screen().Contains("label_message label=\"金币不足\""), 3), "the bet over the money was not refused");
			Assert.Equal(new int[4], Bets(user));
			user.money = 5000;
			Play.Wait(0.1f);
			// Dismissing that message dialog is expected to lead back to the lobby, which the next
			// assertion checks.
			Play.Click("singe_prefab(Clone)/btn_click");
			Assert.True(Play.Until(() => Play.InLobby() && Shown("btn_dianwan"), 15), "not back in the lobby");
		}

		[Fact]
		public void ApplyingForBankerShowsTheQueue()
		{
			var user = Enter(8000);
			Assert.True(Play.Until(BetPhase, 40), "no bet phase");
			Play.Click("view_user/btn_banker");
			Assert.True(Play.Until(() => Label("view_banker/label_queue_count") == "排队0人", 3), "the queue is not shown");
			Play.Click("btn_banker_on");
			Assert.True(Play.Until(() => Label("view_banker/label_hint") == "已申请上庄", 3), "the application was not answered");
			Assert.Equal("排队1人", Label("view_banker/label_queue_count"));
			Assert.Equal(user.nickname, Label("grid/banker_prefab(Clone)/label_name"));
			// The queue entry shows 5000, not the 8000 held, and the server queue records that
			// same amount.
			Assert.Equal("5000", Label("grid/banker_prefab(Clone)/label_coin"));
			lock (Play.Server.sync) Assert.Equal((user, 5000), Table.queue.Single());
			Play.Click("btn_banker_tuichudengdai");
			Assert.True(Play.Until(() => Label("view_banker/label_hint") == "已下庄" && Label("view_banker/label_queue_count") == "排队0人", 3), "leaving the queue was not answered");
			lock (Play.Server.sync) Assert.Empty(Table.queue);
			Play.Click("view_banker/btn_close");
			Leave();
		}

		[Fact]
		public void HistoryShowsThePastRounds()
		{
			Enter(5000);
			Assert.True(Play.Until(() => History() != "" && State() != GameServer.BullTable.BET, 45), "no round played");
			string[] h = History().Split('\n');
			Play.Click("btn_history");
			Assert.True(Play.Until(() => Shown("view_stat/btn_close"), 3), "the history is not shown");
			string[] rounds = h[0].Split('|');
			// The history view holds ten rounds of four flags; missing rounds are padded with
			// stat_none first, so three rounds give 28 stat_none followed by 12 win or lose flags.
			var expected = Enumerable.Repeat("stat_none", 4 * (10 - rounds.Length)).Concat(rounds.SelectMany(r => r.Select(c => c == 'W' ? "stat_win" : "stat_lose")));
			Assert.Equal(expected, Regex.Matches(Play.Screen(), @"flag_prefab\(Clone\)/label_title sprite=(\w+)").Select(m => m.Groups[1].Value));
			Play.Click("view_stat/btn_close");
			Leave();
		}

		[Fact]
		public void LeavingReturnsToTheLobby()
		{
			var user = Enter(5000);
			// Entering seats the user at the server table, and leaving must remove that seat.
			lock (Play.Server.sync) Assert.Contains(Table.seats, x => x.user == user);
			Leave();
			lock (Play.Server.sync) Assert.DoesNotContain(Table.seats, x => x.user == user);
		}
	}
}
