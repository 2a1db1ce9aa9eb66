// Stand-in for the game server's slot machine: 633 {"mul": bet index} draws 15 tiles
// column by column and pays the 9 lines by the client's SlotData tables (lines, bets, multipliers; 8 is the wild).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		static readonly int[,] slot_lines = { { 1, 1, 1, 1, 1 }, { 0, 0, 0, 0, 0 }, { 2, 2, 2, 2, 2 }, { 0, 1, 2, 1, 0 }, { 2, 1, 0, 1, 2 },
			{ 0, 0, 1, 0, 0 }, { 2, 2, 1, 2, 2 }, { 1, 2, 2, 2, 1 }, { 1, 0, 0, 0, 1 } };
		static readonly int[,] slot_mul = { { 0, 0, 0, 2, 5, 20, 30 }, { 0, 0, 0, 3, 10, 40, 60 }, { 0, 0, 0, 5, 15, 60, 90 }, { 0, 0, 0, 7, 20, 100, 150 },
			{ 0, 0, 0, 10, 30, 160, 240 }, { 0, 0, 0, 15, 40, 200, 300 }, { 0, 0, 0, 20, 80, 400, 600 }, { 0, 0, 0, 50, 200, 1000, 1500 }, { 0, 0, 0, 0, 0, 2000, 3000 } };
		static readonly int[] slot_bets = { 100, 200, 500, 1000, 2000, 5000, 10000 };
		const int SlotWild = 8;
		/// Sessions that have spun since they last left.
		public readonly HashSet<Session> slot_sessions = new HashSet<Session>();
		/// The last reply sent to each user, for checking what the client shows.
		public readonly Dictionary<int, JsonObject> slot_last = new Dictionary<int, JsonObject>();
		public Random slot_random = new Random();

		partial void RegistSlot()
		{
			On(633, (s, p) => { SlotLeaveFirst(); s.Send(634, SlotSpin(s, p is JsonObject ? (int?)p["mul"] ?? -1 : -1)); });
		}

		// 2002 is also the bull table's leave, registered after this file: the slot's handler goes in front of whatever is there.
		Action<Session, JsonNode> slot_leave;
		void SlotLeaveFirst()
		{
			Action<Session, JsonNode> other;
			if (handlers.TryGetValue(2002, out other) && other == slot_leave) return;
			On(2002, slot_leave = (s, p) => { if (!slot_sessions.Remove(s) && other != null) other(s, p); });
		}

		JsonObject SlotSpin(Session s, int mul)
		{
			User u = s.user;
			if (u == null || mul < 0 || mul >= slot_bets.Length) return new JsonObject { ["result"] = false, ["err_msg"] = "下注错误" };
			long stake = (long)slot_bets[mul] * 9;
			if (u.money < stake) return new JsonObject { ["result"] = false, ["err_msg"] = "金币不足" };
			slot_sessions.Add(s);
			int[] t = new int[15];	// column-major: tile (col, row) is t[col * 3 + row]
			for (int i = 0; i < 15; i++) t[i] = slot_random.Next(9);
			bool same = t.All(x => x == t[0]), people = !same && t.All(x => x >= 3 && x <= 5), weapon = !same && t.All(x => x <= 2);
			JsonArray lines = new JsonArray();
			long win = 0;
			if (same) win = slot_mul[t[0], 6] * stake;
			else if (people) win = 50 * stake;
			else if (weapon) win = 15 * stake;
			else
				for (int l = 0; l < 9; l++)
				{
					int[] row = Enumerable.Range(0, 5).Select(c => t[c * 3 + slot_lines[l, c]]).ToArray();
					int type, count = SlotCount(row, out type);
					if (count >= 3 && slot_mul[type, count] > 0) { win += (long)slot_mul[type, count] * slot_bets[mul]; lines.Add(SlotLine(l, type, count, true)); }
					if (count == 5) continue;
					count = SlotCount(row.Reverse().ToArray(), out type);
					if (count >= 3 && slot_mul[type, count] > 0) { win += (long)slot_mul[type, count] * slot_bets[mul]; lines.Add(SlotLine(l, type, count, false)); }
				}
			u.money += win - stake;
			JsonObject reply = new JsonObject
			{
				["result"] = true, ["money_new"] = (int)u.money, ["player_money_got"] = (int)win, ["is_all_same"] = same, ["is_all_people"] = people,
				["is_all_weapon"] = weapon, ["type_array_string"] = string.Join(",", t), ["result_line_list"] = lines
			};
			slot_last[u.id] = reply;
			return reply;
		}

		// Tiles matching from the first one on: the type is the first non-wild tile (wild only if all are wild).
		static int SlotCount(int[] row, out int type)
		{
			type = row.FirstOrDefault(x => x != SlotWild, SlotWild);
			int n = 0;
			while (n < 5 && (row[n] == type || row[n] == SlotWild)) n++;
			return n;
		}

		static JsonObject SlotLine(int line, int type, int count, bool left)
		{
			return new JsonObject { ["line"] = line, ["type"] = type, ["count"] = count, ["left"] = left };
		}
	}
}
