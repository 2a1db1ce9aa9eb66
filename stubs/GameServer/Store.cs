// Stand-in for the game server's store and payments: pay items by category
// (511), exchange items for coupons (543/545), orders prepared (513) and settled (515) only when the client reports them paid
// with the billing receipt for that order and amount, the mall (517-521), the first gift's state (537) and order repair (554).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		public class Goods { public string id, name; public int category, price, money, rmb, coupon, flag; }
		public class Order { public string id, pay_str; public Goods goods; public User user; public bool paid, closed; }
		class Buyer { public int charged; public bool first_paid; public DateTime rich_due; public List<JsonObject> history = new List<JsonObject>(); }

		// Pay items: category 1 coins, 2 diamonds (rmb), 3 gifts, 0 bought from other screens; price in yuan.
		public static readonly Goods[] pay_goods =
		{
			new Goods { id = "money_6", name = "6万金币", category = 1, price = 6, money = 60000 },
			new Goods { id = "money_30", name = "33万金币", category = 1, price = 30, money = 330000 },
			new Goods { id = "money_98", name = "118万金币", category = 1, price = 98, money = 1180000, flag = 1 },
			new Goods { id = "rmb_6", name = "60钻石", category = 2, price = 6, rmb = 60 },
			new Goods { id = "rmb_30", name = "330钻石", category = 2, price = 30, rmb = 330 },
			new Goods { id = "gift_12", name = "超值礼包", category = 3, price = 12, money = 100000, rmb = 20, coupon = 10 },
			new Goods { id = "first_pay", name = "首充礼包", price = 6, money = 60000 },
			new Goods { id = "rich1", name = "贵族1个月", price = 30 },
			new Goods { id = "rich3", name = "贵族3个月(送3月)", price = 68 },
		};
		// Exchange items, priced in coupons (price_by 2).
		public static readonly Goods[] exchange_goods =
		{
			new Goods { id = "ex_money_1", name = "1万金币", category = 1, price = 10, money = 10000 },
			new Goods { id = "ex_rmb_10", name = "10钻石", category = 1, price = 20, rmb = 10 },
		};
		// Mall items, priced in coins; each gives a speaker.
		static readonly Goods[] mall_goods = { new Goods { id = "speaker", name = "喇叭", price = 5000 } };
		static readonly int[] vip_levels = { 10, 50, 100, 500, 1000, 5000 };

		public readonly Dictionary<string, Order> orders = new Dictionary<string, Order>();
		readonly Dictionary<int, Buyer> buyers = new Dictionary<int, Buyer>();
		int next_order;

		/// The receipt the billing stand-in (stubs/UnityEngine/JavaSdk.cs) signs a paid order with.
		public static string Receipt(string order_id, int cents) { return "YJPay-" + order_id + "-" + cents; }

		Buyer BuyerOf(User u)
		{
			Buyer b;
			if (!buyers.TryGetValue(u.id, out b)) buyers[u.id] = b = new Buyer();
			return b;
		}

		static string Str(JsonNode p, string key) { return p is JsonObject ? (string)p[key] : null; }

		partial void RegistStore()
		{
			On(511, (s, p) => s.Send(512, new JsonObject { ["items"] = new JsonArray(pay_goods.Where(g => g.category == ((int?)Field(p, "category") ?? 2))
				.Select(g => (JsonNode)PayItemOf(g)).ToArray()) }));
			On(543, (s, p) => s.Send(544, new JsonObject { ["items"] = new JsonArray(exchange_goods.Where(g => g.category == ((int?)Field(p, "category") ?? 1))
				.Select(g => (JsonNode)new JsonObject { ["id"] = g.id, ["name"] = g.name, ["desc"] = g.name, ["icon"] = 0, ["price"] = g.price, ["price_by"] = 2,
					["remark"] = "", ["rmb"] = g.rmb, ["flag"] = 0 }).ToArray()) }));
			On(545, (s, p) =>
			{
				Goods g = exchange_goods.FirstOrDefault(x => x.id == Str(p, "id"));
				if (g == null || s.user.coupon < g.price) { s.Send(546, new JsonObject { ["result"] = false, ["err_msg"] = "龙晶不足" }); return; }
				s.user.coupon -= g.price; s.user.money += g.money; s.user.rmb += g.rmb;
				s.Send(546, PaidResult(s.user, null));
			});
			On(513, (s, p) =>
			{
				Goods g = pay_goods.FirstOrDefault(x => x.id == Str(p, "item_id"));
				if (g == null || s.user == null || (g.id == "first_pay" && BuyerOf(s.user).first_paid)) { s.Send(514, new JsonObject { ["result"] = false }); return; }
				Order o = new Order { id = "YJ" + DateTime.Now.ToString("yyyyMMdd") + (++next_order).ToString("D6"), goods = g, user = s.user, pay_str = Str(p, "pay_str") };
				orders[o.id] = o;
				s.Send(514, new JsonObject { ["result"] = true, ["order_id"] = o.id, ["extra_param"] = "" });
			});
			// Also C2SCMD.C2S_PAY_GOOGLE_REQ, the client's resend of a cached paid order.
			On(515, (s, p) =>
			{
				Order o;
				orders.TryGetValue(Str(p, "order_id") ?? "", out o);
				bool paid = o != null && o.user == s.user && !o.paid && !o.closed && Field(p, "result")?.GetValue<bool>() == true
					&& Str(p, "pay_str") == o.pay_str && Str(p, "receipt") == Receipt(o.id, o.goods.price * 100);
				if (!paid) { if (o != null && o.user == s.user && !o.paid) o.closed = true; s.Send(516, new JsonObject { ["result"] = false }); return; }
				o.paid = true;
				s.Send(516, PaidResult(s.user, Grant(s.user, o.goods)));
			});
			Goods first = pay_goods.First(g => g.id == "first_pay");
			On(537, (s, p) => s.Send(538, new JsonObject { ["state"] = BuyerOf(s.user).first_paid ? 2 : 0,
				["content"] = new JsonObject { ["money"] = first.money, ["rmb"] = first.rmb, ["coupon"] = first.coupon } }));
			On(554, (s, p) =>
			{
				JsonObject r = PaidResult(s.user, BuyerOf(s.user));
				r["result"] = orders.Values.All(o => o.user != s.user || o.paid || o.closed);
				s.Send(555, r);
			});
			On(517, (s, p) => s.Send(518, new JsonObject { ["items"] = new JsonArray(mall_goods.Select(g => (JsonNode)new JsonObject { ["id"] = g.id, ["name"] = g.name, ["price"] = g.price }).ToArray()) }));
			On(519, (s, p) =>
			{
				Goods g = mall_goods.FirstOrDefault(x => x.id == Str(p, "id"));
				if (g == null || s.user.money < g.price) { s.Send(520, new JsonObject { ["result"] = false }); return; }
				s.user.money -= g.price; s.user.speakers++;
				BuyerOf(s.user).history.Add(new JsonObject { ["order_id"] = "M" + (++next_order), ["name"] = g.name, ["buy_at"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm"), ["state"] = "ok" });
				s.Send(520, new JsonObject { ["result"] = true, ["user_money"] = Money(s.user) });
			});
			On(521, (s, p) => s.Send(522, new JsonObject { ["history"] = new JsonArray(BuyerOf(s.user).history.Select(h => h.DeepClone()).ToArray()) }));
		}

		static JsonNode Field(JsonNode p, string key) { return p is JsonObject ? p[key] : null; }

		static JsonObject PayItemOf(Goods g)
		{
			JsonObject o = PayItem(g.id, g.name, g.price, g.money);
			o["rmb"] = g.rmb; o["coupon"] = g.coupon; o["flag"] = g.flag; o["icon"] = g.category == 2 ? 1 : 0;
			return o;
		}

		Buyer Grant(User u, Goods g)
		{
			Buyer b = BuyerOf(u);
			u.money += g.money; u.rmb += g.rmb; u.coupon += g.coupon;
			if (g.id == "first_pay") b.first_paid = true;
			if (g.id.StartsWith("rich")) b.rich_due = (b.rich_due > DateTime.Now ? b.rich_due : DateTime.Now).AddMonths(g.id == "rich3" ? 6 : 1);
			b.charged += g.price;
			u.vip = vip_levels.Count(l => b.charged >= l);
			return b;
		}

		JsonObject PaidResult(User u, Buyer b)
		{
			JsonObject r = new JsonObject { ["result"] = true, ["user_money"] = Money(u) };
			return b == null ? r : VipState(u, r);
		}

		// The account's VIP level, the charge its next level needs and the rest to charge, its noble state: in game info and a paid result.
		JsonObject VipState(User u, JsonObject o)
		{
			Buyer b = BuyerOf(u);
			int next = u.vip < vip_levels.Length ? vip_levels[u.vip] : 0;
			o["e8_vip"] = u.vip; o["e8_vip_money"] = next; o["e8_vip_to_charge"] = next > 0 ? next - b.charged : 0;
			o["e8_rich"] = Rich(u) ? 1 : 0; o["e8_rich_due"] = Rich(u) ? b.rich_due.ToString("yyyy-MM-dd") : "";
			return o;
		}
	}
}
