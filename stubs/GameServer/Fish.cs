// Stand-in for the game server's fish tables: FIND_TABLE seats the player alone at a table
// whose timer spawns fish of the kinds and paths in the game's own Resources/Data/gameconfig.txt; FIRE takes the
// bullet's cost, and a hit catches the fish with a chance of 1/multiple (surely at the multiple-th hit) and pays
// multiple x cost. Also lock, auto-fire, skills (3 each, then bought with rmb at the knapsack's price), the horn check
// (631, takes a knapsack horn), the guide's state (631 newbee, kept per account) and the pearl table (PEA8: the boss
// "BS" pays pearls into the knapsack, then "close").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameServer
{
	public partial class Server
	{
		public class FishTable
		{
			public Session s;
			public string room;
			public int[] guns;
			public int ticks, next_id, pearl_end;
			public DateTime rage_until;
			public Timer timer;
			/// Live fish: id → {kind, tick of birth, hits}; bullets in flight: id → cost.
			public readonly Dictionary<string, int[]> fish = new Dictionary<string, int[]>();
			public readonly Dictionary<string, int> bullets = new Dictionary<string, int>();
			public readonly List<string> respawn = new List<string>();
		}

		public readonly Dictionary<Session, FishTable> fish_tables = new Dictionary<Session, FishTable>();
		/// Each user's skill items: lock (skls), frozen (sklb), rage (sklk).
		public readonly Dictionary<int, int[]> fish_skills = new Dictionary<int, int[]>();
		/// Users whose horn check passed and who may sit at the pearl table once, with the round's length in ms.
		public readonly Dictionary<int, int> pearl_pass = new Dictionary<int, int>();
		public Random fish_random = new Random();
		static Dictionary<int, int[]> fish_kinds;	// kind → {multiple, number of paths}
		static readonly string[] fish_skill_ids = { "skls", "sklb", "sklk" };
		const string FishIdChars = "abcdefghijklmnopqrstuvwxyz0123456789";
		/// Scenes 0..4 of 1040 (the client's SceneKind): the (kind, number) of fish its formation takes ids for, in the order
		/// SceneFishManager.BuildSceneFish1..5 spawns them with their own kinds.
		static readonly (int kind, int count)[][] scene_fish =
		{
			new[] { (17, 1), (18, 1), (1, 25 + 35), (2, 25), (3, 30 + 30), (0, 35) },
			new[] { (1, 4 * 16), (4, 10 + 10 + 3 + 3), (17, 2), (5, 4 + 4), (19, 1) },
			new[] { (18, 1), (4, 10), (3, 18), (2, 30), (1, 30) },
			new[] { (19, 1), (3, 10), (4, 18), (2, 30), (1, 30) },
			new[] { (0, 50 + 50), (13, 5), (14, 5), (15, 5) },
		};

		static Dictionary<int, int[]> FishKinds()
		{
			if (fish_kinds != null) return fish_kinds;
			string dir = Path.GetDirectoryName(DataFile("gameconfig.txt"));
			var kinds = new Dictionary<int, int[]>();
			foreach (string[] r in File.ReadAllLines(Path.Combine(dir, "gameconfig.txt")).Select(l => l.Split('|')))
				if ((r[0] == "FISH" || r[0] == "FISHBOSS") && !kinds.ContainsKey(int.Parse(r[1])))
					kinds[int.Parse(r[1])] = new[] { int.Parse(r[12]), Regex.Matches(File.ReadAllText(Path.Combine(dir, r[6].Trim())), @"<Path\b").Count };
			return fish_kinds = kinds;
		}


		static string FishText(JsonNode p) { return p == null ? "" : p is JsonValue v && v.TryGetValue(out string t) ? t : p.ToJsonString(); }

		partial void RegistFish()
		{
			On(1001, (s, p) => FindTable(s, FishText(p)));
			On(1002, (s, p) => LeaveFish(s));
			On(1003, (s, p) => FishTable_(s, t =>
			{
				int cost = t.guns[Math.Min(s.raw[8], t.guns.Length - 1)] * (DateTime.Now < t.rage_until ? 2 : 1);
				if (s.user.money < cost) return;
				s.user.money -= cost;
				t.bullets[Encoding.ASCII.GetString(s.raw, 9, 2)] = cost;
			}));
			On(1004, (s, p) => FishTable_(s, t => ShotFish(t, Encoding.ASCII.GetString(s.raw, 8, 2), Encoding.ASCII.GetString(s.raw, 10, 2))));
			On(1006, (s, p) => FishTable_(s, t => s.SendText(1033, s.user.id + "|" + FishText(p))));
			On(1007, (s, p) => FishTable_(s, t => s.SendText(1034, s.user.id.ToString())));
			On(1009, (s, p) => FishTable_(s, t => s.SendText(1035, s.user.id + "|" + FishText(p))));
			On(1010, (s, p) => FishTable_(s, t => s.SendText(1036, s.user.id.ToString())));
			On(1008, (s, p) => FishTable_(s, t => s.SendText(1037, string.Join("|", s.user.money, s.user.coupon, s.user.rmb, string.Join("|", Skills(s.user))))));
			On(1107, (s, p) => FishTable_(s, t => UseSkill(t, FishText(p))));
			On(1108, (s, p) => FishTable_(s, t => s.user.money += int.Parse(FishText(p).Split('|')[1])));	// a guide fish's reward, "step|money"
			On(631, (s, p) =>
			{
				JsonObject r = new JsonObject { ["err_code"] = 0, ["err_msg"] = "" };
				if ((string)p?["cmd"] == "check_horn")
				{
					if (s.user != null && Count(BagOf(s.user), "horn") > 0) { Add(BagOf(s.user), "horn", -1); r["time"] = pearl_pass[s.user.id] = 60000; }
					else { r["err_code"] = 1; r["err_msg"] = "没有号角"; }
				}
				else if ((string)p?["cmd"] == "newbee" && s.user != null) s.user.guide_state = (int)p["value"];
				s.Send(632, r);
			});
		}

		int[] Skills(User u)
		{
			int[] n;
			if (!fish_skills.TryGetValue(u.id, out n)) fish_skills[u.id] = n = new[] { 3, 3, 3 };
			return n;
		}

		void FishTable_(Session s, Action<FishTable> act)
		{
			FishTable t;
			if (s.user != null && fish_tables.TryGetValue(s, out t)) act(t);
		}

		void FindTable(Session s, string room)
		{
			User u = s.user;
			if (u == null) return;
			LeaveFish(s);
			int unit = room == "ROOM2" ? 100 : room == "ROOM3" ? 1000 : room == "ROOM4" ? 10000 : 10, time = 0;
			if (room == "PEA8" && !pearl_pass.Remove(u.id, out time)) { s.SendText(1140, "illegal"); return; }
			FishTable t = new FishTable { s = s, room = room, guns = new[] { 1, 3, 5, 7, 9 }.Select(g => g * unit).ToArray() };
			if (u.money < t.guns[0]) { s.Send(1062, (JsonNode)null); return; }
			fish_tables[s] = t;
			int[] n = Skills(u);
			s.SendText(1120, "0|" + string.Join(",", t.guns) + "|" + string.Join("#", u.id, u.nickname, u.avatar, 0, u.money, u.coupon,
				u.vip > 0 ? "v" + u.vip : "na", "p" + BagOf(u).equip, BagOf(u).rank * 1000, n[0], n[1], n[2]));
			if (room == "PEA8")
			{
				t.pearl_end = time / 1000 + 5;
				t.fish["BS"] = new[] { 33, 0, 0 }; t.fish["D1"] = new[] { 34, 0, 0 }; t.fish["D2"] = new[] { 34, 0, 0 };
			}
			t.timer = new Timer(_ => FishTick(t), null, 1000, 1000);
		}

		void LeaveFish(Session s)
		{
			FishTable t;
			if (!fish_tables.Remove(s, out t)) return;
			t.timer?.Dispose();
		}

		string NewFishId(FishTable t)
		{
			string id;
			do id = new string(new[] { FishIdChars[t.next_id / 36 % 36], FishIdChars[t.next_id++ % 36] }); while (t.fish.ContainsKey(id));
			return id;
		}

		// Once a second: the pearl table's escorts come back and its time runs out; other tables get new fish, and every
		// three minutes a scene of fish (1040) followed by the fishing state again (1041).
		void FishTick(FishTable t)
		{
			lock (sync)
			{
				if (!fish_tables.TryGetValue(t.s, out FishTable cur) || cur != t) return;
				try
				{
					int tick = ++t.ticks, phase = tick % 180;
					if (t.room == "PEA8")
					{
						foreach (string id in t.respawn) { t.fish[id] = new[] { 34, tick, 0 }; t.s.SendText(1140, "gen_" + id); }
						t.respawn.Clear();
						if (tick >= t.pearl_end) { t.s.SendText(1140, "close"); LeaveFish(t.s); }
						return;
					}
					if (t.rage_until != default && DateTime.Now >= t.rage_until) { t.rage_until = default; t.s.SendText(1027, t.s.user.id + "|e|0,0"); }
					foreach (var f in t.fish.Where(f => tick - f.Value[1] > 90).ToList()) t.fish.Remove(f.Key);
					Dictionary<int, int[]> kinds = FishKinds();
					if (phase == 170)
					{
						t.fish.Clear();
						int scene = fish_random.Next(scene_fish.Length);
						string ids = string.Join("#", scene_fish[scene].Select(k =>
							string.Join(",", Enumerable.Range(0, k.count).Select(i => { string id = NewFishId(t); t.fish[id] = new[] { k.kind, tick + 6, 0 }; return id; })) + "@" + k.kind));
						t.s.SendText(1040, scene + "|" + ids);
					}
					else if (phase == 0) t.s.SendText(1041, "");
					else if (phase < 170 && tick % 2 == 1)
					{
						MemoryStream m = new MemoryStream();
						for (int i = fish_random.Next(1, 4); i > 0; i--)
						{
							int kind = fish_random.Next(10) < 7 ? fish_random.Next(10) : fish_random.Next(29);
							if (!kinds.ContainsKey(kind)) continue;
							string id = NewFishId(t);
							t.fish[id] = new[] { kind, tick, 0 };
							m.Write(Encoding.ASCII.GetBytes(id));
							m.Write(new[] { (byte)kind, (byte)fish_random.Next(Math.Max(1, kinds[kind][1])), (byte)'-' });
						}
						t.s.Send(1031, m.ToArray());
					}
				}
				catch (Exception) { LeaveFish(t.s); }
			}
		}

		void ShotFish(FishTable t, string bullet, string fish_id)
		{
			int cost;
			int[] f;
			if (!t.bullets.Remove(bullet, out cost) || !t.fish.TryGetValue(fish_id, out f)) return;
			User u = t.s.user;
			int mul = FishKinds()[f[0]][0];
			if (++f[2] < mul && fish_random.Next(mul) != 0) return;
			t.fish.Remove(fish_id);
			bool pearl = t.room == "PEA8" && fish_id == "BS";
			int win = pearl ? 0 : mul * cost;
			u.money += win;
			MemoryStream m = new MemoryStream();
			m.WriteByte(0);
			foreach (int v in new[] { (int)u.money, (int)u.coupon }) m.Write(BE(v));
			m.Write(Encoding.ASCII.GetBytes(fish_id)); m.Write(BE(win)); m.Write(BE(0));
			t.s.Send(1026, m.ToArray());
			if (pearl)
			{
				int pearls = Math.Max(1, mul * cost / 100);
				Add(BagOf(u), "pea1", pearls);
				t.s.SendText(1134, u.id + "|pea1#" + pearls + "#1");
				t.s.SendText(1140, "close");
				LeaveFish(t.s);
			}
			else if (t.room == "PEA8") t.respawn.Add(fish_id);
		}

		static byte[] BE(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

		void UseSkill(FishTable t, string item)
		{
			User u = t.s.user;
			int i = Array.IndexOf(fish_skill_ids, item), err = 0;
			if (i < 0) return;
			int[] n = Skills(u);
			if (n[i] > 0) n[i]--;
			else if (u.rmb >= (int)BagConfig()[item]) u.rmb -= (int)BagConfig()[item];
			else err = 1;
			t.s.SendText(1135, string.Join("|", item, err, n[i], u.rmb));
			if (err == 0 && item == "sklk")
			{
				t.rage_until = DateTime.Now.AddSeconds(30);
				t.s.SendText(1027, u.id + "|d|0,0");
			}
		}
	}
}
