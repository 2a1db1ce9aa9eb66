using System;
using System.Linq;
using com.brabenor.game.fish;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The fish shooting game played through the lobby, the real scenes and the server stand-in's tables.
	[Collection("game")]
	public class FishGameTests
	{
		static string Label(string path) { return Program.Find(path).GetComponent<UILabel>().text; }
		static int Money() { return int.Parse(Label("player0/info_/money")); }
		static GameServer.User Me() { return Play.Server.accounts.Values.First(u => u.id == GlobalObject.instance.GetCurrentAccount().id); }
		static bool InGame() { return Application.loadedLevelName == "game" && PlayerManager.instance.MECHAIRID >= 0; }
		static GameObject[] Bullets() { return EngineHost.AllObjects().Where(g => g.name == "bullet_Pre(Clone)" && g.activeInHierarchy).ToArray(); }
		static void Tap(Vector3 at) { EngineHost.Click(at.x, at.y); Play.Wait(0.25f); }

		// A room button of the classic lobby (gbs0 practice .. gbs3 ten-thousand), then any key in the guide scene.
		static void Enter(string room)
		{
			Play.ToLobby();
			if (!Play.Screen().Contains("select_btn/gbs0")) Play.Click("btn_jingdian");
			Play.Click(room);
			Assert.True(Play.Until(() => Application.loadedLevelName == "GameGuide"), Play.Screen());
			Play.Key(KeyCode.Space);
			Assert.True(Play.Until(InGame), "the table info did not seat the player");
		}

		// Fires at the first fish on screen until the server catches one and the money rises.
		static void CatchOne()
		{
			int low = Money();
			for (int i = 0; i < 200 && Money() <= low; i++)
			{
				low = Math.Min(low, Money());
				Fish fish = FishManager.Instance.GetFish();
				if (fish != null) Tap(fish.transform.localPosition); else Play.Wait(0.25f);
			}
			Assert.True(Money() > low, "no catch");
		}

		static void Leave()
		{
			Play.Click("GameUIManager/btn_open_setting");
			Play.Click("GameUIManager/btn_back");
			Play.Click("select_prefab(Clone)/btn_ok");
			Assert.True(Play.Until(Play.InLobby), "not back in the lobby");
		}

		[Fact]
		public void EntryRulesAndSeat()
		{
			Enter("gbs1");
			Assert.Equal(Me().nickname, Label("player0/info_/name"));
			Assert.Equal(Me().money.ToString(), Label("player0/info_/money"));
			lock (Play.Server.sync) Me().money = 60000;
			CatchOne();
			Leave();
			Play.Click("btn_jingdian");
			Play.Click("gbs0");
			Play.Wait(1);
			Assert.Equal("Menu", Application.loadedLevelName);
			Assert.Contains("不能进入新手场", Play.Screen());
			Play.Click("singe_prefab(Clone)/btn_click");
			Play.Click("gbs3");
			Assert.True(Play.Until(() => Play.Screen().Contains("TutorialUIManager/view_select/explain_text")), "no VIP prompt");
			Assert.Equal("Menu", Application.loadedLevelName);
			Play.Click("view_select/btn_text2");
			Play.Click("view_VIP/btn_close");
		}

		[Fact]
		public void FishAppearAndSwim()
		{
			Enter("gbs1");
			Assert.True(Play.Until(() => FishManager.Instance.GetFish() != null));
			Fish fish = FishManager.Instance.GetFish();
			Vector2 at = fish.position;
			Assert.True(fish.gameObject.activeInHierarchy && fish.GetComponentInParent<FishManager>() == FishManager.Instance);
			Play.Wait(0.5f);
			Assert.NotEqual(at, fish.position);
			Leave();
		}

		[Fact]
		public void FireHitCatchAndGunLevel()
		{
			Enter("gbs1");
			string level = Label("player0/turret_/turret_level_");
			Play.Click(level == "100" ? "player0/add_turret_level" : "player0/minus_turret_level");
			int cost = int.Parse(Label("player0/turret_/turret_level_"));
			Assert.NotEqual(level, cost.ToString());
			Assert.Contains(cost, GameScene.CURR_ROOM_TYPE_GUNS_LIST);
			int before = Money();
			Tap(new Vector3(640, 500));
			Assert.Equal(before - cost, Money());
			Vector3 flies = Bullets().Single().transform.localPosition;
			Play.Wait(0.1f);
			Assert.NotEqual(flies, Bullets().Single().transform.localPosition);
			Assert.True(Play.Until(() => Me().money == before - cost, 2));
			CatchOne();
			Play.Wait(2);
			Assert.Equal(Me().money, (long)Money());
			Leave();
		}

		[Fact]
		public void AutoFireLockAndSkills()
		{
			Enter("gbs1");
			Player me = PlayerManager.instance.CurrPlayer();
			Play.Click("player0/info_/btn_manual_fire");
			Assert.True(me.IsAuto());
			Assert.True(Play.Until(() => Bullets().Length >= 2, 3));
			Play.Click("player0/info_/btn_auto_fire");
			Assert.False(me.IsAuto());
			Assert.True(Play.Until(() => FishManager.Instance.GetFish() != null));
			Play.Click("lock_item/btn_lock");
			Assert.True(Play.Until(() => Label("lock_item/num_label") == "2" && me.IsLock(), 3));
			Play.Click("frozen_item/btn_lock");
			Assert.True(Play.Until(() => Label("frozen_item/num_label") == "2", 3));
			Play.Click("rage_item/btn_lock");
			Assert.Contains("VIP3", Play.Screen());
			Play.Click("singe_prefab(Clone)/btn_close");
			Leave();
		}

		// The server's scene change (its table's 170th tick, brought forward) clears the fish; the formation's fish all come
		// under the ids it sent, and one shot pays.
		[Fact]
		public void SceneChangeBringsTheFormation()
		{
			Enter("gbs1");
			Assert.True(Play.Until(() => FishManager.Instance.GetFish() != null));
			int old = FishManager.Instance.GetFish().fish_id_hash, low = Money();
			GameServer.Server.FishTable table;
			lock (Play.Server.sync) { table = Play.Server.fish_tables.Values.Single(t => t.s.user == Me()); table.ticks = 169; }
			Assert.True(Play.Until(() => { lock (Play.Server.sync) return table.ticks >= 170; }, 3));
			string[] ids;
			lock (Play.Server.sync) ids = table.fish.Keys.ToArray();
			Assert.True(Play.Until(() => ids.Any(id => FishManager.Instance.GetFish(id.GetHashCode()) != null)), "no formation");
			Assert.Equal(FishManager.Instance.GetFishNum(), ids.Count(id => FishManager.Instance.GetFish(id.GetHashCode()) != null));
			Func<Fish> formation = () => ids.Select(id => FishManager.Instance.GetFish(id.GetHashCode())).FirstOrDefault(f => f != null && MyMath.InsideScreen(f.position) && f.status == Fish.Status.ACTIVE);
			Assert.True(Play.Until(() => formation() != null, 20), "no formation fish");
			Assert.Null(FishManager.Instance.GetFish(old));
			for (int i = 0; i < 200 && Money() <= low; i++)
			{
				low = Math.Min(low, Money());
				if (formation() != null) Tap(formation().transform.localPosition); else Play.Wait(0.25f);
			}
			Assert.True(Money() > low, "no formation fish paid");
			Leave();
		}

		[Fact]
		public void LeaveSyncsMoney()
		{
			Enter("gbs1");
			Tap(new Vector3(640, 500));
			Assert.True(Play.Until(() => Me().money == Money(), 2));
			Leave();
			Assert.True(Play.Until(() => com.brabenor.ui.GlobalUI.instance.com.GetGameAssets().GetGameMoney().money == Me().money, 3));
			Assert.Contains("MenuUIManager/money label=\"" + Me().money + "\"", Play.Screen());
		}

		[Fact]
		public void PearlTableThroughTheHorn()
		{
			Play.ToLobby();
			lock (Play.Server.sync) Play.Server.BagOf(Me()).items["horn"] = 1;
			Play.Click("btn_knapsack");
			Assert.True(Play.Until(() => Play.Screen().Contains("grid_good/item_0")));
			for (int i = 0; !Play.Screen().Contains("label_nam label=\"大喇叭\""); i++) Play.Click("grid_good/item_" + i + "/btn_select");
			int pearls = Play.Server.BagOf(Me()).items["pea1"];
			Play.Click("view_knapsack/btn_horn");
			Assert.True(Play.Until(() => Application.loadedLevelName == "GameGuide"));
			Play.Key(KeyCode.Space);
			Assert.True(Play.Until(() => Application.loadedLevelName == "pearl_table" && FishManager.Instance.GetFish() != null, 15));
			Assert.Equal(0, Play.Server.BagOf(Me()).items["horn"]);
			Play.Click("lock_item/btn_lock");
			Assert.True(Play.Until(() => PlayerManager.instance.CurrPlayer().IsLock()));
			Tap(FishManager.Instance.GetFish("BS".GetHashCode()).transform.localPosition);
			Assert.True(Play.Until(() => Play.Screen().Contains("result_ui/go/goods0/num"), 40), "no result window");
			Assert.True(Play.Server.BagOf(Me()).items["pea1"] > pearls);
			Assert.True(Play.Until(() => Play.Screen().Contains("result_ui/button")));
			Play.Click("result_ui/button");
			Assert.True(Play.Until(Play.InLobby), "not back in the lobby");
		}
	}
}
