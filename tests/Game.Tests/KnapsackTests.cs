using System;
using System.Linq;
using System.Text.RegularExpressions;
using com.brabenor.commonality;
using com.brabenor.commonality.inter;
using com.brabenor.ui;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The knapsack and the turrets from the lobby against the server stand-in, which keeps each user's bag, turrets and rank.
	[Collection("game")]
	public class KnapsackTests
	{
		static GameServer.User Me() { return Play.Server.accounts.Values.First(u => u.id == GlobalObject.instance.GetCurrentAccount().id); }
		static GameMoney Money() { return GlobalUI.instance.GetGameAssets().GetGameMoney(); }
		static string Hint() { return Program.Find("view_hint/label").GetComponent<UILabel>().text; }
		static void Ok() { Play.Click("select_prefab(Clone)/btn_ok"); }
		static bool Try(Func<bool> f) { try { return f(); } catch (Exception) { return false; } }

		// The count the knapsack's grid shows for an item (a hidden count is none).
		static KnapsackItem Item(string id, bool chip) { return UnityEngine.Object.FindObjectsOfType<KnapsackItem>().First(i => i.gameObject.activeInHierarchy && i.name.StartsWith("item_") && i.GetIteminfo?.id == id && i.GetIteminfo.type == KnapsackType.Chip == chip); }
		static int Shown(string id, bool chip = false) { var l = Item(id, chip).transform.Find("label_num"); return l.gameObject.activeSelf ? int.Parse(l.GetComponent<UILabel>().text) : 0; }

		static void Select(string id, bool chip = false) { Play.Wait(0.1f); UICamera.Notify(Item(id, chip).transform.Find("btn_select").gameObject, "OnClick", null); }

		// Selects an item, clicks an action (confirming its dialog) and waits until the grid shows the item's count changed by change.
		static void Act(string id, string button, int change, bool confirm = false, bool chip = false)
		{
			int before = Shown(id, chip);
			Select(id, chip);
			Play.Click("view_knapsack/" + button);
			if (confirm) Ok();
			Assert.True(Play.Until(() => Shown(id, chip) == before + change), id + " " + button);
			Assert.Equal(Play.Server.BagOf(Me()).items[id + (chip ? "*" : "")], Shown(id, chip));
			Assert.True(Play.Until(() => Money().money == Me().money && Money().rmb == Me().rmb));
		}

		[Fact]
		public void KnapsackShowsTheBagAndEachActionChangesItAndTheMoney()
		{
			Play.ToLobby();
			var bag = Play.Server.BagOf(Me());
			Play.Click("btn_knapsack");
			Assert.True(Play.Until(() => Try(() => bag.items.All(kv => Shown(kv.Key.TrimEnd('*'), kv.Key.EndsWith("*")) == kv.Value))));
			Act("pea1", "btn_buy_pea", 1, true);
			Act("pea1", "btn_sell_pea", -1, true);
			long money = Me().money;
			Act("box1", "btn_use", -1);
			Assert.Equal(money + 5000, Me().money);
			Act("wep1", "btn_use", -1);
			Act("rch1", "btn_use", -1);
			var ext = GlobalUI.instance.com.GetGameInfo().ext_config;
			Assert.Equal(1, ext.e8_rich);
			Assert.Equal("贵族延长至" + ext.e8_rich_due, Hint());
			int chips = new[] { "gemr", "gemy", "gemg" }.Sum(g => Shown(g, true));
			Act("sht1", "btn_identify", -1, true);
			Assert.True(Play.Until(() => new[] { "gemr", "gemy", "gemg" }.Sum(g => Shown(g, true)) == chips + 1));
			Play.Click("view_identify/btn_close");
			int gems = Shown("gemr");
			Act("gemr", "btn_compound", -5, false, true);
			Assert.Equal(gems + 1, Shown("gemr"));
			Act("horn", "btn_buy_item", 1, true);
			// Giving: an unknown user id shows the server's error; a known one moves the item to that user's bag.
			Select("pea5");
			Play.Click("view_knapsack/btn_send");
			Play.Type("view_send/input_user_id", "999999");
			Assert.True(Play.Until(() => Hint() == "用户不存在"));
			var friend = new GameServer.User { id = 999998, username = "friend" + Me().id, nickname = "friend" };
			lock (Play.Server.sync) Play.Server.accounts[friend.username] = friend;
			int pea5 = Shown("pea5");
			Play.Type("view_send/input_user_id", "999998");
			Assert.True(Play.Until(() => Program.Find("view_send/label_nick_name").GetComponent<UILabel>().text == "friend"));
			Play.Click("view_send/btn_send");
			Assert.True(Play.Until(() => Shown("pea5") == pea5 - 1));
			Assert.Equal(1, Play.Server.BagOf(friend).items["pea5"] - 2);
			Play.Click("view_knapsack/btn_close");
			Assert.True(Play.Until(() => Play.Screen().Contains("MenuUIManager/money label=\"" + Me().money + "\"")));
			Assert.Contains("MenuUIManager/rmb label=\"" + Me().rmb + "\"", Play.Screen());
		}

		static string Turret(int i, string part) { return "view_turret/postion_turrets" + i + "/prefab_turret(Clone)/" + part; }
		static bool Showing(string path) { return Try(() => Program.Find(path) != null); }

		[Fact]
		public void TurretsAreBoughtEquippedAndRankedUp()
		{
			Play.ToLobby();
			var me = Me();
			var bag = Play.Server.BagOf(me);
			lock (Play.Server.sync) me.rmb = 100;
			GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Sync_Money);
			Assert.True(Play.Until(() => Money().rmb == 100));
			Play.Click("btn_turret");
			Assert.True(Play.Until(() => Showing(Turret(5, "label_price"))));
			Play.Wait(0.1f);
			Assert.Equal("100", Program.Find(Turret(5, "label_price")).GetComponent<UILabel>().text);
			// The info screen of an unowned turret buys it; a first purchase equips it.
			Play.Click(Turret(1, "btn_select"));
			Assert.True(Play.Until(() => Try(() => Program.Find("view_info/label_desc").GetComponent<UILabel>().text == "火焰炮\n伤害提升")));
			Play.Click("view_info/btn_buy");
			Ok();
			Assert.True(Play.Until(() => Showing(Turret(1, "btn_unequip")) && Showing(Turret(0, "btn_equip")) && bag.equip == 2));
			Assert.Equal(1, bag.turret[1]);
			Assert.Equal("80", Program.Find("view_turret/ui_info/label_user_diamond").GetComponent<UILabel>().text);
			Play.Click("view_info/btn_close");
			Play.Click(Turret(0, "btn_equip"));
			Assert.True(Play.Until(() => Showing(Turret(0, "btn_unequip")) && bag.equip == 1));
			// The diamonds went elsewhere meanwhile: the server refuses and the game says so.
			lock (Play.Server.sync) me.rmb = 5;
			Play.Click(Turret(2, "btn_buy"));
			Ok();
			Assert.True(Play.Until(() => Showing("singe_prefab(Clone)/label_message")));
			Assert.Equal("购买失败", Program.Find("singe_prefab(Clone)/label_message").GetComponent<UILabel>().text);
			Play.Click("singe_prefab(Clone)/btn_click");
			// The rank: its needs, then the upgrade.
			int rank = bag.rank;
			lock (Play.Server.sync) { me.rmb = 100; foreach (var g in new[] { "gemr", "gemy", "gemg" }) bag.items[g] = rank; }
			Play.Click("view_turret/btn_rank_up");
			Assert.True(Play.Until(() => bag.rank == rank + 1 && Program.Find("view_turret/label_turret_mul").GetComponent<UILabel>().text == (rank + 1) * 1000 + "倍 升至 " + (rank + 2) * 1000 + "倍"));
			Assert.Equal((rank + 1) * 1000, GlobalUI.instance.com.GetGameInfo().ext_config.pao_mul);
			Play.Click("view_turret/btn_close");
			Assert.True(Play.Until(() => !Showing("view_turret/btn_close")));
		}

		// The miracle card from the arcade panel: with no coupons the normal deck's draw is refused; the gold deck's five cards
		// dealt, one picked; the draw (629/630) charges its 30 diamonds, turns the others and shows the reward won, which the
		// server added; closing shows the synced money in the lobby.
		[Fact]
		public void MiracleCardRefusesADrawNotPaidForAndAGoldDrawShowsTheRewardAndSyncsTheMoney()
		{
			Play.ToLobby();
			var me = Me();
			lock (Play.Server.sync) { me.coupon = 0; me.rmb = 100; }
			Play.ToLogin();
			Play.ToLobby();	// the client takes the balances at login
			Play.Click("btn_dianwan");
			Play.Click("btn_miracle");
			Assert.True(Play.Until(() => Showing("view_miracle/sprite_hint") && Showing("postion_cards4/prefab_card_f(Clone)/btn_click")));
			Play.Click("postion_cards2/prefab_card(Clone)/btn_click");
			Assert.True(Play.Until(() => Play.Screen().Contains("singe_prefab(Clone)/label_message label=\"奖券不足\"")), Play.Screen());
			Play.Click("singe_prefab(Clone)/btn_click");
			Assert.Equal(0, me.coupon);
			Play.Click("view_miracle/btn_change");
			Assert.True(Play.Until(() => Play.Screen().Contains("view_miracle/label_cost label=\"30钻石\"") && Showing("postion_cards4/prefab_card_f(Clone)/btn_click")), Play.Screen());
			long[] before = { me.money, me.coupon, me.rmb - 30 };
			Play.Click("postion_cards2/prefab_card(Clone)/btn_click");
			Assert.True(Play.Until(() => Play.Screen().Contains("transform_card_get/prefab_bouns(Clone)/label_number")));
			long won = new[] { me.money, me.coupon, me.rmb }.Zip(before, (a, b) => a - b).Single(d => d != 0);
			Assert.Contains("transform_card_get/prefab_bouns(Clone)/label_number label=\"" + won.GetCoinText(false) + "\"", Play.Screen());
			Assert.True(Play.Until(() => Regex.Matches(Play.Screen(), "prefab_card(_f)?\\(Clone\\)/bouns/label_number").Count == 4));
			Assert.True(Play.Until(() => Showing("view_miracle/sprite_hint"), 15));
			Play.Click("view_miracle/btn_close");
			Assert.True(Play.Until(() => Play.Screen().Contains("MenuUIManager/money label=\"" + me.money + "\"") && Play.Screen().Contains("MenuUIManager/coupon label=\"" + me.coupon + "\"")));
			Assert.True(Showing("view_homebtn/btn_dianwan"));
		}
	}
}
