using System.Linq;
using com.brabenor.game.fish;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The treasure game: a treasure map from the knapsack opens the server stand-in's treasure table ("game5").
	[Collection("game")]
	public class TreasureTests
	{
		static GameServer.User Me() { return Play.Server.accounts.Values.First(u => u.id == GlobalObject.instance.GetCurrentAccount().id); }
		static GameServer.Server.Bag Bag() { return Play.Server.BagOf(Me()); }
		static string Label(string path) { return Program.Find(path).GetComponent<UILabel>().text; }

		// The knapsack's map, its "go" button, then any key in the guide scene; the level's time is cut to 10 s.
		static void Open()
		{
			Play.ToLobby();
			lock (Play.Server.sync) Bag().items["CBTj"] = 1;
			Play.Click("btn_knapsack");
			Assert.True(Play.Until(() => Play.Screen().Contains("grid_good/item_0")));
			for (int i = 0; !Play.Screen().Contains("label_nam label=\"金之藏宝图\""); i++) Play.Click("grid_good/item_" + i + "/btn_select");
			Play.Click("view_knapsack/btn_get");
			Assert.True(Play.Until(() => Application.loadedLevelName == "GameGuide"), "the map did not open a table");
			lock (Play.Server.sync) Play.Server.treasure_tables[Me().id].level.Element("GameTime").SetAttributeValue("time", 10);
			Play.Key(KeyCode.Space);
			Assert.True(Play.Until(() => Application.loadedLevelName == "game5" && Play.Screen().Contains("player0/info_/name label=\"" + Me().nickname + "\"")), "not seated");
			Assert.Equal(0, Bag().items["CBTj"]);
		}

		// Back in the lobby: the money the game holds is the server's; the lobby's balance catches up when a panel closes.
		static void Settled()
		{
			Assert.True(Play.Until(Play.InLobby), "not back in the lobby");
			Assert.True(Play.Until(() => com.brabenor.ui.GlobalUI.instance.com.GetGameAssets().GetGameMoney().money == Me().money, 3));
			Play.Click("btn_knapsack");
			Assert.True(Play.Until(() => Play.Screen().Contains("view_knapsack/btn_close")));
			Play.Click("view_knapsack/btn_close");
			Assert.True(Play.Until(() => Play.Screen().Contains("MenuUIManager/money label=\"" + Me().money + "\"")));
		}

		[Fact]
		public void MapPlaysTheLevelToTheResult()
		{
			Open();
			long money = Me().money;
			int pearls = Bag().items["pea1"];
			var table = Play.Server.treasure_tables[Me().id];
			Play.Click("player0/info_/btn_manual_fire");
			Assert.True(Play.Until(() => FishManager.Instance.GetFishNum() > 0 && table.won > 0, 15), "nothing caught");
			Assert.True(Play.Until(() => Label("player0/info_/money") == table.won.ToString()));
			Assert.True(Play.Until(() => Play.Screen().Contains("treasure_box/box"), 15), "no box");
			Play.Click("treasure_box/box");
			Assert.True(Play.Until(() => Play.Screen().Contains("result/button"), 20), "no result");
			Assert.Equal(table.won.ToString(), Label("result/label_money"));
			Assert.Equal(money + table.won, Me().money);
			Assert.Equal(pearls + table.pearls, Bag().items["pea1"]);
			Play.Click("result/button");
			Settled();
		}

		[Fact]
		public void UnknownMapIsRefused()
		{
			Play.ToLobby();
			Menu.instance.OnTreasureGame("CBTx");
			Assert.True(Play.Until(() => Play.Screen().Contains("view_hint/label label=\"没有这张藏宝图\"")), "no error shown");
			Assert.True(Play.InLobby());
		}

		[Fact]
		public void LeavingEarlyKeepsTheCatches()
		{
			Open();
			long money = Me().money;
			var table = Play.Server.treasure_tables[Me().id];
			Play.Click("player0/info_/btn_manual_fire");
			Assert.True(Play.Until(() => table.won > 0, 15), "nothing caught");
			Play.Click("GameUIManager/btn_open_setting");
			Play.Click("GameUIManager/btn_back");
			Play.Click("select_prefab(Clone)/btn_ok");
			Settled();
			Assert.Equal(money + table.won, Me().money);
		}
	}
}
