using System;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using com.brabenor.account;
using com.brabenor.game.slot.game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The slot machine, from the lobby's arcade panel: spins the server stand-in draws and pays, too little money, leaving.
	[Collection("game")]
	public class SlotTests
	{
		static GameServer.User Enter()
		{
			Play.ToLobby();
			Play.Click("btn_dianwan");
			Play.Click("btn_slot");
			Assert.True(Play.Until(() => Application.loadedLevelName == "SlotMachine" && Shown("BtnSpin") && Coins() != ""), "the slot machine did not open");
			var account = (GameAccount)typeof(GlobalObject).GetMethod("GetCurrentAccount", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(GlobalObject.instance, null);
			return Play.Server.accounts.Values.First(u => u.id == account.id);
		}

		static bool Shown(string name) { try { return Program.Find(name) != null; } catch (ArgumentException) { return false; } }
		static string Coins() { return Shown("SlotCoinUI/now_coin_label") ? Program.Find("SlotCoinUI/now_coin_label").GetComponent<UILabel>().text : ""; }

		// Spins and waits until the reels have stopped and the win, if any, is offered.
		static void Spin()
		{
			var before = SlotData.Instance.GetSetSlotResult;
			Play.Click("BtnSpin");
			Assert.True(Play.Until(() => SlotData.Instance.GetSetSlotResult != before && (Shown("BtnSpin") || Shown("BtnDefen")), 20), "the spin did not end");
		}

		static void Leave()
		{
			Play.Click("BackBtn");
			Play.Click("select_prefab(Clone)/btn_ok");
			Assert.True(Play.Until(() => Play.InLobby() && Shown("btn_dianwan")), "not back in the lobby");
		}

		[Fact]
		public void BetAndSpinsShowTheDrawAndMoveTheCoins()
		{
			var user = Enter();
			if (user.money < 20000) user.money = 20000;
			Play.Server.slot_random = new System.Random(7);
			Play.Click("bet_mul_now_btn");
			Play.Click("bet_mul_btn1");
			Assert.Contains("bet_mul_sum_label label=\"1800\"", Play.Screen());	// 9 lines × 200
			for (int spin = 0; spin < 3; spin++)
			{
				long before = user.money, shown = long.Parse(Coins());
				Spin();
				JsonObject r = Play.Server.slot_last[user.id];
				int[] t = ((string)r["type_array_string"]).Split(',').Select(int.Parse).ToArray();
				string screen = Play.Screen();
				for (int i = 0; i < 15; i++)
					Assert.Matches(new Regex("column" + i / 3 + "/tile" + i % 3 + "/sprite(_gray)? sprite=result_" + t[i] + "(_1)?$", RegexOptions.Multiline), screen);
				int got = (int)r["player_money_got"];
				Assert.Equal(before - 1800 + got, user.money);
				Assert.Equal(user.money, (int)r["money_new"]);
				Assert.Equal((shown - 1800).ToString(), Coins());
				if (got > 0)
				{
					Play.Click("BtnDefen");
					Assert.True(Play.Until(() => Shown("BtnSpin") && Coins() == user.money.ToString(), 5));
				}
			}
			Leave();
		}

		[Fact]
		public void SpinWithTooLittleMoneyShowsTheError()
		{
			var user = Enter();
			long money = user.money;
			user.money = 800;
			Play.Click("BtnSpin");
			Assert.True(Play.Until(() => Play.Screen().Contains("label=\"金币不足\"")), "no error shown");
			Assert.Equal(800, user.money);
			Assert.True(Shown("BtnSpin"));
			user.money = money;
			Leave();
		}

		[Fact]
		public void LeavingReturnsToTheLobby()
		{
			var user = Enter();
			if (user.money < 900) user.money = 900;
			Spin();
			Assert.NotEmpty(Play.Server.slot_sessions);
			if (Shown("BtnDefen")) Play.Click("BtnDefen");
			Leave();
			Assert.True(Play.Until(() => Play.Server.slot_sessions.Count == 0, 3), "the server did not see the slot left (2002)");
			// Back from a game, a player who never paid is still offered the first gift, with its pay button.
			Assert.True(Play.Until(() => Shown("btn_firstpay")), Play.Screen());
			Play.Click("btn_firstpay");
			Assert.True(Play.Until(() => Shown("view_first_gift/btn_pay")), Play.Screen());
			Play.Click("view_first_gift/btn_close");
		}
	}
}
