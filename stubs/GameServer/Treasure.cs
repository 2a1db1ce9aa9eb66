// Stand-in for the game server's treasure table ("game5"): a treasure map the user holds in the
// knapsack (opt CBT, info "level#money") opens a table, and the map is used up; the table plays the map's level from the
// game's own Resources/Data/treasure_data.xml. Shots are free; a hit catches a fish with a chance of 1/multiple and pays
// multiple x (the map's money / 100) at once; the box pays pearls into the knapsack; the finish reports what was won.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace GameServer
{
	public partial class Server
	{
		public class TreasureTable
		{
			public XElement level;
			public int unit, won, pearls = -1, next_id;
			public bool started;
			/// Fish of the level still to catch: id → kind.
			public readonly Dictionary<string, int> fish = new Dictionary<string, int>();
		}

		/// Each user's open treasure table.
		public readonly Dictionary<int, TreasureTable> treasure_tables = new Dictionary<int, TreasureTable>();
		public Random treasure_random = new Random();

		partial void RegistTreasure()
		{
			On(2600, (s, p) =>
			{
				string id = FishText(p);
				Kind k = kinds.FirstOrDefault(x => x.opt == "CBT" && x.id == id);
				if (s.user == null || k == null || Count(BagOf(s.user), id) < 1) { s.SendText(2620, "没有这张藏宝图"); return; }
				Add(BagOf(s.user), id, -1);
				string[] info = k.info.Split('#');
				XElement level = XElement.Load(DataFile("treasure_data.xml")).Elements("Level").First(l => (string)l.Attribute("id") == info[0]);
				treasure_tables[s.user.id] = new TreasureTable { level = level, unit = int.Parse(info[1]) / 100 };
				s.SendText(2609, id);
			});
			On(2601, (s, p) =>
			{
				TreasureTable t;
				if (s.user == null || !treasure_tables.TryGetValue(s.user.id, out t) || t.started) { s.Send(2621, (JsonNode)null); return; }
				t.started = true;
				// The client names the single fish one_fish_<n> (n counts the non-box ones) and each school's fish yq_<n>.
				int n = 0;
				foreach (int kind in t.level.Elements("BuildOne").Select(e => (int)e.Element("Fish").Attribute("kind")).Where(k => k != 32)) t.fish["one_fish_" + n++] = kind;
				foreach (XElement e in t.level.Elements("MoreFish"))
					for (int i = 0; i < (int)e.Element("Num").Attribute("count"); i++) t.fish.TryAdd("yq_" + i, (int)e.Element("Fish").Attribute("kind"));
				// Each formation's fish get ids of ours: "id,id,...@kind#..." per formation.
				string scene = string.Join("|", t.level.Elements("YuQun").Select(e => string.Join("#", ((string)e.Element("SceneFish").Attribute("scenefish")).Split(',', StringSplitOptions.RemoveEmptyEntries)
					.Select(kind => string.Join(",", Enumerable.Range(0, 40).Select(i =>
					{
						string id = new string(new[] { FishIdChars[t.next_id / 36 % 36], FishIdChars[t.next_id++ % 36] });
						t.fish[id] = int.Parse(kind);
						return id;
					})) + "@" + kind))));
				s.SendText(2610, string.Join(",", new[] { 1, 3, 5, 7, 9 }.Select(g => g * t.unit)) + "|p" + BagOf(s.user).equip + "|" + new XElement("Data", t.level).ToString(SaveOptions.DisableFormatting));
				s.SendText(2611, scene);
			});
			On(2602, (s, p) =>
			{
				TreasureTable t;
				string id = FishText(p);
				if (s.user == null || !treasure_tables.TryGetValue(s.user.id, out t) || !t.started) return;
				if (id == "BX")
				{
					if (t.pearls >= 0) return;
					t.pearls = treasure_random.Next(1, 4);
					Add(BagOf(s.user), "pea1", t.pearls);
					s.SendText(2613, string.Join("|", Enumerable.Repeat("pea1", t.pearls)));
					return;
				}
				int kind;
				int[] k;
				if (!t.fish.TryGetValue(id, out kind)) return;
				int mul = FishKinds().TryGetValue(kind, out k) ? k[0] : 2;
				if (treasure_random.Next(mul) != 0) return;
				t.fish.Remove(id);
				int win = mul * t.unit;
				t.won += win;
				s.user.money += win;
				s.Send(2612, Encoding.ASCII.GetBytes(id).Concat(BE(win)).Concat(BE(t.won)).ToArray());
			});
			On(2603, (s, p) =>
			{
				TreasureTable t;
				if (s.user == null || !treasure_tables.Remove(s.user.id, out t)) return;
				JsonObject result = new JsonObject { ["money"] = t.won };
				if (t.pearls > 0) result["item1"] = "pea1^" + t.pearls;
				s.Send(2614, result);
			});
		}
	}
}
