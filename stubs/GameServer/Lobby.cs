// Stand-in for the game server: handshake and the lobby's requests (shared/protocol.md §2, §5.B–C).
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		public static JsonObject Money(User u)
		{
			return new JsonObject { ["money"] = u.money, ["rmb"] = u.rmb, ["coupon"] = u.coupon };
		}

		void RegistLobby()
		{
			On(1, (s, p) =>
			{
				User u = FindByToken(p is JsonObject ? (string)p["token"] : null) ?? s.user;
				if (u == null) { s.Send(101, (JsonNode)null); return; }
				s.user = u;
				s.Send(100, (JsonNode)null);
			});
			On(99, (s, p) => s.Send(99, (JsonNode)null));
			On(501, (s, p) => s.Send(502, GameInfo(s.user)));
			On(503, (s, p) => s.Send(504, new JsonObject
			{
				["level"] = 0, ["list"] = new JsonArray(new JsonObject { ["time"] = 600, ["money"] = 500 }), ["next_at"] = 600, ["next_money"] = 500, ["end"] = false
			}));
			On(537, (s, p) => s.Send(538, new JsonObject { ["state"] = 1 }));
			On(552, (s, p) => s.Send(553, new JsonObject { ["show"] = 0 }));
			On(523, (s, p) => s.Send(524, new JsonObject { ["count"] = 0 }));
			On(531, (s, p) => s.Send(532, new JsonObject { ["user_money"] = Money(s.user) }));
			On(614, (s, p) => s.Send(615, new JsonObject
			{
				["gift_daily"] = new JsonArray("money:500", "money:1000", "rmb:1", "money:2000", "coupon:1", "money:3000", "rmb:2"),
				["pos"] = s.user.signed_days, ["patch"] = 0, ["rich"] = 0, ["sign_in"] = s.user.signed_today ? 1 : 0, ["can_patch_num"] = 0,
				["rich_daily"] = new JsonObject { ["money"] = 0, ["rmb"] = 0, ["coupon"] = 0 }
			}));
			On(612, (s, p) => s.Send(613, new JsonObject
			{
				["power"] = 0, ["weapon"] = new JsonObject { ["p0"] = 1 }, ["pao"] = "p0",
				["price"] = new JsonObject { ["p1"] = 5000 }, ["skill"] = new JsonArray(), ["paopower"] = new JsonObject { ["p0"] = 0 }
			}));
		}

		public static JsonObject PayItem(string id, string name, int price, int money)
		{
			return new JsonObject
			{
				["id"] = id, ["name"] = name, ["desc"] = name, ["price"] = price, ["money"] = money, ["rmb"] = 0, ["coupon"] = 0,
				["icon"] = 0, ["flag"] = 0, ["remark"] = "", ["time"] = 0
			};
		}

		JsonObject GameInfo(User u)
		{
			return new JsonObject
			{
				["user_money"] = Money(u), ["newbee"] = 1, ["speakers"] = u.speakers, ["task_state"] = 0,
				["ext_avatar"] = "", ["annoucement"] = null, ["some_config"] = new JsonObject { ["dj_off"] = "0" },
				["guide_state"] = 16,
				["ext_config"] = new JsonObject
				{
					["e8_vip"] = u.vip, ["e8_rich"] = 0, ["e8_rich_bought"] = false, ["e8_rich_due"] = "", ["e8_rich1_price"] = 30, ["e8_rich3_price"] = 68,
					["e8_pirate"] = 0, ["e8_pirate_pwr"] = 0, ["e8_quick_pay_item"] = PayItem("first_pay", "first gift", 6, 60000), ["e8_g_card"] = 0, ["e8_n_card"] = 0, ["pao_mul"] = 1000, ["flower_table_least"] = 1000, ["task_gift"] = new JsonArray(),
					["e8_vip_list"] = new JsonArray(), ["e8_vip_money"] = 0, ["e8_vip_to_charge"] = 100, ["e8_vip_states"] = new JsonArray(),
					["e8_bagitem"] = new JsonObject
					{
						["pea1_buy"] = 100, ["pea1_sell"] = 90, ["pea5_buy"] = 500, ["pea5_sell"] = 450, ["pea9_buy"] = 900, ["pea9_sell"] = 810,
						["shit1_id"] = "shit1", ["shit5_id"] = "shit5", ["shit9_id"] = "shit9",
						["horn"] = 100, ["hornN"] = 1, ["skls"] = 100, ["sklsN"] = 1, ["sklb"] = 100, ["sklbN"] = 1, ["sklk"] = 100, ["sklkN"] = 1
					}
				}
			};
		}
	}
}
