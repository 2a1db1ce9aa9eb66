// Stand-in for the game's servers: one loopback port that speaks both of the client's connections.
// "YJSK" + frames of {cmd, payload} JSON is the account (SSO) server; "IGJS" + frames of an 8-byte
// head (userid, gameid, cmd) and a payload is the game ("agent") server. Frames carry a 2-byte
// big-endian length. State (accounts, passwords, each user's money) lives in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	public class User
	{
		public int id;
		public string username, password, nickname, avatar = "1", mobile = "", token, agent_uid;
		public long money = 10000, rmb = 100, coupon;
		public int speakers = 3, vip, signed_days;
		/// The guide as the client packs it (PayloadGameInfo.GetFlag): the NewBeeState in the low byte, from PractisepStart (1)
		/// to NewBeeEnd (16, when the player stops being new), and the arrow guides shown in the bits above.
		public int guide_state = 1;
		public bool signed_today;
	}

	public partial class Server
	{
		readonly TcpListener listener;
		public readonly Dictionary<string, User> accounts = new Dictionary<string, User>();
		readonly Dictionary<string, User> tokens = new Dictionary<string, User>();
		readonly Dictionary<int, Action<Session, JsonNode>> handlers = new Dictionary<int, Action<Session, JsonNode>>();
		int next_id = 1000, next_guest;
		public readonly object sync = new object();

		public Server(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			RegistLobby();
			RegistStore();
			RegistKnapsack();
			RegistPanels();
			RegistWeb();
			RegistFish();
			RegistTreasure();
			RegistSlot();
			RegistBull();
			RegistRunning();
		}

		// Each job's commands live in a file of their own (Store.cs, Knapsack.cs, ...).
		partial void RegistStore();
		partial void RegistKnapsack();
		partial void RegistPanels();
		partial void RegistWeb();
		partial void RegistFish();
		partial void RegistTreasure();
		partial void RegistSlot();
		partial void RegistBull();
		partial void RegistRunning();

		public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

		public void Start()
		{
			listener.Start();
			new Thread(() =>
			{
				while (true)
				{
					TcpClient c;
					try { c = listener.AcceptTcpClient(); } catch (Exception) { return; }
					new Thread(() => Serve(c)) { IsBackground = true }.Start();
				}
			}) { IsBackground = true }.Start();
		}

		public void Stop() { listener.Stop(); }

		/// Registers the answer to a game command; the payload is the request's JSON (or its text).
		public void On(int cmd, Action<Session, JsonNode> handler) { handlers[cmd] = handler; }

		void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					string head = Encoding.ASCII.GetString(ReadExact(stream, 4));
					Session session = new Session(this, stream);
					byte[] frame;
					while ((frame = ReadFrame(stream)) != null)
					{
						lock (sync)
						{
							if (head == "YJSK") OnAccount(session, frame);
							else OnGame(session, frame);
						}
					}
				}
				catch (IOException) { }
				catch (ObjectDisposedException) { }
			}
		}

		static byte[] ReadExact(Stream s, int n)
		{
			byte[] b = new byte[n];
			int got = 0;
			while (got < n)
			{
				int r = s.Read(b, got, n - got);
				if (r <= 0) throw new IOException("closed");
				got += r;
			}
			return b;
		}

		static byte[] ReadFrame(Stream s)
		{
			byte[] len;
			try { len = ReadExact(s, 2); } catch (IOException) { return null; }
			return ReadExact(s, (len[0] << 8) | len[1]);
		}

		void OnGame(Session session, byte[] frame)
		{
			int userid = (frame[0] << 24) | (frame[1] << 16) | (frame[2] << 8) | frame[3];
			int cmd = (frame[6] << 8) | frame[7];
			session.raw = frame;
			if (session.user == null) tokens.TryGetValue("#" + userid, out session.user);
			string text = Encoding.UTF8.GetString(frame, 8, frame.Length - 8);
			JsonNode payload = null;
			try { payload = text.Length > 0 ? JsonNode.Parse(text) : null; } catch (Exception) { payload = JsonValue.Create(text); }
			Action<Session, JsonNode> handler;
			if (handlers.TryGetValue(cmd, out handler)) handler(session, payload);
		}

		void OnAccount(Session session, byte[] frame)
		{
			JsonNode req = JsonNode.Parse(Encoding.UTF8.GetString(frame));
			string cmd = req["cmd"].ToString();
			JsonNode p = req["payload"];
			JsonObject reply = new JsonObject();
			JsonObject payload = new JsonObject();
			int err = 0;
			string msg = "";
			if (cmd == "sso_regist" || cmd == "1")
			{
				string mode = (string)p["mode"];
				string name = mode == "gen" ? "guest" + (++next_guest) : (string)p["username"];
				if (mode != "gen" && (string.IsNullOrEmpty(name) || accounts.ContainsKey(name)))
				{
					err = 1; msg = "account already exists";
				}
				else
				{
					User u = NewUser(name, mode == "gen" ? Guid.NewGuid().ToString("N").Substring(0, 8) : (string)p["password"]);
					payload["username"] = u.username;
					payload["password"] = u.password;
				}
			}
			else if (cmd == "sso_login" || cmd == "0")
			{
				User u;
				if (!accounts.TryGetValue((string)p["username"] ?? "", out u)) { err = 2; msg = "account not found"; }
				else if (u.password != (string)p["password"]) { err = 3; msg = "wrong password"; }
				else LoginPayload(session, u, payload);
			}
			else if (cmd == "agent_login" || cmd == "4")
			{
				string key = "agent:" + p["agent"] + ":" + p["agent_token"];
				User u;
				if (!accounts.TryGetValue(key, out u))
				{
					u = NewUser(key, "");
					u.nickname = (string)p["sugg_nick"] ?? u.nickname;
				}
				u.agent_uid = key;
				LoginPayload(session, u, payload);
				payload["agent_uid"] = u.agent_uid;
			}
			else { err = 9; msg = "unknown command"; }
			reply["err_code"] = err;
			reply["err_msg"] = msg;
			reply["payload"] = payload;
			session.Send(Encoding.UTF8.GetBytes(reply.ToJsonString()));
		}

		User NewUser(string name, string password)
		{
			User u = new User { id = ++next_id, username = name, password = password, nickname = name };
			accounts[name] = u;
			return u;
		}

		void LoginPayload(Session session, User u, JsonObject payload)
		{
			u.token = Guid.NewGuid().ToString("N");
			tokens[u.token] = u;
			tokens["#" + u.id] = u;
			payload["user_id"] = u.id;
			payload["token"] = u.token;
			payload["agent_server"] = "127.0.0.1:" + Port;
			payload["nickname"] = u.nickname;
			payload["avatar"] = u.avatar;
			payload["sex"] = 0;
			payload["mobile"] = u.mobile;
		}

		/// A data file the game ships (Resources/Data/<name>): the tests' copy, else the one beside the server or above the cwd.
		public static string DataFile(string name)
		{
			return new[] { AppContext.BaseDirectory, Environment.CurrentDirectory }.SelectMany(Ups).Select(d => Path.Combine(d, "Resources"))
				.Prepend(Environment.GetEnvironmentVariable("UNITY_RESOURCES")).Where(d => d != null).Select(d => Path.Combine(d, "Data", name)).First(File.Exists);
		}

		static IEnumerable<string> Ups(string d) { for (; !string.IsNullOrEmpty(d); d = Path.GetDirectoryName(d)) yield return d; }

		public User FindByToken(string token)
		{
			User u;
			return token != null && tokens.TryGetValue(token, out u) ? u : null;
		}
	}

	/// One client connection; replies go back on it.
	public class Session
	{
		public readonly Server server;
		readonly Stream stream;
		public User user;
		public byte[] raw;

		public Session(Server server, Stream stream) { this.server = server; this.stream = stream; }

		public void Send(byte[] body)
		{
			byte[] frame = new byte[body.Length + 2];
			frame[0] = (byte)(body.Length >> 8);
			frame[1] = (byte)body.Length;
			Array.Copy(body, 0, frame, 2, body.Length);
			lock (this) stream.Write(frame, 0, frame.Length);
		}

		/// A game frame: 8-byte head (userid, gameid, cmd, big-endian) then the payload.
		public void Send(int cmd, byte[] payload)
		{
			byte[] body = new byte[8 + payload.Length];
			int uid = user != null ? user.id : 0;
			body[0] = (byte)(uid >> 24); body[1] = (byte)(uid >> 16); body[2] = (byte)(uid >> 8); body[3] = (byte)uid;
			body[7] = (byte)cmd; body[6] = (byte)(cmd >> 8);
			Array.Copy(payload, 0, body, 8, payload.Length);
			Send(body);
		}

		public void Send(int cmd, JsonNode json) { Send(cmd, json == null ? new byte[0] : Encoding.UTF8.GetBytes(json.ToJsonString())); }

		/// A PayloadString reply: the text as a JSON string literal.
		public void SendText(int cmd, string text) { Send(cmd, JsonValue.Create(text)); }
	}
}
