// Stand-in for the game server's knapsack, turrets and miracle card: each user's bag of items with
// counts (627); the gift of items to another user (2501/2503, the receiver told by 2530); boxes, pearls, weapon and noble
// tickets, identifying and compounding, items bought with diamonds (2509-2521, 2527); turrets p1-p7 bought, upgraded and
// equipped (612/613, 623-626); the turret rank, its needs and its upgrade (2523/2525); miracle card draws (629/630).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		// An item kind: type 0 unidentified, 1 usage, 2 treasure, 100 a chip (its key ends in '*'); info: a box's or ticket's
		// "currency:amount", a treasure map's "level#money" (the map opens the treasure game).
		class Kind { public string id, name, opt, info = ""; public int type, raity, icon, compound; public string Key => type == 100 ? id + "*" : id; }
		static readonly Kind[] kinds =
		{
			new Kind { id = "pea1", name = "小珍珠", opt = "PEA", type = 2, raity = 1, icon = 31 },
			new Kind { id = "pea5", name = "中珍珠", opt = "PEA", type = 2, raity = 5, icon = 32 },
			new Kind { id = "pea9", name = "大珍珠", opt = "PEA", type = 2, raity = 9, icon = 33 },
			new Kind { id = "horn", name = "大喇叭", opt = "HOR", type = 1, icon = 10 },
			new Kind { id = "sklb", name = "冰冻", opt = "SKL", type = 1, icon = 11 },
			new Kind { id = "box1", name = "金币宝箱", opt = "BOX", type = 2, raity = 5, icon = 20, info = "money:5000" },
			new Kind { id = "wep1", name = "炮台兑换券", opt = "WEP", type = 1, raity = 5, icon = 21, info = "rmb:50" },
			new Kind { id = "rch1", name = "贵族体验卡", opt = "RCH", type = 1, raity = 9, icon = 22 },
			new Kind { id = "CBTj", name = "金之藏宝图", opt = "CBT", type = 2, raity = 5, icon = 27, info = "0#5000" },
			new Kind { id = "sht1", name = "未鉴定宝石", opt = "SHT", type = 0, icon = 23 },
			new Kind { id = "gemr", name = "红宝石", opt = "MAT", type = 2, raity = 5, icon = 24 },
			new Kind { id = "gemy", name = "黄宝石", opt = "MAT", type = 2, raity = 5, icon = 25 },
			new Kind { id = "gemg", name = "绿宝石", opt = "MAT", type = 2, raity = 5, icon = 26 },
			new Kind { id = "gemr", name = "红宝石", opt = "MAT", type = 100, icon = 24, compound = 5 },
			new Kind { id = "gemy", name = "黄宝石", opt = "MAT", type = 100, icon = 25, compound = 5 },
			new Kind { id = "gemg", name = "绿宝石", opt = "MAT", type = 100, icon = 26, compound = 5 },
		};
		// Turret p(i+1)'s first price in diamonds (each upgrade costs that times the next level); p7 unlocks with p1-p6.
		static readonly int[] turret_price = { 10, 20, 30, 50, 80, 100, -1 };
		// The miracle card's deck: reward and rarity.
		static readonly string[] deck = { "money:500", "coupon:5", "money:2000", "rmb:5", "money:10000" }, deck_raity = { "N", "N", "R", "R", "S" };

		public class Bag
		{
			public Dictionary<string, int> items = new Dictionary<string, int> { ["pea1"] = 5, ["pea5"] = 2, ["horn"] = 1, ["box1"] = 1, ["wep1"] = 1,
				["rch1"] = 1, ["CBTj"] = 1, ["sht1"] = 12, ["gemr"] = 1, ["gemy"] = 1, ["gemg"] = 1, ["gemr*"] = 5, ["gemy*"] = 2 };
			public int[] turret = { 1, 0, 0, 0, 0, 0, 0 };
			public int equip = 1, rank = 1;
			public Session session;
		}
		public readonly Dictionary<int, Bag> bags = new Dictionary<int, Bag>();
		public Random knapsack_random = new Random();

		public Bag BagOf(User u)
		{
			Bag b;
			if (!bags.TryGetValue(u.id, out b)) bags[u.id] = b = new Bag();
			return b;
		}

		static int Count(Bag b, string key) { int n; return b.items.TryGetValue(key, out n) ? n : 0; }
		static void Add(Bag b, string key, int n) { b.items[key] = Count(b, key) + n; }
		static string Arg(JsonNode p, string key) { return p is JsonObject && p[key] != null ? p[key].ToString() : ""; }
		static JsonObject Err(string msg, JsonObject o = null) { o = o ?? new JsonObject(); o["err_code"] = msg == null ? 0 : 1; o["err_msg"] = msg ?? ""; return o; }

		// Adds "currency:amount" to the user; returns the amount.
		static int Pay(User u, string what, int times = 1)
		{
			string[] c = what.Split(':');
			int n = int.Parse(c[1]) * times;
			if (c[0] == "money") u.money += n; else if (c[0] == "rmb") u.rmb += n; else u.coupon += n;
			return n;
		}
		static long Has(User u, string currency) { return currency == "money" ? u.money : currency == "rmb" ? u.rmb : u.coupon; }

		public static JsonObject BagConfig()
		{
			return new JsonObject
			{
				["pea1_buy"] = 100, ["pea1_sell"] = 90, ["pea5_buy"] = 500, ["pea5_sell"] = 450, ["pea9_buy"] = 900, ["pea9_sell"] = 810,
				["shit1_id"] = "money:500", ["shit5_id"] = "money:2000", ["shit9_id"] = "rmb:10",
				["horn"] = 10, ["hornN"] = 1, ["skls"] = 10, ["sklsN"] = 5, ["sklb"] = 10, ["sklbN"] = 5, ["sklk"] = 10, ["sklkN"] = 5
			};
		}
		static int Config(string key) { return (int)BagConfig()[key]; }

		JsonObject ItemList(Bag b)
		{
			return new JsonObject { ["items"] = new JsonArray(kinds.Select(k => (JsonNode)new JsonObject
			{
				["id"] = k.id, ["name"] = k.name, ["raity"] = k.raity, ["desc"] = k.name, ["desc_get"] = "商城", ["icon"] = k.icon, ["num"] = Count(b, k.Key),
				["type"] = k.type, ["opt"] = k.opt, ["compound_num"] = k.compound, ["info_ex"] = k.info, ["group"] = ""
			}).ToArray()) };
		}

		JsonObject Weapons(User u)
		{
			Bag b = BagOf(u);
			JsonObject level = new JsonObject(), price = new JsonObject(), power = new JsonObject();
			for (int i = 0; i < 7; i++)
			{
				level["p" + (i + 1)] = b.turret[i];
				price["p" + (i + 1)] = turret_price[i] < 0 ? -1 : turret_price[i] * (b.turret[i] + 1);
				power["p" + (i + 1)] = b.turret[i] * 10;
			}
			return new JsonObject { ["power"] = b.turret.Sum() * 10, ["weapon"] = level, ["pao"] = "p" + b.equip, ["price"] = price,
				["skill"] = new JsonArray(Enumerable.Range(0, 7).Select(i => (JsonNode)(i == 0 ? "0" : "0.05")).ToArray()), ["paopower"] = power };
		}

		// What the next rank needs: the turret p(rank), rank gems of each colour, rank large pearls (when used) and rank×10 diamonds.
		static JsonObject Rank(Bag b, JsonObject o = null)
		{
			int r = b.rank;
			o = o ?? new JsonObject();
			o["paoMul"] = r * 1000;
			o["expend"] = r * 10;
			o["paoRank"] = new JsonObject { ["paoId"] = "p" + Math.Min(r, 7), ["gemr"] = r, ["gemy"] = r, ["gemg"] = r, ["pea5"] = r };
			o["data"] = new JsonObject { ["gemr"] = Count(b, "gemr"), ["gemy"] = Count(b, "gemy"), ["gemg"] = Count(b, "gemg"), ["pea5"] = Count(b, "pea5") };
			return o;
		}

		partial void RegistKnapsack()
		{
			On(627, (s, p) => { BagOf(s.user).session = s; s.Send(628, ItemList(BagOf(s.user))); });
			On(2501, (s, p) =>
			{
				User to = accounts.Values.FirstOrDefault(u => u.id.ToString() == Arg(p, "user_id"));
				s.Send(2502, to == null ? Err("用户不存在") : Err(null, new JsonObject { ["nickname"] = to.nickname }));
			});
			On(2503, (s, p) =>
			{
				User to = accounts.Values.FirstOrDefault(u => u.id.ToString() == Arg(p, "user_id"));
				Kind k = kinds.FirstOrDefault(x => x.type != 100 && x.id == Arg(p, "id"));
				int.TryParse(Arg(p, "num"), out int n);
				Bag b = BagOf(s.user);
				string err = to == null ? "用户不存在" : to == s.user ? "不能赠送给自己" : k == null || n < 1 || Count(b, k.Key) < n ? "物品数量不足" : null;
				if (err == null)
				{
					Add(b, k.Key, -n);
					Add(BagOf(to), k.Key, n);
					try { BagOf(to).session?.Send(2530, new JsonObject { ["sender"] = s.user.id, ["item"] = k.name, ["count"] = n }); } catch (Exception) { }
				}
				s.Send(2504, Err(err));
			});
			On(2509, (s, p) =>
			{
				Bag b = BagOf(s.user);
				Kind k = kinds.FirstOrDefault(x => x.opt == "BOX" && x.id == Arg(p, "id"));
				if (k == null || Count(b, k.id) < 1) { s.Send(2510, Err("物品数量不足")); return; }
				Add(b, k.id, -1);
				string c = k.info.Split(':')[0];
				int n = Pay(s.user, k.info);
				s.Send(2510, Err(null, new JsonObject { ["money"] = c == "money" ? n : 0, ["coupon"] = c == "coupon" ? n : 0, ["rmb"] = c == "rmb" ? n : 0 }));
			});
			On(2511, (s, p) =>
			{
				string id = Arg(p, "id");
				int price = kinds.Any(x => x.opt == "PEA" && x.id == id) ? Config(id + "_buy") : -1;
				if (price <= 0 || s.user.money < price) { s.Send(2512, Err("金币不足")); return; }
				s.user.money -= price;
				Add(BagOf(s.user), id, 1);
				s.Send(2512, Err(null, new JsonObject { ["money"] = s.user.money }));
			});
			On(2513, (s, p) =>
			{
				string id = Arg(p, "id");
				Bag b = BagOf(s.user);
				if (!kinds.Any(x => x.opt == "PEA" && x.id == id) || Count(b, id) < 1) { s.Send(2514, Err("物品数量不足")); return; }
				Add(b, id, -1);
				s.user.money += Config(id + "_sell");
				s.Send(2514, Err(null, new JsonObject { ["money"] = s.user.money }));
			});
			On(2515, (s, p) =>
			{
				Bag b = BagOf(s.user);
				Kind k = kinds.FirstOrDefault(x => x.opt == "WEP" && x.id == Arg(p, "id"));
				if (k == null || Count(b, k.id) < 1) { s.Send(2516, Err("物品数量不足")); return; }
				Add(b, k.id, -1);
				Pay(s.user, k.info);
				s.Send(2516, Err(null, new JsonObject { ["rmb"] = s.user.rmb }));
			});
			On(2517, (s, p) =>
			{
				Bag b = BagOf(s.user);
				Kind k = kinds.FirstOrDefault(x => x.opt == "RCH" && x.id == Arg(p, "id"));
				if (k == null || Count(b, k.id) < 1) { s.Send(2518, Err("物品数量不足")); return; }
				Add(b, k.id, -1);
				Buyer buyer = BuyerOf(s.user);
				buyer.rich_due = (buyer.rich_due > DateTime.Now ? buyer.rich_due : DateTime.Now).AddDays(7);
				s.Send(2518, Err(null, new JsonObject { ["rich_due"] = buyer.rich_due.ToString("yyyy-MM-dd") }));
			});
			On(2519, (s, p) =>
			{
				Bag b = BagOf(s.user);
				string id = Arg(p, "id");
				int n = Arg(p, "continues") == "true" ? 10 : 1;
				string cost = id.StartsWith("sht") && id.Length > 3 ? (string)BagConfig()["shit" + id.Substring(3) + "_id"] : null;
				if (cost == null || Count(b, id) < n) { s.Send(2520, Err("物品数量不足")); return; }
				string[] c = cost.Split(':');
				if (Has(s.user, c[0]) < int.Parse(c[1]) * n) { s.Send(2520, Err("余额不足")); return; }
				Pay(s.user, c[0] + ":-" + c[1], n);
				Add(b, id, -n);
				var got = new SortedDictionary<string, int>();
				for (int i = 0; i < n; i++) { string gem = new[] { "gemr", "gemy", "gemg" }[knapsack_random.Next(3)]; got[gem] = (got.TryGetValue(gem, out int g) ? g : 0) + 1; }
				foreach (var kv in got) Add(b, kv.Key + "*", kv.Value);
				s.Send(2520, Err(null, new JsonObject { ["result"] = string.Join(",", got.Keys), ["r_count"] = string.Join(",", got.Values) }));
			});
			On(2521, (s, p) =>
			{
				Bag b = BagOf(s.user);
				Kind k = kinds.FirstOrDefault(x => x.type == 100 && x.id == Arg(p, "id"));
				if (k == null || Count(b, k.Key) < k.compound) { s.Send(2522, Err("碎片数量不足")); return; }
				Add(b, k.Key, -k.compound);
				Add(b, k.id, 1);
				s.Send(2522, Err(null));
			});
			On(2527, (s, p) =>
			{
				string id = Arg(p, "id");
				JsonObject config = BagConfig();
				int cost = kinds.Any(x => x.id == id) && config[id] != null ? (int)config[id] * (int)config[id + "N"] : -1;
				if (cost < 0 || s.user.rmb < cost) { s.Send(2528, Err("钻石不足")); return; }
				s.user.rmb -= cost;
				Add(BagOf(s.user), id, (int)config[id + "N"]);
				s.Send(2528, Err(null, new JsonObject { ["rmb"] = s.user.rmb }));
			});
			On(612, (s, p) => { BagOf(s.user).session = s; s.Send(613, Weapons(s.user)); });
			On(623, (s, p) =>
			{
				Bag b = BagOf(s.user);
				int i = int.TryParse(Arg(p, "id").TrimStart('p'), out int v) ? v - 1 : -1;
				int price = i >= 0 && i < 7 && turret_price[i] > 0 ? turret_price[i] * (b.turret[i] + 1) : -1;
				if (price < 0 || s.user.rmb < price) { s.Send(624, new JsonObject { ["result"] = false }); return; }
				s.user.rmb -= price;
				b.turret[i]++;
				if (b.turret[6] == 0 && b.turret.Take(6).All(l => l > 0)) b.turret[6] = 1;
				s.Send(624, new JsonObject { ["result"] = true, ["power"] = b.turret.Sum() * 10, ["user_money"] = Money(s.user), ["price"] = turret_price[i] * (b.turret[i] + 1) });
			});
			On(625, (s, p) =>
			{
				Bag b = BagOf(s.user);
				int i = int.TryParse(Arg(p, "id").TrimStart('p'), out int v) ? v : -1;
				bool ok = i == 0 || i > 0 && i <= 7 && b.turret[i - 1] > 0;
				if (ok) b.equip = i;
				s.Send(626, new JsonObject { ["result"] = ok });
			});
			On(2523, (s, p) => s.Send(2524, Rank(BagOf(s.user), Err(null))));
			On(2525, (s, p) =>
			{
				Bag b = BagOf(s.user);
				int r = b.rank;
				bool pea = Arg(p, "use_pea") == "true";
				string err = r >= 10 ? "已达最高段位" : b.turret[Math.Min(r, 7) - 1] < 1 ? "未拥有所需炮台" : s.user.rmb < r * 10 ? "钻石不足"
					: new[] { "gemr", "gemy", "gemg" }.Any(g => Count(b, g) < r) || pea && Count(b, "pea5") < r ? "材料不足" : null;
				if (err == null)
				{
					s.user.rmb -= r * 10;
					foreach (string g in new[] { "gemr", "gemy", "gemg" }) Add(b, g, -r);
					if (pea) Add(b, "pea5", -r);
					b.rank++;
				}
				s.Send(2526, Rank(b, Err(err, new JsonObject { ["rmb"] = s.user.rmb })));
			});
			On(629, (s, p) =>
			{
				bool gold = Arg(p, "type") == "G";
				int n = Arg(p, "continues") == "true" ? 10 : 1;
				int cost = (int)GameInfo(s.user)["ext_config"][gold ? "e8_g_card" : "e8_n_card"] * n;
				if (Has(s.user, gold ? "rmb" : "coupon") < cost) { s.Send(630, new JsonObject { ["result"] = false, ["card"] = new JsonArray(), ["card_type"] = new JsonArray(), ["user_money"] = Money(s.user) }); return; }
				Pay(s.user, (gold ? "rmb:-" : "coupon:-") + cost);
				int[] drawn = Enumerable.Range(0, n).Select(i => knapsack_random.Next(deck.Length)).ToArray();
				foreach (int d in drawn) Pay(s.user, deck[d], gold ? 2 : 1);
				Func<string, string> worth = c => gold ? c.Split(':')[0] + ":" + int.Parse(c.Split(':')[1]) * 2 : c;
				s.Send(630, new JsonObject
				{
					["result"] = true, ["deck"] = new JsonArray(deck.Select(c => (JsonNode)worth(c)).ToArray()),
					["card"] = new JsonArray(drawn.Select(d => (JsonNode)worth(deck[d])).ToArray()),
					["card_type"] = new JsonArray((n == 1 ? deck_raity : drawn.Select(d => deck_raity[d])).Select(r => (JsonNode)r).ToArray()),
					["user_money"] = Money(s.user)
				});
			});
		}
	}
}
