// Stand-in for the game's web (race/match) server: HTTP on loopback, one port above the game server's (a free port when
// that one is 0). It answers KOWebRequest's paths with {status, data}: the daily, weekly and VIP races with each player's
// best score, their records and prizes (claimed from a phone through the prizes window's QR code), the notice and its
// image, across-device tokens, profile and phone checks, all from the state kept here and the game server's accounts.
// Off the phone no match token comes from the Java side, so a request's userid names the user; a token sent must be its.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace GameServer
{
	public class Race
	{
		public int id, tag; // tag 1 daily, 2 weekly, 3 VIP
		public string rules;
		public DateTime begin, finish;
		public string[] prizes; // first place first
		public readonly Dictionary<int, RaceEntry> entries = new Dictionary<int, RaceEntry>();
		public int Status { get { return DateTime.Now < begin ? 0 : DateTime.Now < finish ? 2 : 3; } }
		public List<RaceEntry> Ranking() { return entries.Values.OrderByDescending(e => e.score).ToList(); }
		public int RankOf(int user) { return Ranking().FindIndex(e => e.user_id == user) + 1; }
		public string PrizeOf(int rank) { return rank > 0 && rank <= prizes.Length ? prizes[rank - 1] : null; }
	}

	public class RaceEntry
	{
		public int user_id;
		public long score;
		public string nickname, avatar, address, tel; // nickname as posted (URL-encoded)
	}

	public partial class Server
	{
		readonly HttpListener web = new HttpListener();
		public int WebPort { get; private set; }
		public readonly List<Race> races = new List<Race>();
		readonly HashSet<string> scanned = new HashSet<string>(); // the prizes window's QR codes a phone has opened
		const string png = "iVBORw0KGgoAAAANSUhEUgAAAKAAAABaCAIAAACwpMoFAAAAoklEQVR42u3RAQ0AAAjDsCtBGOqQig9oMgVrqkeHiwWABViABViABViAAQuwAAuwAAuwAAMWYAEWYAEWYAEWYMACLMACLMACLMCABViABViABViAAQuwAAuwAAuwAAswYAEWYAEWYAEWYMACLMACLMACLMCAXQAswAIswAIswAIMWIAFWIAFWIAFGLAAC7AAC7AAC7AAAxZgARZgARZgAf7VAsKbiZSoo16+AAAAAElFTkSuQmCC";

		class WebError : Exception { public readonly int status; public WebError(int status, string code) : base(code) { this.status = status; } }

		partial void RegistWeb()
		{
			int port = ((IPEndPoint)listener.LocalEndpoint).Port + 1;
			if (port == 1) { TcpListener free = new TcpListener(IPAddress.Loopback, 0); free.Start(); port = ((IPEndPoint)free.LocalEndpoint).Port; free.Stop(); }
			WebPort = port;
			DateTime today = DateTime.Today, monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7)), month = today.AddDays(1 - today.Day);
			races.Add(new Race { id = 101, tag = 1, begin = today, finish = today.AddDays(1), rules = "每日0点至24点, 以单局捕鱼所得金币排名", prizes = new[] { "游戏手柄", "50元话费", "10元话费" } });
			races.Add(new Race { id = 201, tag = 2, begin = monday, finish = monday.AddDays(7), rules = "每周一至周日, 以单局捕鱼所得金币排名", prizes = new[] { "平板电脑", "游戏手柄", "50元话费" } });
			races.Add(new Race { id = 301, tag = 3, begin = month, finish = month.AddMonths(1), rules = "VIP玩家每月一赛, 以单局捕鱼所得金币排名", prizes = new[] { "智能电视", "平板电脑", "游戏手柄" } });
			web.Prefixes.Add("http://127.0.0.1:" + port + "/");
			web.Start();
			new Thread(() =>
			{
				while (true)
				{
					HttpListenerContext c;
					try { c = web.GetContext(); } catch (Exception) { return; }
					ThreadPool.QueueUserWorkItem(_ => Answer(c));
				}
			}) { IsBackground = true }.Start();
		}

		void Answer(HttpListenerContext c)
		{
			NameValueCollection q = HttpUtility.ParseQueryString(c.Request.Url.Query);
			if (c.Request.HasEntityBody) using (StreamReader r = new StreamReader(c.Request.InputStream)) q.Add(HttpUtility.ParseQueryString(r.ReadToEnd()));
			string type = "application/json; charset=utf-8";
			byte[] body;
			try
			{
				object reply;
				lock (sync) reply = WebReply(c.Request.Url.AbsolutePath.Trim('/'), c.Request.HttpMethod == "POST", q);
				if (reply is byte[]) { type = "image/png"; body = (byte[])reply; }
				else if (reply is string) { type = "text/html; charset=utf-8"; body = Encoding.UTF8.GetBytes((string)reply); }
				else body = Encoding.UTF8.GetBytes(((JsonNode)reply).ToJsonString());
			}
			catch (Exception e)
			{
				c.Response.StatusCode = e is WebError ? ((WebError)e).status : 500;
				type = "text/plain";
				body = Encoding.UTF8.GetBytes(e is WebError ? e.Message : "200"); // 200: the client's code for a server fault
			}
			c.Response.ContentType = type;
			c.Response.ContentLength64 = body.Length;
			try { c.Response.OutputStream.Write(body, 0, body.Length); c.Response.Close(); } catch (Exception) { }
		}

		static JsonObject Ok(JsonNode data) { return new JsonObject { ["status"] = 0, ["data"] = data }; }
		JsonArray Prize(string name, string key, int rank = 0)
		{
			JsonObject p = new JsonObject { [key] = name, ["img"] = "http://127.0.0.1:" + WebPort + "/prize.png" };
			if (rank > 0) p["rank"] = rank;
			return name == null ? new JsonArray() : new JsonArray(p);
		}
		static string Time(DateTime t) { return t.ToString("yyyy-MM-dd HH:mm:ss"); }
		static int Int(string s) { int i; return int.TryParse(s, out i) ? i : 0; }

		User WebUser(NameValueCollection q, bool need)
		{
			int id = Int(q["userid"] ?? q["userID"] ?? q["user_id"]);
			User u = accounts.Values.FirstOrDefault(a => a.id == id);
			if (u == null) { if (need) throw new WebError(404, "13"); return null; }
			if (!string.IsNullOrEmpty(q["token"]) && q["token"] != u.token) throw new WebError(403, "16");
			return u;
		}

		object WebReply(string path, bool post, NameValueCollection q)
		{
			Race race;
			User u;
			switch (path)
			{
				case "race/api":
					race = races.FirstOrDefault(r => r.id == Int(q["match_id"]));
					int user = Int(q["user_id"]);
					if (race == null) return new JsonObject { ["status"] = 1, ["data"] = new JsonObject { ["errno"] = 1 } };
					switch (Int(q["cmd"]))
					{
						case 330: // the score of a round played in the race: a player's best counts
							if (race.Status != 2 || WebUser(q, false) == null) return new JsonObject { ["status"] = 1, ["data"] = new JsonObject { ["errno"] = 2 } };
							RaceEntry e;
							if (!race.entries.TryGetValue(user, out e)) race.entries[user] = e = new RaceEntry { user_id = user };
							e.score = Math.Max(e.score, long.Parse(q["score"]));
							e.nickname = q["nickname"];
							e.avatar = q["avatar"];
							return Ok(new JsonObject { ["errno"] = 0, ["rank"] = race.RankOf(user) });
						case 331:
							int rank = race.RankOf(user);
							RaceEntry mine = race.entries.GetValueOrDefault(user);
							return Ok(new JsonObject
							{
								["errno"] = 0, ["rules"] = race.rules, ["status"] = race.Status, ["is_received"] = mine != null && mine.address != null ? 1 : 0,
								["my_rank"] = new JsonObject { ["value"] = mine != null ? mine.score : 0, ["rank"] = rank, ["reward"] = Prize(race.PrizeOf(rank), "elementName") },
								["rank_list"] = new JsonArray(race.Ranking().Take(10).Select((r, i) => (JsonNode)new JsonObject
								{
									["user_id"] = r.user_id, ["nickname"] = r.nickname, ["avatar"] = r.avatar, ["rank"] = i + 1, ["value"] = r.score, ["reward"] = Prize(race.PrizeOf(i + 1), "elementName")
								}).ToArray())
							});
						case 332: return Ok(new JsonObject { ["servertime"] = DateTimeOffset.Now.ToUnixTimeSeconds() });
						case 333:
							return Ok(new JsonObject
							{
								["errno"] = 0, ["points_details"] = new JsonObject { ["rewards"] = new JsonArray(race.prizes.SelectMany((p, i) => Prize(p, "elementName", i + 1)).Select(n => n.DeepClone()).ToArray()) }
							});
					}
					return new JsonObject { ["status"] = 1, ["data"] = new JsonObject { ["errno"] = 3 } };
				case "match/list":
					return Ok(new JsonObject
					{
						["list"] = new JsonArray(races.Select(r => (JsonNode)new JsonObject
						{
							["raceTag"] = r.tag, ["raceID"] = r.id, ["status"] = r.Status, ["beginTime"] = Time(r.begin), ["finishTime"] = Time(r.finish)
						}).ToArray())
					});
				case "match/user_record": // the user's finished races: 0 a prize to claim, 1 claimed, 2 no prize
					u = WebUser(q, true);
					return Ok(new JsonObject
					{
						["list"] = new JsonArray(races.Where(r => r.Status == 3 && r.entries.ContainsKey(u.id)).Select(r =>
						{
							int rank = r.RankOf(u.id);
							RaceEntry e = r.entries[u.id];
							return (JsonNode)new JsonObject
							{
								["raceTag"] = r.tag, ["raceID"] = r.id, ["rank"] = rank, ["rankValue"] = e.score, ["endTime"] = new DateTimeOffset(r.finish).ToUnixTimeSeconds(),
								["isReceived"] = r.PrizeOf(rank) == null ? 2 : e.address != null ? 1 : 0, ["rewards"] = Prize(r.PrizeOf(rank), "name")
							};
						}).ToArray())
					});
				case "match/rank_list": // the winners of finished races
					JsonObject history = new JsonObject();
					foreach (Race r in races.Where(r => r.Status == 3 && r.entries.Count > 0))
					{
						JsonObject winners = new JsonObject();
						foreach (RaceEntry e in r.Ranking().Take(Math.Max(1, Int(q["length"]))))
						{
							int rank = r.RankOf(e.user_id);
							winners[(rank - 1).ToString()] = new JsonObject { ["nickname"] = e.nickname, ["rank"] = rank, ["value"] = e.score, ["reward"] = Prize(r.PrizeOf(rank), "elementName").ToJsonString() };
						}
						history[history.Count.ToString()] = new JsonObject { ["matchID"] = r.id, ["slogon"] = r.tag.ToString(), ["rankList"] = winners };
					}
					return Ok(history);
				case "prize/qrcode_query":
					return new JsonObject { ["code"] = scanned.Contains(q["qrcode"] ?? "") ? 0 : 1 };
				case "prize/user_info":
					race = races.FirstOrDefault(r => r.id == Int(q["raceId"]));
					RaceEntry claim = race == null ? null : race.entries.GetValueOrDefault(Int(q["userid"]));
					return Ok(claim == null || claim.address == null ? new JsonArray() : new JsonArray(new JsonObject { ["address"] = claim.address, ["tel"] = claim.tel }));
				case "m/fish-hunter/userInfo.html": // the page the prizes window's QR code opens on a phone: scanning it, then sending the address
					int winner = Int(q["userid"]);
					race = races.FirstOrDefault(r => r.id == Int(q["raceId"]));
					if (race == null || race.Status != 3 || race.PrizeOf(race.RankOf(winner)) == null) throw new WebError(404, "no prize");
					scanned.Add(q["qrcode"] ?? "");
					if (post && !string.IsNullOrEmpty(q["address"]) && !string.IsNullOrEmpty(q["tel"]))
					{
						race.entries[winner].address = q["address"];
						race.entries[winner].tel = q["tel"];
						return "<html><body>已提交</body></html>";
					}
					return "<html><body><p>" + HttpUtility.HtmlEncode(race.PrizeOf(race.RankOf(winner))) + "</p><form method=\"post\">地址 <input name=\"address\"> 电话 <input name=\"tel\"> <input type=\"submit\"></form></body></html>";
				case "user/modify_info":
					u = WebUser(q, true);
					if ((q["nickname"] ?? "").Length > 12) throw new WebError(400, "12");
					return Ok(new JsonObject());
				case "user/across_token":
					u = WebUser(q, true);
					return new JsonObject { ["userid"] = u.id.ToString(), ["acrossDeviceToken"] = Guid.NewGuid().ToString("N"), ["token"] = u.token };
				case "phone/bind_query":
					u = WebUser(q, true);
					return Ok(new JsonObject { ["hasBind"] = !string.IsNullOrEmpty(u.mobile) });
				case "phone/bind":
					u = WebUser(q, true);
					u.mobile = q["tel"];
					return new JsonObject { ["status"] = 0, ["msg"] = "ok", ["code"] = 0 };
				case "notice/list":
					return Ok(new JsonArray(new JsonObject { ["imagesUrl"] = "http://127.0.0.1:" + WebPort + "/notice/1.png", ["cmdType"] = 7 }));
				case "exercise/index": // the web views' pages (config_activity), for the user the query names
				case "exchange/index.action":
				case "rankinglist/index.action":
					u = WebUser(q, true);
					return "<html><body><h1>" + path.Split('/')[0] + "</h1><p>" + HttpUtility.HtmlEncode(u.nickname) + "</p>" + (path.StartsWith("rankinglist") ? string.Concat(races.Select(r =>
						"<ol>" + string.Concat(r.Ranking().Select(e => "<li>" + HttpUtility.HtmlEncode(HttpUtility.UrlDecode(e.nickname)) + " " + e.score + "</li>")) + "</ol>")) : "") + "</body></html>";
				case "user_agreement":
					return "<html><body><h1>用户协议</h1><p>使用本游戏即表示同意本协议。</p></body></html>";
			}
			if (path.EndsWith(".png")) return Convert.FromBase64String(png);
			throw new WebError(404, "not found");
		}
	}
}
