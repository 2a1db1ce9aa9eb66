// Stand-in for the game server's lobby panels: each user's mailbox
// (a welcome mail with an attachment), tasks with their liveness gifts and done notices, the daily sign-in with VIP patches,
// the timed regular gift, VIP gifts, relief for the broke, trumpet broadcasts to every player, profile, password and mobile.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		public class Panel
		{
			public readonly List<JsonObject> mails = new List<JsonObject>();
			public readonly Dictionary<string, int> claimed = new Dictionary<string, int>();	// task id → levels claimed
			public readonly HashSet<string> noticed = new HashSet<string>();	// "id:level" reported done
			public int act;
			public int[] liveness = new int[4], vip_gifts = new int[6];
			public DateTime sign_start = DateTime.Today, signed_on, regular_day, regular_at, relief_day;
			public int patched, regular_level, relief_times;
			public string mobile, verify;
		}

		// A task: what it counts, its goal, award and liveness per level (1-3); award type 1 coins, 2 diamonds, 3 coupons.
		class TaskDef { public string id, name, desc; public int type; public int[] goal, bonus, act; public Func<User, long> count; }
		TaskDef[] tasks;
		public (int time, int money)[] regular_gifts = { (300, 500), (600, 1000), (1200, 2000), (1800, 5000) };
		public static readonly int[,] liveness_gifts = { { 20, 2 }, { 40, 5 }, { 60, 10 }, { 80, 20 } };	// liveness, diamonds
		static readonly string[] gift_daily = { "money:500", "money:1000", "rmb:1", "money:2000", "coupon:1", "money:3000", "rmb:2" };
		static readonly string[][] vip_gifts = { new[] { "money:5000", "rmb:5" }, new[] { "money:10000", "rmb:10" }, new[] { "money:20000", "rmb:20" },
			new[] { "money:50000", "rmb:50" }, new[] { "money:100000", "rmb:100" }, new[] { "money:200000", "rmb:200" } };
		const int ReliefLine = 1000, ReliefMoney = 3000, ReliefTimes = 3, RichMoney = 5000, RichRmb = 5;	// a noble's daily sign-in extra
		public static readonly JsonObject annoucement = new JsonObject { ["title"] = "公告", ["content"] = "欢迎来到捕鱼大厅，每日签到、完成任务都有奖励。" };
		public readonly Dictionary<int, Panel> panels = new Dictionary<int, Panel>();
		readonly HashSet<Session> players = new HashSet<Session>();
		readonly Random verify_random = new Random();
		int next_mail;

		public Panel PanelOf(User u)
		{
			Panel b;
			if (panels.TryGetValue(u.id, out b)) return b;
			panels[u.id] = b = new Panel();
			b.mails.Add(new JsonObject { ["id"] = ++next_mail, ["type"] = 1, ["state"] = 0, ["title"] = "欢迎礼包", ["sender"] = "系统",
				["content"] = "欢迎" + u.nickname + "，送上新手礼包，请查收附件。", ["send_at"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm"), ["att"] = "money#5000,rmb#10" });
			return b;
		}

		static long Num(JsonNode p, string key) { return p is JsonObject && p[key] != null ? long.Parse(p[key].ToString()) : 0; }

		static void Give(User u, string type, long n)
		{
			if (type == "money") u.money += n;
			else if (type == "rmb") u.rmb += n;
			else if (type == "coupon") u.coupon += n;
		}

		bool Rich(User u) { Buyer b; return buyers.TryGetValue(u.id, out b) && b.rich_due > DateTime.Now; }

		JsonObject TaskOf(User u, TaskDef t)
		{
			Panel b = PanelOf(u);
			int got; b.claimed.TryGetValue(t.id, out got);
			int level = Math.Min(got + 1, 3);
			long count = Math.Min(t.count(u), t.goal[level - 1]);
			return new JsonObject { ["id"] = t.id, ["name"] = t.name, ["desc"] = string.Format(t.desc, t.goal[level - 1]), ["level"] = level,
				["state"] = got == 3 ? 2 : count >= t.goal[level - 1] ? 1 : 0, ["count"] = count, ["goal"] = t.goal[level - 1],
				["bonus"] = t.bonus[level - 1], ["bonus_type"] = t.type, ["act"] = t.act[level - 1] };
		}

		public int PanelTaskState(User u) { return tasks.Any(t => (int)TaskOf(u, t)["state"] == 1) ? 1 : 0; }

		// Tells the player once about each task level that has become ready to claim (TASK_DONE_NOTICE).
		void TaskNotice(Session s)
		{
			foreach (TaskDef t in tasks)
			{
				JsonObject o = TaskOf(s.user, t);
				if ((int)o["state"] == 1 && PanelOf(s.user).noticed.Add(t.id + ":" + o["level"])) s.Send(603, new JsonObject { ["userid"] = s.user.id });
			}
		}

		public static JsonArray PanelLiveness()
		{
			return new JsonArray(Enumerable.Range(0, liveness_gifts.GetLength(0)).Select(i => (JsonNode)new JsonObject { ["liveness"] = liveness_gifts[i, 0], ["rmb"] = liveness_gifts[i, 1] }).ToArray());
		}

		public static JsonArray PanelVipList()
		{
			return new JsonArray(vip_gifts.Select((g, i) => (JsonNode)new JsonObject { ["level"] = i + 1, ["desc"] = "VIP" + (i + 1) + "礼包",
				["gifts"] = new JsonArray(g.Select(x => (JsonNode)x).ToArray()) }).ToArray());
		}

		public JsonArray PanelVipStates(User u) { return new JsonArray(PanelOf(u).vip_gifts.Select(x => (JsonNode)x).ToArray()); }

		// The regular gift of the day: the next one is ready its time after the last claim (or the day's first look).
		JsonObject Regular(User u)
		{
			Panel b = PanelOf(u);
			if (b.regular_day != DateTime.Today) { b.regular_day = DateTime.Today; b.regular_level = 0; b.regular_at = DateTime.Now; }
			bool end = b.regular_level >= regular_gifts.Length;
			return new JsonObject { ["level"] = b.regular_level, ["list"] = new JsonArray(regular_gifts.Select(g => (JsonNode)new JsonObject { ["time"] = g.time, ["money"] = g.money }).ToArray()),
				["next_at"] = end ? 0 : Math.Max(0, (b.regular_at.AddSeconds(regular_gifts[b.regular_level].time) - DateTime.Now).TotalSeconds),
				["next_money"] = end ? 0 : regular_gifts[b.regular_level].money * (Rich(u) ? 2 : 1), ["end"] = end };
		}

		// The sign-in week: it starts on the first look and runs 7 days; a missed day can be patched by a VIP (VIP level patches a week).
		int SignDay(User u)
		{
			Panel b = PanelOf(u);
			if ((DateTime.Today - b.sign_start).Days >= 7) { b.sign_start = DateTime.Today; u.signed_days = 0; b.patched = 0; }
			u.signed_today = b.signed_on == DateTime.Today;
			return (DateTime.Today - b.sign_start).Days;
		}

		JsonObject Relief(User u)
		{
			Panel b = PanelOf(u);
			if (b.relief_day != DateTime.Today) { b.relief_day = DateTime.Today; b.relief_times = 0; }
			return new JsonObject { ["result"] = u.money < ReliefLine && b.relief_times < ReliefTimes, ["claimed"] = b.relief_times > 0, ["watermark"] = ReliefLine };
		}

		partial void RegistPanels()
		{
			tasks = new[]
			{
				new TaskDef { id = "t_money", name = "金币达人", desc = "拥有{0}金币", type = 1, goal = new[] { 15000, 50000, 200000 }, bonus = new[] { 1000, 3000, 10000 }, act = new[] { 20, 20, 30 }, count = u => u.money },
				new TaskDef { id = "t_coupon", name = "龙晶收集", desc = "拥有{0}龙晶", type = 2, goal = new[] { 5, 20, 50 }, bonus = new[] { 2, 5, 10 }, act = new[] { 10, 20, 30 }, count = u => u.coupon },
				new TaskDef { id = "t_pay", name = "充值", desc = "累计充值{0}元", type = 3, goal = new[] { 6, 30, 98 }, bonus = new[] { 5, 10, 20 }, act = new[] { 20, 30, 40 }, count = u => buyers.ContainsKey(u.id) ? buyers[u.id].charged : 0 },
				new TaskDef { id = "t_fish", name = "炮倍达成", desc = "炮台达到{0}倍", type = 1, goal = new[] { 2000, 5000, 10000 }, bonus = new[] { 2000, 5000, 20000 }, act = new[] { 20, 30, 40 }, count = u => BagOf(u).rank * 1000 },
			};
			Action<Session, JsonNode> handshake = handlers[1];
			On(1, (s, p) => { handshake(s, p); if (s.user != null) players.Add(s); });

			// Mail: the count (all, or those in a state: 0 unread), a page, and reading one, which collects its attachment.
			On(523, (s, p) => s.Send(524, new JsonObject { ["count"] = PanelOf(s.user).mails.Count(m => !(p is JsonObject && p["state"] != null) || (int)m["state"] == Num(p, "state")) }));
			On(525, (s, p) => s.Send(526, new JsonObject { ["mails"] = new JsonArray(Enumerable.Reverse(PanelOf(s.user).mails).Skip((int)Num(p, "offset")).Take((int)Num(p, "size")).Select(m => m.DeepClone()).ToArray()) }));
			On(527, (s, p) =>
			{
				JsonObject m = PanelOf(s.user).mails.FirstOrDefault(x => (int)x["id"] == Num(p, "id"));
				if (m != null && (int)m["state"] == 0)
				{
					m["state"] = 1;
					foreach (string a in ((string)m["att"]).Split(',', StringSplitOptions.RemoveEmptyEntries)) Give(s.user, a.Split('#')[0], long.Parse(a.Split('#')[1]));
				}
				s.Send(528, new JsonObject { ["user_money"] = Money(s.user) });
				TaskNotice(s);
			});

			// Tasks: the list, a finished task's award (an unfinished one gets the error 606), the liveness gifts.
			On(601, (s, p) => s.Send(602, new JsonObject { ["taskList"] = new JsonArray(tasks.Select(t => (JsonNode)TaskOf(s.user, t)).ToArray()), ["p_act"] = PanelOf(s.user).act,
				["gifts"] = new JsonArray(PanelOf(s.user).liveness.Select(x => (JsonNode)x).ToArray()) }));
			On(604, (s, p) =>
			{
				TaskDef t = tasks.FirstOrDefault(x => x.id == (p is JsonObject ? (string)p["id"] : null));
				JsonObject o = t == null ? null : TaskOf(s.user, t);
				if (o == null || (int)o["state"] != 1) { s.Send(606, (JsonNode)null); return; }
				Panel b = PanelOf(s.user);
				b.claimed[t.id] = (int)o["level"];
				b.act += (int)o["act"];
				Give(s.user, new[] { "", "money", "rmb", "coupon" }[t.type], (int)o["bonus"]);
				s.Send(605, new JsonObject { ["bonus"] = o["bonus"].DeepClone(), ["bonus_type"] = t.type, ["act"] = o["act"].DeepClone(), ["taskInfo"] = TaskOf(s.user, t) });
				TaskNotice(s);
			});
			On(607, (s, p) =>
			{
				Panel b = PanelOf(s.user);
				int i = (int)Num(p, "index");
				bool ok = i >= 0 && i < b.liveness.Length && b.liveness[i] == 0 && b.act >= liveness_gifts[i, 0];
				if (ok) { b.liveness[i] = 1; s.user.rmb += liveness_gifts[i, 1]; }
				s.Send(608, ok ? new JsonObject { ["result"] = true, ["user_money"] = Money(s.user) } : new JsonObject { ["result"] = false });
			});

			// Attendance: the week's state, and signing in today or patching a missed day.
			On(614, (s, p) =>
			{
				int day = SignDay(s.user);
				s.Send(615, new JsonObject
				{
					["gift_daily"] = new JsonArray(gift_daily.Select(g => (JsonNode)g).ToArray()), ["pos"] = s.user.signed_days,
					["patch"] = s.user.vip > 0 ? s.user.vip - PanelOf(s.user).patched : 0, ["rich"] = Rich(s.user) ? 1 : 0, ["sign_in"] = s.user.signed_today ? 1 : 0,
					["can_patch_num"] = day + 1 - s.user.signed_days, ["rich_daily"] = new JsonObject { ["money"] = RichMoney, ["rmb"] = RichRmb, ["coupon"] = 0 }
				});
			});
			On(616, (s, p) =>
			{
				User u = s.user;
				Panel b = PanelOf(u);
				int day = SignDay(u);
				bool patch = p is JsonObject && p["patch"] != null && (bool)p["patch"];
				bool ok = u.signed_days < gift_daily.Length && (patch ? u.vip > b.patched && day - (u.signed_days - (u.signed_today ? 1 : 0)) > 0 : !u.signed_today);
				if (ok)
				{
					string[] g = gift_daily[u.signed_days++].Split(':');
					Give(u, g[0], long.Parse(g[1]));
					if (patch) b.patched++;
					else { b.signed_on = DateTime.Today; u.signed_today = true; if (Rich(u)) { u.money += RichMoney; u.rmb += RichRmb; } }
				}
				s.Send(617, ok ? new JsonObject { ["result"] = true, ["user_money"] = Money(u) } : new JsonObject { ["result"] = false });
				TaskNotice(s);
			});

			// The regular gift (doubled for nobles), the VIP gifts by level index, relief while broke.
			On(503, (s, p) => s.Send(504, Regular(s.user)));
			On(505, (s, p) =>
			{
				JsonObject r = Regular(s.user);
				Panel b = PanelOf(s.user);
				bool ok = !(bool)r["end"] && (double)r["next_at"] <= 0;
				if (ok) { s.user.money += (int)r["next_money"]; b.regular_level++; b.regular_at = DateTime.Now; }
				s.Send(506, ok ? new JsonObject { ["result"] = true, ["user_money"] = Money(s.user), ["reguar_info"] = Regular(s.user) } : new JsonObject { ["result"] = false });
				TaskNotice(s);
			});
			On(620, (s, p) =>
			{
				Panel b = PanelOf(s.user);
				int i = (int)Num(p, "level");
				bool ok = i >= 0 && i < b.vip_gifts.Length && i < s.user.vip && b.vip_gifts[i] == 0;
				if (ok) { b.vip_gifts[i] = 1; foreach (string g in vip_gifts[i]) Give(s.user, g.Split(':')[0], long.Parse(g.Split(':')[1])); }
				JsonObject r = new JsonObject { ["result"] = ok, ["states"] = PanelVipStates(s.user) };
				if (ok) r["user_money"] = Money(s.user);
				s.Send(621, r);
				TaskNotice(s);
			});
			On(533, (s, p) => s.Send(534, Relief(s.user)));
			On(535, (s, p) =>
			{
				bool ok = (bool)Relief(s.user)["result"];
				if (ok) { PanelOf(s.user).relief_times++; s.user.money += ReliefMoney; }
				s.Send(536, ok ? new JsonObject { ["result"] = true, ["user_money"] = Money(s.user) } : new JsonObject { ["result"] = false });
			});

			// Trumpet: a speaker carries the text to every player online (param "1": a player's chat).
			On(541, (s, p) =>
			{
				string text = p is JsonObject ? (string)p["content"] : null;
				if (s.user.speakers <= 0) { s.Send(542, new JsonObject { ["result"] = false, ["err_msg"] = "喇叭数量不足" }); return; }
				s.user.speakers--;
				s.Send(542, new JsonObject { ["result"] = true, ["speakers"] = s.user.speakers });
				foreach (Session o in players.ToArray())
				{
					try { o.Send(550, new JsonObject { ["content"] = s.user.nickname + ":" + text, ["param"] = "1" }); }
					catch (Exception) { players.Remove(o); }
				}
			});

			// Profile: nickname, avatar, sex and mobile, or the password alone; the mobile bind by an SMS code.
			On(529, (s, p) =>
			{
				string pass = p is JsonObject ? (string)p["password"] : null, nick = p is JsonObject ? (string)p["nickname"] : null;
				if (pass != null) { s.user.password = pass; s.Send(530, new JsonObject()); return; }
				if (string.IsNullOrWhiteSpace(nick) || nick.Length > 12) { s.Send(530, new JsonObject { ["err_msg"] = "昵称不可用" }); return; }
				s.user.nickname = nick;
				s.user.avatar = (string)p["avatar"] ?? s.user.avatar;
				s.Send(530, new JsonObject());
			});
			On(560, (s, p) =>
			{
				string mobile = p is JsonObject ? (string)p["mobile"] : null;
				int r = !string.IsNullOrEmpty(s.user.mobile) ? 4 : mobile == null || mobile.Length != 11 || !mobile.All(char.IsDigit) ? 1 : 0;
				if (r == 0) { PanelOf(s.user).mobile = mobile; PanelOf(s.user).verify = verify_random.Next(100000, 1000000).ToString(); }
				s.Send(561, new JsonObject { ["result"] = r });
			});
			On(562, (s, p) =>
			{
				Panel b = PanelOf(s.user);
				int r = !string.IsNullOrEmpty(s.user.mobile) ? 2 : b.verify == null || b.verify != (p is JsonObject ? (string)p["verify"] : null) ? 1 : 0;
				if (r == 0) { s.user.mobile = b.mobile; b.verify = null; }
				s.Send(563, new JsonObject { ["result"] = r });
			});
		}
	}
}
