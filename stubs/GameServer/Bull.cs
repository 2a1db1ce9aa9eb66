// Stand-in for the game server's bull table (M4): one table whose timer runs wait 2061,
// bet 2062 and result 2063 while someone sits at it. Three-card hands are dealt from a shuffled deck, classed as the
// client's PokerGroup.GetDeck classes them, compared with the banker's and paid at the client's rate for the kinds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	public partial class Server
	{
		public BullTable bull;

		partial void RegistBull()
		{
			bull = new BullTable(this);
			On(2001, (s, p) => bull.Enter(s));
			On(2002, (s, p) => bull.Leave(s));
			On(2004, (s, p) => bull.Bet(s, (int)p["bet_at"], (int)p["bet"]));
			On(2005, (s, p) => s.Send(2034, BullTable.P(bull.Queue())));
			On(2006, (s, p) => bull.Banker(s, 2035, (int)p["p"]));
			On(2007, (s, p) => bull.Banker(s, 2036, (int)p["p"]));
			On(2008, (s, p) => bull.Banker(s, 2037, 0));
			On(2012, (s, p) => s.Send(2046, BullTable.P(bull.History())));
		}
	}

	public class BullTable
	{
		public const int WAIT = 100, BET = 200, RESULT = 300, Least = 1000, BankerLeast = 5000, SystemMoney = 20000000;
		public int wait_ms = 3000, bet_ms = 10000, result_ms = 15000;
		public int state = WAIT;
		public User banker;
		public int banker_money = SystemMoney;
		public readonly List<Seat> seats = new List<Seat>();
		public readonly List<(User user, int coin)> queue = new List<(User, int)>();
		readonly List<(string wl, string rate)> history = new List<(string, string)>();
		readonly Server server;
		readonly Random rnd = new Random();
		Timer timer;
		DateTime end;

		// A player at the table and his bets by wire area (0 diamonds, 1 clubs, 2 hearts, 3 spades).
		public class Seat { public Session s; public User user; public int[] bets = new int[4]; }

		public BullTable(Server server) { this.server = server; }

		public static JsonObject P(object p) { return new JsonObject { ["p"] = JsonValue.Create(p) }; }

		Seat Find(User u) { return seats.Find(x => x.user == u); }

		public void Enter(Session s)
		{
			if (s.user == null) return;
			if (s.user.money < Least) { s.Send(2083, (JsonNode)null); return; }
			Seat me = Find(s.user);
			if (me == null) seats.Add(me = new Seat { user = s.user });
			me.s = s;
			if (timer == null)
			{
				Timer t = null;
				t = timer = new Timer(_ => { lock (server.sync) if (timer == t) Next(); });
				Phase(WAIT, wait_ms, null);
			}
			s.Send(2031, new JsonObject
			{
				["param"] = "100,500,1000,5000,10000", ["least"] = Least, ["bet"] = BankerLeast, ["tableid"] = "shanghai", ["bet_vip"] = 0,
				["state"] = state, ["timestamp"] = (int)Math.Max(0, (end - DateTime.Now).TotalMilliseconds),
				["SPADES_bets"] = Total(3), ["HEARTS_bets"] = Total(2), ["CLUBS_bets"] = Total(1), ["DIAMONDS_bets"] = Total(0),
				["me"] = Player(me.user, me.bets, banker == me.user ? banker_money : 0), ["banker"] = BankerPlayer()
			});
		}

		public void Leave(Session s)
		{
			Seat me = Find(s.user);
			if (me != null) Remove(me);
			s.Send(2032, (JsonNode)null);
		}

		void Remove(Seat me)
		{
			seats.Remove(me);
			queue.RemoveAll(q => q.user == me.user);
			if (banker == me.user) SetBanker(null, SystemMoney);
			if (seats.Count == 0) { timer.Dispose(); timer = null; state = WAIT; }
		}

		public void Bet(Session s, int at, int amount)
		{
			Seat me = Find(s.user);
			if (me == null) s.Send(2082, (JsonNode)null);
			else if (at < 0 || at > 3 || amount <= 0) s.Send(2081, (JsonNode)null);
			else if (state != BET || banker == me.user || seats.Sum(x => x.bets.Sum()) + amount > (banker == null ? SystemMoney : banker_money / 2)) s.Send(2084, (JsonNode)null);
			else if (me.bets.Sum() + amount > me.user.money) s.Send(2083, (JsonNode)null);
			else
			{
				me.bets[at] += amount;
				string bet = me.user.id + "|" + at + "|" + amount;
				s.Send(2039, P(bet));
				foreach (Seat o in seats.ToArray()) if (o != me) Send(o, 2064, P(bet));
			}
		}

		// Apply 2006 (queue with a stake), add money 2007 (change the stake), off 2008 (leave the queue, or the banker's
		// seat while waiting); the reply is "flag^queue", flag 0 done.
		public void Banker(Session s, int reply, int coin)
		{
			User u = s.user;
			int i = queue.FindIndex(q => q.user == u);
			bool stake = coin >= BankerLeast && coin <= u.money, ok;
			if (reply == 2035) { ok = Find(u) != null && i < 0 && banker != u && stake; if (ok) queue.Add((u, coin)); }
			else if (reply == 2036)
			{
				ok = stake && (i >= 0 || banker == u);
				if (ok && i >= 0) queue[i] = (u, coin);
				else if (ok) { banker_money = coin; foreach (Seat o in seats.ToArray()) Send(o, 2038, P(coin)); }
			}
			else
			{
				ok = i >= 0 || banker == u && state == WAIT;
				if (ok && i >= 0) queue.RemoveAt(i);
				else if (ok) SetBanker(null, SystemMoney);
			}
			s.Send(reply, P((ok ? 0 : 1) + "^" + Queue()));
		}

		public string Queue() { return string.Join("|", queue.Select(q => q.user.avatar + "#" + q.user.nickname + "#" + q.coin + "#" + q.user.id)); }

		// "WLLW|..." then "\n" and each round's rates "1,2,1,1|...", suits in S,H,C,D order, oldest first.
		public string History() { return history.Count == 0 ? "" : string.Join("|", history.Select(h => h.wl)) + "\n" + string.Join("|", history.Select(h => h.rate)); }

		int Total(int at) { return seats.Sum(x => x.bets[at]); }

		static JsonObject Player(User u, int[] bets, int stake)
		{
			return new JsonObject
			{
				["userid"] = u.id, ["name"] = u.nickname, ["money"] = (int)u.money, ["level"] = 0, ["sit"] = -1, ["avater"] = u.avatar, ["banker_money"] = stake,
				["betSPADES"] = bets[3], ["betHEARTS"] = bets[2], ["betCLUBS"] = bets[1], ["betDIAMONDS"] = bets[0]
			};
		}

		JsonObject BankerPlayer() { return banker != null ? Player(banker, new int[4], banker_money) : Player(new User { id = -1, nickname = "系统", money = SystemMoney }, new int[4], SystemMoney); }

		void SetBanker(User u, int coin)
		{
			banker = u;
			banker_money = coin;
			foreach (Seat o in seats.ToArray()) Send(o, 2040, BankerPlayer());
		}

		void Send(Seat o, int cmd, JsonNode json)
		{
			try { o.s.Send(cmd, json); } catch (Exception) { Remove(o); }
		}

		void Phase(int st, int ms, Func<Seat, JsonNode> payload)
		{
			state = st;
			end = DateTime.Now.AddMilliseconds(ms);
			timer.Change(ms, Timeout.Infinite);
			if (payload != null) foreach (Seat o in seats.ToArray()) Send(o, 2061 + st / 100 - 1, payload(o));
		}

		void Next()
		{
			if (state == WAIT) { Phase(BET, bet_ms, o => P(bet_ms)); return; }
			if (state == BET) { Result(); return; }
			foreach (Seat o in seats) o.bets = new int[4];
			Phase(WAIT, wait_ms, o => P(wait_ms));
			if (banker != null && (banker_money < BankerLeast || banker.money < banker_money)) SetBanker(null, SystemMoney);
			while (banker == null && queue.Count > 0)
			{
				var q = queue[0];
				queue.RemoveAt(0);
				Seat b = Find(q.user);
				if (b == null || q.user.money < q.coin) continue;
				Send(b, 2041, null);
				SetBanker(q.user, q.coin);
			}
		}

		// The kind PokerGroup.GetDeck gives three cards (card = suit * 13 + value - 1): 0 none, 1 pair, 2 straight, 3 flush,
		// 4 straight flush, 5 three of a kind, 6 the 2-3-5 of three suits.
		public static int Kind(int[] h)
		{
			int[] r = h.Select(c => c % 13 + 1).OrderBy(v => v).ToArray();
			bool flush = h.All(c => c / 13 == h[0] / 13), straight = r[0] + 1 == r[1] && r[0] + 2 == r[2] || r[0] == 1 && r[1] == 12 && r[2] == 13;
			if (r[0] == r[2]) return 5;
			if (flush) return straight ? 4 : 3;
			if (straight) return 2;
			if (r[0] == r[1] || r[1] == r[2]) return 1;
			return r[0] == 2 && r[1] == 3 && r[2] == 5 && h.Select(c => c / 13).Distinct().Count() == 3 ? 6 : 0;
		}

		// Kind first, then the values high to low (a pair's value first, the ace high but in A-2-3); the 2-3-5 of three suits
		// beats only three of a kind and is otherwise the plain hand it is.
		public static int Strength(int[] h, int[] other)
		{
			int k = Kind(h);
			if (k == 6 && Kind(other) != 5) k = 0;
			bool low = (k == 2 || k == 4) && h.Any(c => c % 13 == 1);
			int[] v = h.Select(c => c % 13 == 0 && !low ? 14 : c % 13 + 1).OrderByDescending(x => x).ToArray();
			if (v[1] == v[2]) v = new[] { v[1], v[2], v[0] };
			return ((k * 15 + v[0]) * 15 + v[1]) * 15 + v[2];
		}

		// The multiple paid on an area, as the client shows it: the higher of the two hands' rates (three of a kind 5,
		// straight flush 4, flush 3, straight 2, else 1), and 1 when either is the 2-3-5.
		public static int Rate(int[] hand, int[] banker)
		{
			int a = Kind(hand), b = Kind(banker);
			return a == 6 || b == 6 ? 1 : Math.Max(Math.Max(a, b), 1);
		}

		// The banker's hand and the four areas' hands in S,H,C,D order; each area wins when it beats the banker's hand.
		void Result()
		{
			int[] deck = Enumerable.Range(0, 52).OrderBy(x => rnd.Next()).ToArray();
			int[][] hands = Enumerable.Range(0, 5).Select(i => deck.Skip(i * 3).Take(3).ToArray()).ToArray();
			bool[] win = new bool[4];
			int[] rate = new int[4], area = new int[4];
			for (int k = 0; k < 4; k++)
			{
				win[k] = Strength(hands[k + 1], hands[0]) > Strength(hands[0], hands[k + 1]);
				rate[k] = Rate(hands[k + 1], hands[0]);
			}
			var got = new Dictionary<Seat, int[]>();
			foreach (Seat o in seats)
			{
				int[] w = Enumerable.Range(0, 4).Select(k => o.bets[3 - k] * rate[k] * (win[k] ? 1 : -1)).ToArray();
				got[o] = w;
				for (int k = 0; k < 4; k++) area[k] += w[k];
			}
			var total = seats.ToDictionary(o => o, o => (int)(Math.Max(0, o.user.money + got[o].Sum()) - o.user.money));
			Seat bs = banker != null ? Find(banker) : null;
			if (bs != null)
			{
				int b = Math.Max(-banker_money, -area.Sum());
				total[bs] = b;
				banker_money += b;
			}
			foreach (Seat o in seats) o.user.money += total[o];
			string wl = string.Concat(win.Select(x => x ? "W" : "L"));
			history.Add((wl, string.Join(",", rate)));
			if (history.Count > 10) history.RemoveAt(0);
			Func<IEnumerable<Seat>, JsonArray> top = l => new JsonArray(l.Take(3).Select(o => (JsonNode)new JsonObject
				{ ["name"] = o.user.nickname, ["money"] = total[o], ["avater"] = o.user.avatar }).ToArray());
			string[] suit = { "SPADES", "HEARTS", "CLUBS", "DIAMONDS" };
			Phase(RESULT, result_ms, o =>
			{
				var r = new JsonObject
				{
					["banker_cards"] = Cards(hands[0]), ["winloss_entry"] = wl, ["banker_money"] = banker_money,
					["me_result"] = new JsonObject { ["userid"] = o.user.id, ["money"] = (int)o.user.money, ["winloss"] = total[o], ["SHCDwinloss"] = string.Join(",", got[o]) },
					["win123"] = top(seats.Where(x => total[x] > 0).OrderByDescending(x => total[x])),
					["loss123"] = top(seats.Where(x => total[x] < 0).OrderBy(x => total[x]))
				};
				for (int k = 0; k < 4; k++)
				{
					r[suit[k] + "_cards"] = Cards(hands[k + 1]);
					r[suit[k] + "_rank"] = Kind(hands[k + 1]);
					r[suit[k] + "_winloss"] = area[k];
				}
				return r;
			});
		}

		static JsonObject Cards(int[] h) { return new JsonObject { ["cards"] = new JsonArray(h.Select(c => (JsonNode)new JsonObject { ["s"] = c / 13, ["r"] = c % 13 + 1 }).ToArray()) }; }
	}
}
