// Stand-in for the game server's fish race betting room ("game2", FACC). While someone is
// in the room, rounds run on a timer: a bet phase, then the race, whose winner is drawn at random and whose bets are
// paid by their rate, in diamonds (rmb). Times, chips and rates come from the game's own Data/config_FishRunning2.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	public partial class Server
	{
		const int FaccBet = 100, FaccRace = 200;
		public readonly List<Session> facc_room = new List<Session>();
		readonly Dictionary<User, long[]> facc_bets = new Dictionary<User, long[]>();
		/// The winning bet ids of the last six rounds, oldest first.
		public readonly List<string> facc_history = new List<string>();
		public Random facc_random = new Random();
		Timer facc_timer;
		public int facc_state;	// 0 while the room is empty, else the phase: 100 bets, 200 the race
		DateTime facc_end;
		Dictionary<string, string> facc_config;
		string[] facc_ids;

		partial void RegistRunning()
		{
			facc_timer = new Timer(o => { lock (sync) FaccNext(); });
			On(1601, (s, p) =>
			{
				if (!facc_room.Contains(s)) facc_room.Add(s);
				if (facc_state == 0) FaccPhase(FaccBet);
				s.SendText(1620, facc_state + "|" + FaccLeft() + "|" + facc_room.Count + "|" + string.Join(",", FaccMine(s.user)) + "|" + s.user.money + "|" + s.user.rmb);
			});
			On(1602, (s, p) => facc_room.Remove(s));
			On(1606, (s, p) => s.SendText(1624, string.Join("|", facc_history)));
			On(1603, (s, p) =>
			{
				string[] a = (p == null ? "" : p.ToString()).Split('|');
				int id = facc_ids == null ? -1 : Array.IndexOf(facc_ids, a[0]), chip;
				long[] chips = FaccValue("AMOUNT_MONEY").Split('|').Select(long.Parse).ToArray();
				if (id < 0 || a.Length < 2 || !int.TryParse(a[1], out chip) || chip < 0 || chip >= chips.Length) return;
				long amount = chips[chip];
				int res = facc_state != FaccBet ? 2 : s.user.rmb < amount ? 1 : 0;
				long[] mine = FaccMine(s.user);
				if (res == 0)
				{
					s.user.rmb -= amount;
					facc_bets[s.user] = mine;
					mine[id] += amount;
				}
				s.SendText(1622, res + "|" + a[0] + "|" + mine[id] + "|" + FaccTotal(id) + "|" + s.user.rmb);
				if (res != 0) return;
				long[] add = new long[facc_ids.Length];
				add[id] = amount;
				string others = string.Join(",", Enumerable.Range(0, facc_ids.Length).Select(FaccTotal)) + "|" + s.user.id + "#" + string.Join(",", add);
				foreach (Session o in facc_room.ToArray()) FaccSend(o, 1623, others);
			});
		}

		void FaccConfig()
		{
			string path = DataFile("config_FishRunning2.txt");
			facc_config = File.ReadAllLines(path).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')).Trim(), l => l.Substring(l.IndexOf('=') + 1).Trim());
			facc_ids = FaccValue("BET_DATA").Split('|').Select(d => d.Split(',')[0].Trim()).ToArray();
			// The room ran before anyone came: the client's history panel shows the last six rounds.
			while (facc_history.Count < 6) facc_history.Add(facc_ids[facc_random.Next(facc_ids.Length)]);
		}

		string FaccValue(string key) { string v; return facc_config.TryGetValue(key, out v) ? v : ""; }
		int FaccSeconds(string key, int otherwise) { int v; return int.TryParse(FaccValue(key), out v) ? v : otherwise; }
		long[] FaccMine(User u) { long[] b; return u != null && facc_bets.TryGetValue(u, out b) ? b : new long[facc_ids.Length]; }
		long FaccTotal(int id) { return facc_bets.Values.Sum(b => b[id]); }
		int FaccLeft() { return Math.Max(0, (int)(facc_end - DateTime.UtcNow).TotalMilliseconds); }

		void FaccPhase(int state)
		{
			FaccConfig();
			facc_state = state;
			int ms = 1000 * (state == FaccBet ? FaccSeconds("BET_TIME", 20) : FaccSeconds("WAIT_BET_TIME", 20));
			facc_end = DateTime.UtcNow.AddMilliseconds(ms);
			facc_timer.Change(ms, Timeout.Infinite);
		}

		/// A phase has ended: the race follows the bets, the next bets follow the race unless the room is empty.
		void FaccNext()
		{
			if (facc_state == FaccBet) FaccRun();
			else
			{
				facc_bets.Clear();
				if (facc_room.Count == 0) { facc_state = 0; return; }
				FaccPhase(FaccBet);
				foreach (Session o in facc_room.ToArray()) FaccSend(o, 1640, FaccLeft() + "|" + facc_room.Count);
			}
		}

		void FaccRun()
		{
			FaccPhase(FaccRace);
			int win = facc_random.Next(facc_ids.Length);
			string[] bet = FaccValue("BET_DATA").Split('|');
			double rate = double.Parse(bet[win].Split(',')[1], System.Globalization.CultureInfo.InvariantCulture);
			facc_history.Add(facc_ids[win]);
			if (facc_history.Count > 6) facc_history.RemoveAt(0);
			// Three fish swim four legs each; the bet id in a fish's place wins alone, any later id ties them all.
			int lap = 1000 * FaccSeconds("FACC_ANIMATION_TIME", 10), first = lap * 7 / 10 + facc_random.Next(lap / 10);
			string detail = string.Join("|", Enumerable.Range(0, 3).Select(f =>
			{
				int total = f == win || win >= 3 ? first : first + 300 + facc_random.Next(lap / 4);
				int[] legs = Enumerable.Range(0, 4).Select(i => total / 4 * (80 + facc_random.Next(41)) / 100).ToArray();
				legs[3] = total - legs.Take(3).Sum();
				return string.Join(",", legs);
			}));
			var paid = facc_bets.Select(b => new { user = b.Key, bet = b.Value.Sum(), win = (long)(b.Value[win] * rate) }).ToList();
			foreach (var p in paid) p.user.rmb += p.win;
			string top = string.Join("|", paid.Where(p => p.win > 0).OrderByDescending(p => p.win).Take(3).Select(p => p.user.nickname + "," + p.user.avatar + "," + p.win));
			foreach (Session o in facc_room.ToArray())
			{
				var mine = paid.FirstOrDefault(p => p.user == o.user);
				FaccSend(o, 1641, new JsonObject
				{
					["time"] = FaccLeft(), ["detail"] = detail, ["topWin"] = top, ["myBet"] = (int)(mine == null ? 0 : mine.bet),
					["myWin"] = (int)(mine == null ? 0 : mine.win), ["rmb"] = (int)o.user.rmb, ["result"] = facc_ids[win]
				});
			}
		}

		/// Sends to one player of the room; a closed connection leaves the room.
		void FaccSend(Session s, int cmd, object payload)
		{
			try { if (payload is string) s.SendText(cmd, (string)payload); else s.Send(cmd, (JsonNode)payload); }
			catch (Exception) { facc_room.Remove(s); }
		}
	}
}
