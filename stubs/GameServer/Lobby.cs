// Stand-in for the game server: handshake and the lobby's requests.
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
			On(552, (s, p) => s.Send(553, new JsonObject { ["show"] = 0 }));
			On(531, (s, p) => s.Send(532, new JsonObject { ["user_money"] = Money(s.user) }));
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
				["user_money"] = Money(u), ["newbee"] = (u.guide_state & 0xFF) == 16 ? 1 : 0, ["speakers"] = u.speakers, ["task_state"] = PanelTaskState(u),
				["ext_avatar"] = "", ["annoucement"] = annoucement.DeepClone(), ["some_config"] = new JsonObject { ["dj_off"] = "0" },
				["guide_state"] = u.guide_state,
				["ext_config"] = VipState(u, new JsonObject
				{
					["e8_rich_bought"] = buyers.ContainsKey(u.id) && buyers[u.id].rich_due != default, ["e8_rich1_price"] = 30, ["e8_rich3_price"] = 68,
					["e8_pirate"] = 0, ["e8_pirate_pwr"] = 0, ["e8_quick_pay_item"] = PayItem("first_pay", "first gift", 6, 60000), ["e8_g_card"] = 30, ["e8_n_card"] = 10, ["pao_mul"] = BagOf(u).rank * 1000, ["flower_table_least"] = 1000, ["task_gift"] = PanelLiveness(),
					["e8_vip_list"] = PanelVipList(), ["e8_vip_states"] = PanelVipStates(u),
					["e8_bagitem"] = BagConfig()
				})
			};
		}
	}
}
