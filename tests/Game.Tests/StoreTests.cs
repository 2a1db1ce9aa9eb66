/*
 * Drives the lobby's store, VIP, noble, first-gift and platform-login buttons through Play and
 * checks both the labels on screen and the server's accounts and orders, read under
 * Play.Server.sync. Balances are read off MenuUIManager labels, while orders and money come from
 * the server's records for the current account. JavaSdk.PayAnswersPaid is switched on only inside
 * try/finally, so later tests see unpaid answers again.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The store and the pay flow from the lobby against the server stand-in: the billing stand-in (JavaSdk) answers unpaid
	// unless a test sets it to paid; the server settles only an order reported paid with its receipt.
	[Collection("game")]
	public class StoreTests
	{
		// A balance as the lobby shows it: "money", "rmb" or "coupon".
		static int Shown(string what)
		{
			// Takes the first non-empty label with this name under MenuUIManager; int.Parse throws
			// if its text is not a number.
			return int.Parse(Object.FindObjectsOfType<UILabel>().First(l => l.name == what && l.text != "" && l.transform.parent.name == "MenuUIManager").text);
		}
		static GameServer.User Me() { return Play.Server.accounts.Values.First(u => u.id == GlobalObject.instance.GetCurrentAccount().id); }
		/// <summary>
		/// LastOrDefault gives null when the player has no order yet, which is why some callers use
		/// ?. on it.
		/// </summary>
		static GameServer.Server.Order LastOrder() { lock (Play.Server.sync) return Play.Server.orders.Values.LastOrDefault(o => o.user == Me()); }
		static bool Hint(string text) { return Play.Screen().Contains("view_hint/label label=\"" + text + "\""); }
		/// <summary>
		/// Throws if order_cache has not been written yet.
		/// </summary>
		static string OrderCache() { return File.ReadAllText(Path.Combine(Application.persistentDataPath, "order_cache")); }

		// A click on a button of the shown row that has a label with this text (once the row has started).
		static void ClickIn(string label, string button)
		{
			Play.Wait(0.1f);
			// The row is the parent of the first active label with this text; the 0.1 s waits on
			// each side let the view settle before and after the click.
			var row = Object.FindObjectsOfType<UILabel>().First(l => l.gameObject.activeInHierarchy && l.text == label).transform.parent;
			UICamera.Notify(row.Find(button).gameObject, "OnClick", null);
			Play.Wait(0.1f);
		}

		static void OpenStore(string button, string item)
		{
			Play.ToLobby();
			Play.Click(button);
			Assert.True(Play.Until(() => Play.Screen().Contains("label=\"" + item + "\"")), Play.Screen());
		}

		/// <summary>
		/// Waits 0.5 s even when the view has no close button.
		/// </summary>
		static void Close(string view) { if (Play.Screen().Contains(view + "/btn_close")) Play.Click(view + "/btn_close"); Play.Wait(0.5f); }

		[Fact]
		public void StoreListsMoneyAndRmbItems()
		{
			OpenStore("btn_charge_money", "6万金币");
			Assert.Contains("label_title label=\"33万金币\"", Play.Screen());
			Assert.Contains("label_price label=\"98\"", Play.Screen());
			Close("view_store");
			OpenStore("btn_charge_rmb", "60钻石");
			Assert.Contains("label_title label=\"330钻石\"", Play.Screen());
			Close("view_store");
		}

		[Fact]
		public void UnpaidPurchaseFailsAndPaidOneAddsCoins()
		{
			OpenStore("btn_charge_money", "6万金币");
			int coins = Shown("money");
			ClickIn("6万金币", "btn_buy");
			Assert.True(Play.Until(() => Hint("支付失败")), Play.Screen());
			// An unpaid purchase still leaves an order, but closed and not paid, and neither the
			// shown nor the server balance changes.
			Assert.True(LastOrder().closed && !LastOrder().paid);
			Assert.Equal(coins, Shown("money"));
			Assert.Equal(coins, Me().money);
			Close("view_store");

			UnityEngine.JavaSdk.PayAnswersPaid = true;
			try
			{
				OpenStore("btn_charge_money", "6万金币");
				ClickIn("6万金币", "btn_buy");
				// Waits until the order is either settled or cached as its id followed by a comma.
				Assert.True(Play.Until(() => LastOrder().paid || OrderCache().Contains(LastOrder().id + ",")));
				// Settlement must also drop the id from the cache, so the order is not reported
				// again.
				Assert.True(Play.Until(() => LastOrder().paid && !OrderCache().Contains(LastOrder().id)), OrderCache());
				Assert.Equal(coins + 60000, Me().money);
				Assert.True(Play.Until(() => Shown("money") == coins + 60000, 15), Play.Screen());
			}
			finally { UnityEngine.JavaSdk.PayAnswersPaid = false; Close("view_store"); }
		}

		[Fact]
		public void ExchangeWithCoupons()
		{
			OpenStore("btn_charge_money", "6万金币");
			lock (Play.Server.sync) Me().coupon = 5;
			// Opens the tab whose button sits under the fourth child of root_tap.
			UICamera.Notify(Program.Find("view_store/root_tap").transform.GetChild(3).Find("btn_tap").gameObject, "OnClick", null);
			Assert.True(Play.Until(() => Play.Screen().Contains("label_title label=\"1万金币\"")), Play.Screen());
			int coins = Shown("money");
			ClickIn("1万金币", "btn_buy");
			// Five coupons are not enough, and a failed exchange leaves them untouched.
			Assert.True(Play.Until(() => Hint("支付失败")), Play.Screen());
			Assert.Equal(5, Me().coupon);

			lock (Play.Server.sync) Me().coupon = 25;
			ClickIn("1万金币", "btn_buy");
			Assert.True(Play.Until(() => Hint("支付成功")), Play.Screen());
			// 25 minus 15 shows this exchange costs 10 coupons for 10000 coins.
			Assert.Equal(15, Me().coupon);
			Assert.Equal(coins + 10000, Me().money);
			Assert.True(Play.Until(() => Shown("coupon") == 15 && Shown("money") == coins + 10000, 15), Play.Screen());
			Close("view_store");
		}

		[Fact]
		public void VipOpensTheStoreNobleAndFirstGiftGoThroughPay()
		{
			Play.ToLobby();
			Play.Click("btn_vip");
			Play.Click("view_VIP/btn_pay");
			Assert.True(Play.Until(() => Play.Screen().Contains("label_title label=\"6万金币\"")), Play.Screen());
			Close("view_store");

			Play.Click("btn_guizu");
			Play.Click("view_guizu_buy/btn_buy");
			// The noble purchase goes through pay as goods "rich3" and, unpaid, ends closed with
			// the failure hint.
			Assert.True(Play.Until(() => LastOrder()?.goods.id == "rich3" && LastOrder().closed && Hint("支付失败")), Play.Screen());
			Close("view_guizu_buy");

			Play.Click("btn_firstpay");
			Play.Click("view_first_gift/btn_pay");
			Assert.True(Play.Until(() => LastOrder()?.goods.id == "first_pay" && LastOrder().closed), Play.Screen());
			Assert.False(LastOrder().paid);
			Close("view_first_gift");
		}

		[Fact]
		public void ThirdPartyLoginReachesTheLobby()
		{
			Play.ToLogin();
			Play.Click("btn_platform");
			Assert.True(Play.Until(Play.InLobby, 15), Play.Screen());
			Assert.Contains("MenuUIManager/name label=\"yj_player\"", Play.Screen());
			// A platform login creates an account whose username starts with "agent:".
			Assert.StartsWith("agent:", Me().username);
		}
	}
}
