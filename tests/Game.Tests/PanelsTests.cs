using System;
using System.Linq;
using com.brabenor.commonality;
using com.brabenor.game.fish;
using com.brabenor.ui;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The lobby's panels through their views and the game's commonality classes, against the server stand-in.
	[Collection("game")]
	public class PanelsTests
	{
		static GameServer.User Me() { return Play.Server.FindByToken(GlobalObject.instance.GetCurrentAccount().token); }
		static bool Has(string path) { try { Program.Find(path); return true; } catch (ArgumentException) { return false; } }
		static bool Shows(string text) { return Play.Screen().Contains("label=\"" + text + "\""); }
		static string Label(string path) { return Program.Find(path).GetComponent<UILabel>().text; }

		// A fresh guest: the saved accounts deleted on the switch screen, then entering makes one; past the guide unless it is wanted.
		static void NewGuest(bool guide = false)
		{
			Play.ToLogin();
			Play.Click("btn_switch");
			Assert.True(Play.Until(() =>
			{
				var row = Has("view_switch/grid_good") ? Program.Find("view_switch/grid_good").GetComponentsInChildren<UILabel>().FirstOrDefault(l => l.name == "label_id" && l.text != "") : null;
				if (row != null) { UICamera.Notify(row.transform.parent.Find("btn_delete").gameObject, "OnClick", null); Play.Wait(0.2f); }
				return row == null;
			}));
			Play.Click("view_switch/btn_close");
			Play.Click(Has("btn_enter_guest") ? "btn_enter_guest" : "btn_enter");
			Assert.True(Play.Until(Play.InLobby, 15));
			if (!guide) Play.EndGuide();
			Play.Wait(1);
		}

		// Clicks until the view answers: a view ignores clicks while its opening animation plays.
		static void Tap(string path, Func<bool> then)
		{
			Assert.True(Play.Until(() => { if (Has(path)) Play.Click(path); Play.Wait(0.2f); return then(); }), "no answer to " + path);
		}

		// Clicks the object under the shown row that holds a label with this text.
		static void ClickIn(string label, string button)
		{
			var row = UnityEngine.Object.FindObjectsOfType<UILabel>().First(l => l.gameObject.activeInHierarchy && l.text == label).transform.parent;
			UICamera.Notify(button == null ? row.gameObject : row.Find(button).gameObject, "OnClick", null);
			Play.Wait(0.1f);
		}

		[Fact]
		public void MailShowsTheUnreadCountAndCollectsTheAttachment()
		{
			NewGuest();
			long money = Me().money, rmb = Me().rmb;
			Assert.True(Play.Until(() => MenuUIManager.instance.flags.flag_mail.gameObject.activeSelf));
			Play.Click("MenuUIManager/btn_mail");
			Assert.True(Play.Until(() => Shows("欢迎礼包")));
			Tap("prefab_mail(Clone)/btn_get", () => Shows(" x5000") && Shows(" x10"));
			Tap("view_mail/btn_get", () => !Has("view_mail/btn_get"));
			Assert.Equal(money + 5000, Me().money);
			Assert.Equal(rmb + 10, Me().rmb);
			Tap("view_mail/btn_back", () => Has("view_mailbox/btn_close"));
			Assert.False(Has("prefab_mail(Clone)/btn_get"));
			Tap("view_mailbox/btn_close", () => !Has("view_mailbox/btn_close"));
			Assert.True(Play.Until(() => Play.Screen().Contains("MenuUIManager/money label=\"" + (money + 5000) + "\"") && !MenuUIManager.instance.flags.flag_mail.gameObject.activeSelf));
		}

		[Fact]
		public void TasksClaimOnlyFinishedOnesAndTheLivenessGift()
		{
			NewGuest();
			Me().money = 10000;
			long rmb = Me().rmb;
			Play.Click("MenuUIManager/btn_task");
			Assert.True(Play.Until(() => Shows("10000/15000")));
			ClickIn("金币达人", null);
			Assert.True(Play.Until(() => !Has("view_connecting")));
			Assert.Equal(10000, Me().money);
			Play.Click("view_task/m_closeBtn");
			// The mail's coins finish the task: the server's notice raises the lobby's task flag.
			Play.Click("MenuUIManager/btn_mail");
			Tap("prefab_mail(Clone)/btn_get", () => Has("view_mail/btn_get"));
			Tap("view_mail/btn_get", () => !Has("view_mail/btn_get"));
			Tap("view_mail/btn_close", () => !Has("view_mail/btn_close"));
			Assert.True(Play.Until(() => MenuUIManager.instance.flags.flag_task.gameObject.activeSelf));
			Play.Click("MenuUIManager/btn_task");
			Assert.True(Play.Until(() => Has("prefab_task(Clone)/m_okBtn")));
			ClickIn("金币达人", "m_okBtn");
			Assert.True(Play.Until(() => Me().money == 16000 && Me().rmb == rmb + 10));
			Assert.True(Play.Until(() => Shows("16000/50000") && Label("view_task/act_label") == "20"));
			// The 20 liveness opens the first chest; its gift comes with a tap.
			Play.Wait(0.5f);
			Assert.Equal(rmb + 10, Me().rmb);
			Play.Click("view_task/m_BtnBox0/Btn_apply");
			Assert.True(Play.Until(() => Me().rmb == rmb + 12));
			Play.Click("view_task/m_closeBtn");
		}

		[Fact]
		public void AttendanceSignsInOnceADayAndAVipPatchesAMissedDay()
		{
			NewGuest();
			long money = Me().money;
			Assert.True(Play.Until(() => Has("view_attendance/btn_sign") && Shows("累计签到1天")));
			Play.Click("view_attendance/btn_sign");
			Assert.True(Play.Until(() => !Has("view_attendance/btn_sign") && Me().money == money + 500));
			// Three days into the sign-in week, one signed, as a VIP: the next login offers a patch.
			Me().vip = 1;
			Play.Server.PanelOf(Me()).sign_start = DateTime.Today.AddDays(-2);
			Play.ToLogin();
			Play.Click("btn_enter");
			Assert.True(Play.Until(Play.InLobby, 15));
			Play.Wait(1);
			Assert.False(Has("view_attendance/btn_sign"));
			Tap("MenuUIManager/btn_attendance", () => Shows("已签到") && Has("view_attendance/btn_sign_repair"));
			Play.Click("view_attendance/btn_sign_repair");
			Assert.True(Play.Until(() => Me().signed_days == 2 && Me().money == money + 1500 && Shows("累计签到3天")));
			Play.Click("view_attendance/btn_close");
			Assert.True(Play.Until(() => !Has("view_attendance/btn_close")));
		}

		[Fact]
		public void RegularGiftCountsDownVipGiftAndReliefPay()
		{
			Play.ToLobby();
			long money = 0, rmb;
			var gifts = Play.Server.regular_gifts;
			Play.Server.regular_gifts = new[] { (2, 500), (600, 1000) };
			try
			{
				NewGuest();
				money = Me().money;
				// The regular gift, as the game's gift button opens it: claimable once its countdown ends.
				GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Gift_Reguar);
				Assert.True(Play.Until(() => Has("view_gift_regular_big/timer_text") && !Has("view_gift_regular_big/btn_get")));
				Tap("view_gift_regular_big/btn_get", () => Me().money == money + 500);
			}
			finally { Play.Server.regular_gifts = gifts; }
			Assert.True(Play.Until(() => Label("view_gift_regular_big/timer_text") != "00:00" && !Has("view_gift_regular_big/btn_get")));
			Tap("view_gift_regular_big/btn_close", () => !Has("view_gift_regular_big/btn_close"));
			// A VIP2 opening the panel as the start builds it finds level 2's page.
			Me().vip = 2;
			typeof(UIVIPBuyPanel).GetField("vip_max", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.SetValue(typeof(com.brabenor.commonality.inter.UICommonality).GetField("view_VIP", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(com.brabenor.commonality.inter.UICommonality.instance), 0);
			Play.ToLogin();
			Play.Click("btn_enter");
			Assert.True(Play.Until(Play.InLobby, 15));
			Play.Click("MenuUIManager/btn_vip");
			Assert.True(Play.Until(() => Shows("VIP2礼包")), Play.Screen());
			Tap("view_VIP/btn_close", () => !Has("view_VIP/btn_close"));
			// A VIP1 takes the level's gift once.
			Me().vip = 1;
			rmb = Me().rmb;
			Play.ToLogin();
			Play.Click("btn_enter");
			Assert.True(Play.Until(Play.InLobby, 15));
			Tap("MenuUIManager/btn_vip", () => Shows("VIP1礼包") && Program.Find("view_VIP/btn_get").GetComponent<UIButton>().isEnabled);
			Play.Click("view_VIP/btn_get");
			Assert.True(Play.Until(() => Me().money == money + 5500 && Me().rmb == rmb + 5 && !Has("view_VIP/btn_close")));
			Assert.Equal(1, Play.Server.PanelOf(Me()).vip_gifts[0]);
			// Relief: refused while there are coins, paid once broke.
			GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Relief);
			Play.Wait(0.5f);
			Assert.Equal(money + 5500, Me().money);
			Me().money = 200;
			GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Relief);
			Assert.True(Play.Until(() => GlobalUI.instance.GetGameAssets().GetGameMoney().money == 3200));
		}

		[Fact]
		public void TrumpetBroadcastsToTheRollScreenWhileThereAreSpeakers()
		{
			Play.ToLobby();
			Me().speakers = 1;
			// As the game's trumpet buttons open it.
			GlobalUI.instance.ShowTrumpet();
			Assert.True(Play.Until(() => Has("view_trumpet/btn_send")));
			Play.Type("view_trumpet/input", "大家好");
			Tap("view_trumpet/btn_send", () => Me().speakers == 0);
			string line = Me().nickname + ":大家好";
			// The roll screen has scrolled it by, and the trumpet panel lists it.
			Assert.True(Play.Until(() => EngineHost.AllObjects().Any(g => g.name == "label_text" && g.transform.parent.name == "roll_screen" && g.GetComponent<UILabel>().text.StartsWith(line))
				&& Play.Screen().Contains("view_chat/message(Clone)/label label=\"" + line)));
			Play.Click("view_trumpet/btn_send");
			Assert.True(Play.Until(() => Shows("喇叭数量不足")));
			Play.Click("view_trumpet/btn_close");
			Assert.True(Play.Until(() => !Has("view_trumpet/btn_close")));
		}

		[Fact]
		public void ProfileChangesNicknameAvatarPasswordAndBindsAMobile()
		{
			NewGuest();
			Tap("MenuUIManager/btn_info", () => Has("view_modify/btn_apply"));
			Tap("view_modify/sprite_icon/btn_select", () => Has("view_avatar/btn_close"));
			var icon = UnityEngine.Object.FindObjectsOfType<UISprite>().First(x => x.gameObject.activeInHierarchy && x.spriteName == "3" && x.transform.parent.name == "prefeb_avatar(Clone)");
			UICamera.Notify(icon.transform.parent.Find("btn_select").gameObject, "OnClick", null);
			Play.Type("view_modify/input_nickname", "渔夫");
			Tap("view_modify/btn_apply", () => !Has("view_modify/btn_apply"));
			Assert.True(Play.Until(() => Me().nickname == "渔夫" && Me().avatar == "3" && Play.Screen().Contains("MenuUIManager/name label=\"渔夫\"")));
			// The password: the server's and the saved account's.
			Tap("MenuUIManager/btn_info", () => Has("view_modify/btn_password"));
			Play.Click("view_modify/btn_password");
			Play.Type("view_password/input_password", "fish88");
			Play.Type("view_password/input_password_confirm", "fish88");
			Play.Click("view_password/btn_apply");
			string saved = System.IO.Path.Combine(Application.persistentDataPath, "account");
			Assert.True(Play.Until(() => Me().password == "fish88" && System.IO.File.ReadAllText(saved).Contains(Me().username + ",fish88,")));
			// The mobile, with the code the server sent to it.
			Play.Click("view_modify/btn_mobile");
			Play.Type("view_modify_bind/input_mobile", "13800138000");
			Play.Click("view_modify_bind/btn_verify");
			Assert.True(Play.Until(() => Play.Server.PanelOf(Me()).verify != null));
			Play.Type("view_modify_bind/input_verify", "000000");
			Play.Click("view_modify_bind/btn_apply");
			Assert.True(Play.Until(() => Shows("验证码错误")));
			Play.Type("view_modify_bind/input_verify", Play.Server.PanelOf(Me()).verify);
			Play.Click("view_modify_bind/btn_apply");
			Assert.True(Play.Until(() => Me().mobile == "13800138000" && GlobalObject.instance.GetCurrentAccount().mobile == "13800138000"));
			// Then the game tells of the account's upgrade.
			Assert.True(Play.Until(() => Play.Screen().Contains("view_hint_download/bg_sprite sprite=bg_accountup")));
			Tap("view_hint_download/btn_close", () => !Has("view_hint_download/btn_close"));
			if (Has("view_modify_bind/btn_close")) Play.Click("view_modify_bind/btn_close");
			Assert.True(Play.Until(() => !Has("view_modify_bind/btn_close") && !Has("view_modify/btn_close")));
		}

		[Fact]
		public void HelpFishTypesFeedbackOptionsAndContactUs()
		{
			Play.ToLobby();
			Tap("MenuUIManager/btn_help", () => Has("view_helpM/btn_set"));
			Tap("view_helpM/btn_fishtype", () => Has("view_fish_help/btn_close_fish_help"));
			Play.Click("view_fish_help/btn_close_fish_help");
			Tap("view_helpM/btn_feedback", () => Has("view_item_qrcode/btn_close"));
			Play.Click("view_item_qrcode/btn_close");
			Assert.False(Has("view_fish_help/btn_close_fish_help") || Has("view_item_qrcode/btn_close"));
			// Options: music and sounds off, then on again; each change is heard at once and saved on closing.
			var sound = GlobalObject.instance.sound;
			string options = System.IO.Path.Combine(Application.persistentDataPath, "options");
			foreach (var (from, to, volume) in new[] { ("on", "off", 0), ("off", "on", 100) })
			{
				Tap("view_helpM/btn_set", () => Has("view_option/btn_bgm_" + from));
				Tap("view_option/btn_bgm_" + from, () => Has("view_option/btn_bgm_" + to));
				Tap("view_option/btn_sfx_" + from, () => Has("view_option/btn_sfx_" + to));
				Assert.All(sound.GetComponents<AudioSource>(), s => Assert.Equal(volume / 100f, s.volume));
				Play.Click("view_option/btn_close");
				Assert.Equal(new byte[] { (byte)volume, (byte)volume, 1 }, System.IO.File.ReadAllBytes(options));
				Tap("MenuUIManager/btn_help", () => Has("view_helpM/btn_set"));
			}
			Play.Click("view_helpM/btn_close");
			// A VIP's lobby has the contact-us panel.
			Me().vip = 1;
			Play.ToLogin();
			Play.Click("btn_enter");
			Assert.True(Play.Until(Play.InLobby, 15));
			Tap("MenuUIManager/btn_contact_us", () => Has("view_contactus/btn_close"));
			Tap("view_contactus/btn_close", () => !Has("view_contactus/btn_close"));
		}

		[Fact]
		public void TutorialPromptShowsOnceAndTheFileRemembersIt()
		{
			NewGuest();
			// The noble lapsed yesterday, as the store stand-in keeps it: the next login's game info says so.
			var buyer = ((System.Collections.IDictionary)typeof(GameServer.Server).GetField("buyers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Play.Server))[Me().id];
			buyer.GetType().GetField("rich_due").SetValue(buyer, DateTime.Now.AddDays(-1));
			Play.ToLogin();
			Play.Click("btn_enter");
			Assert.True(Play.Until(() => Play.InLobby() && Has("view_attendance/btn_close")));
			// Closing the attendance panel prompts the lapsed noble, with the text and buttons of config_Tutorial, once.
			foreach (bool first in new[] { true, false })
			{
				Play.Click("view_attendance/btn_close");
				Assert.Equal(first, Play.Until(() => Shows("贵族已过期") && Shows("续费") && Shows("取消"), first ? 10 : 1));
				if (first) Play.Click("view_select/btn_text2");
				Assert.True(Play.Until(() => !Has("view_select/btn_text2")));
				Tap("MenuUIManager/btn_attendance", () => Has("view_attendance/btn_close"));
			}
			Play.Click("view_attendance/btn_close");
			// The prompt manager writes the shown prompts to the tutorial file when it goes, as at quitting; a new one reads them back.
			var tutorial = UnityEngine.Object.FindObjectOfType<com.brabenor.commonality.inter.TutorialUIManager>();
			Transform root = tutorial.transform.parent;
			UnityEngine.Object.DestroyImmediate(tutorial.gameObject);
			Assert.Equal("1", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "tutorial")).Split(',')[1]);
			com.brabenor.commonality.inter.TutorialUIManager.NE_TipOff = false;
			var go = new GameObject("TutorialUIManager");
			go.transform.SetParent(root, false);
			go.AddComponent<com.brabenor.commonality.inter.TutorialUIManager>();
			Assert.True(com.brabenor.commonality.inter.TutorialUIManager.NE_TipOff);
		}

		// A new player's guide from its start: the lobby's prompts lead into the practice room, where the guide's fish is locked
		// in rage and shot for the player; the server keeps the step, so the next session's guide goes on with the normal room.
		[Fact]
		public void NewPlayersGuideLeadsThroughThePracticeRoomAndGoesOnNextTime()
		{
			NewGuest(true);
			foreach (string prompt in new[] { "经典场", "欢迎来到捕鱼世界" })
			{
				Assert.True(Play.Until(() => Shows(prompt)), prompt);
				Play.Click("view_pointto/btn_close");
			}
			Assert.True(Play.Until(() => Application.loadedLevelName == "GameGuide"));
			Play.Key(KeyCode.Space);
			Assert.True(Play.Until(() => Shows("点击狂暴"), 20), "no guide fish");
			var fish = UnityEngine.Object.FindObjectsOfType<Fish>().Single(f => f.guide_fish != GuideType.None);
			Assert.Equal(GameInfo.Mode.ROOM_TYPE_PRACTISE, GlobalObject.instance.GameMode);
			Play.Click("view_pointto/btn_close");
			var me = PlayerManager.instance.CurrPlayer();
			Assert.True(Play.Until(() => Shows("使用狂暴") && me.IsLock() && me.IsRage()));
			Play.Click("view_pointto/btn_close");
			Assert.True(Play.Until(() => fish.status != Fish.Status.ACTIVE && Me().guide_state == (int)com.brabenor.commonality.protocol.PayloadGameInfo.NewBeeState.RageFishEnd), "the guide fish was not caught");
			Play.Click("GameUIManager/btn_open_setting");
			Play.Click("GameUIManager/btn_back");
			Play.Click("select_prefab(Clone)/btn_ok");
			Assert.True(Play.Until(Play.InLobby));
			Play.ToLogin();
			Play.Click("btn_enter");
			Assert.True(Play.Until(() => Shows("经典场")));
			Play.Click("view_pointto/btn_close");
			Assert.True(Play.Until(() => Shows("点击开炮")), "the guide did not go on with the normal room");
		}
	}
}
