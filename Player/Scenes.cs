// The game's scenes, which a Unity project keeps as scene files: each builder makes the scene's root objects,
// links their serialized references and sets the values that decide behaviour, then wakes them.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using com.brabenor.account;
using com.brabenor.commonality;
using com.brabenor.commonality.inter;
using com.brabenor.game.fish;
using com.brabenor.game.slot.game;
using com.brabenor.game.slot.ui;
using com.brabenor.niuniu.common;
using com.brabenor.niuniu.common.ui;
using com.brabenor.niuniu.game4;
using com.brabenor.platform;
using com.brabenor.socket;
using com.brabenor.tool;
using com.brabenor.ui;

public static class Scenes
{
	public const string Bootstrap = "Global";
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	static readonly Type[] Fish = { typeof(GameUIManager), typeof(GameMap), typeof(FishManager), typeof(BulletManager), typeof(CoinMngr), typeof(ScoreManager),
		typeof(JettonManager), typeof(DropGiftManager), typeof(TimerManager), typeof(DantouEffect), typeof(GameGuideManager), typeof(PlayerManager), typeof(SceneFishManager) };

	// The number of scene objects a view's array holds in the scene file, where the code counts on it.
	static readonly System.Collections.Generic.Dictionary<string, int> Arrays = new System.Collections.Generic.Dictionary<string, int>
	{
		{ "TurretRankUIView.postion_turrets", 7 },
		{ "MiracleCardUIView.postion_cards", 5 }, { "MiracleCardUIView.postion_tens", 2 },
		{ "TurretRankUIView.go_equip", 6 }, { "TurretRankUIView.go_activity", 6 }, { "TurretRankUIView.go_activity2", 6 },
		{ "UISelectGameButtonView.gbs", 4 },
		{ "UISelectRaceButtonView.gbs", 3 }, { "UIGameButton.col_sprs", 1 }, { "RewardUIView.reward_lists", 3 }, { "RewardAndButtonUIView.reward_lists", 3 }, { "TopPlayerUIView.topplayer_lists", 3 },
		{ "MailUIView.sprite_icon", 3 }, { "MailUIView.label_num", 3 }, { "MailUIView.sprite_chip", 3 },
		{ "TaskUIView.m_BtnBox", 4 }, { "TaskCard.m_spirteStar", 3 }, { "UIVIPBuyPanel.sprite_awards", 2 }, { "UIVIPBuyPanel.label_awards", 2 }, { "GiftReguarUIView.items", 4 },
		{ "JettonManager.jetton_parents", 4 },
		{ "DigitalSprite.digitals_", 10 },
		{ "NumberBase.numbers_", 10 },
	};

	// Values the scene file gives a view's objects, set once they exist and before they wake.
	static void SceneValues(MonoBehaviour mb)
	{
		// The prompts: each view's widgets under its own object; an entry for each prompt type, of the kind TutorialUIManager shows it as; a choice without buttons
		// in config_Tutorial (the treasure explanation, ...) goes by itself after a 3-second countdown, and so does the guide's lock prompt (never shown) after one.
		if (mb is TutorialUIManager)
		{
			foreach (var v in new[] { "view_pointto", "view_select", "view_countdown" })
			{
				var view = Get(mb, v);
				var go = ((UIView)view).Go_Init;
				go.name = v;
				foreach (var f in view.GetType().GetFields(Fields).Where(f => f.Name != "case_pre"))
					(f.GetValue(view) is GameObject g ? g.transform : (f.GetValue(view) as Component)?.transform)?.SetParent(go.transform, false);
			}
			var select = new[] { TutorialType.GMTM, TutorialType.NBGB, TutorialType.OPRA, TutorialType.NE, TutorialType.VIP_P, TutorialType.ACFM, TutorialType.APFM, TutorialType.NCCCF, TutorialType.IAOD,
				TutorialType.ExitLobby, TutorialType.ExitLobby2, TutorialType.FunFishMoneyNotEnough, TutorialType.ExitNeverGame, TutorialType.TreasureGameExplain, TutorialType.Knapsack };
			var buttons = new[] { TutorialType.NE, TutorialType.VIP_P, TutorialType.IAOD, TutorialType.ExitLobby, TutorialType.ExitLobby2, TutorialType.FunFishMoneyNotEnough, TutorialType.ExitNeverGame };
			Set(mb, "selects", select.Select(t =>
			{
				var d = (TutorialUIManager.SelectTutorialData)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(TutorialUIManager.SelectTutorialData));
				d.type = t; d.countdown = new TutorialUIManager.CountDownData { enabled = !buttons.Contains(t), time = 3, show_time = true };
				return d;
			}).ToArray());
			Set(mb, "pointtos", Enum.GetValues<TutorialType>().Where(t => t != TutorialType.TUTORIAL_TYPE_COUNT && !select.Contains(t)).Select(t => new TutorialUIManager.PointToTutorialData
				{ type = t, cases = new TutorialUIManager.TurorialCaseData[0], countdown = new TutorialUIManager.CountDownData { enabled = t == TutorialType.Lock, time = 1 }, arrow = new TutorialUIManager.ArrowData() }).ToArray());
		}
		// The avatar picker: four icons a line, 110 apart, under a titled tab; the spare icons parked out of sight.
		if (mb is ModifyAvatarUIView)
		{
			Set(mb, "line_count", 4); Set(mb, "offset", 110);
			((GameObject)Get(mb, "prefab_label_tap")).AddComponent<UILabel>();
			((Transform)Get(mb, "root_unused")).gameObject.SetActive(false);
		}
		// The fish-type help's close button is on that panel.
		if (mb is GlobalUIManger) ((GameObject)Get(mb, "btn_close_fish_help")).transform.SetParent(((Component)Get(mb, "view_fish_help")).transform, false);
		// A task card's progress bar sits in its slider.
		if (mb is TaskCard) ((TaskCard)mb).m_spriteSlider.transform.SetParent(((GameObject)Get(mb, "m_slider")).transform, false);
		// A mail's award slots: each icon with its count and fragment mark in a slot of its own.
		if (mb.GetType().Name == "MailUIView")
			for (int i = 0; i < 3; i++)
			{
				var slot = Obj("award" + i, (GameObject)Get(Get(mb, "award"), "go")).transform;
				foreach (var f in new[] { "sprite_icon", "label_num", "sprite_chip" }) ((Component)((Array)Get(Get(mb, "award"), f)).GetValue(i)).transform.SetParent(slot, false);
			}
		// The lobby's room and race buttons start hidden; the saved-account rows' two background colours, the pool parking unused rows under a hidden root.
		if (mb is MenuUIManager m) { m.select_btn.gameObject.SetActive(false); m.race_btns.gameObject.SetActive(false); }
		if (mb is AccountItem) Set(mb, "colors", new[] { Color.white, Color.gray });
		if (mb is YJAccountSwitchUIView) ((Transform)Get(mb, "root_unused")).gameObject.SetActive(false);
		if (mb is com.brabenor.fish.ui.UISelectGameButtonView)
		{
			var gbs = (Array)Get(mb, "gbs");
			for (int i = 0; i < gbs.Length; i++) Set(gbs.GetValue(i), "type", (com.brabenor.fish.ui.UISelectGameButtonView.SelectType)i);
		}
		// The web view's object holds the WebView alone; the page's UniWebView is added when a page opens.
		if (mb is GlobalUI) Set(mb, "web_view", Obj("web_view", mb.gameObject, typeof(WebView)).GetComponent<WebView>());
		// The race buttons: daily, weekly, VIP.
		if (mb is com.brabenor.fish.ui.UISelectRaceButtonView)
			foreach (var (gb, t) in ((Array)Get(mb, "gbs")).Cast<object>().Zip(new[] { "Race_Daily", "Race_Week", "Race_Vip" })) Set(gb, "type", Enum.Parse<com.brabenor.fish.ui.UISelectGameButtonView.SelectType>(t));
		// The knapsack's tabs: each tab's idle and selected sprite.
		if (mb is KnapsackTap) Set(mb, "spname_taps", Enumerable.Range(0, 10).Select(i => "knapsack_tap" + (i >> 1) + (i % 2 == 0 ? "" : "_on")).ToArray());
		// The knapsack's "go" button (a treasure map opens the treasure game) calls the view's OnGetClick.
		if (mb is KnapsackUIView knapsack) UIEventListener.Get((GameObject)Get(mb, "btn_get")).onClick = knapsack.OnGetClick;
		// The turret rank's secret turret sprites (unlocked, locked), its upgrade button's two sprites.
		if (mb is TurretRankUIView) Set(mb, "spname_secret", new[] { "secret_on", "secret_off" });
		if (mb is TurretRankUIView) foreach (var n in new[] { "Background", "FocusBg" }) Obj(n, (GameObject)Get(mb, "btn_rank_up"), typeof(UISprite));
		// The miracle card's animations each play on the object that takes their events, the clips' events (number, time); a
		// reward's highlight scales.
		if (mb is MiracleCardUIView)
		{
			foreach (var (a, e) in new[] { ("anim", "ae"), ("anim_get", "ae_get"), ("anim_charactor", "ae_charactor") }) Set(mb, e, ((Component)Get(mb, a)).gameObject.AddComponent<AnimEventCallback>());
			Clip(Get(mb, "ac_charactor_move_in"), 0.5f, 1);
			Clip(Get(mb, "ac_charactor_move_out"), 0.5f, 2);
			Clip(Get(mb, "ac_get"), 1f, 4, 0.2f, 5, 0.3f, 3, 1f);
			Clip(Get(mb, "ac_turn_all"), 1.2f, 1, 0.1f, 1, 0.3f, 1, 0.5f, 1, 0.7f, 2, 1.2f);
			Clip(Get(mb, "ac_card_turn"), 0.3f, 1, 0.1f);
			Clip(Get(mb, "ac_card_disapear"), 0.3f, 3);
		}
		// The miracle card's switch button shows the other deck's sprite.
		if (mb is MiracleCardUIView) { Set(mb, "spname_gold", "miracle_change_gold"); Set(mb, "spname_normal", "miracle_change_normal"); }
		// The noble view's one-month and three-month choices are one group; three months is chosen at first.
		if (mb is GuizuBuyUIView) { ((UIToggle)Get(mb, "toggle1")).group = ((UIToggle)Get(mb, "toggle2")).group = 1; ((UIToggle)Get(mb, "toggle2")).value = true; }
		if (mb is MiracleCard) Set(mb, "ae", ((Component)Get(mb, "animation")).gameObject.AddComponent<AnimEventCallback>());
		if (mb is MiracleBouns) Set(mb, "tween_award", Obj("tween_award", mb.gameObject, typeof(TweenScale)).GetComponent<TweenScale>());
		// The pearl table's and the treasure game's results: three slots for the goods won.
		if (mb is com.brabenor.game.pearltable.UIPearlTableResult || mb is com.brabenor.game.treasure.UITreasureResult)
			Set(Get(mb, "goods"), "goods", Enumerable.Range(0, 3).Select(i => Obj("goods" + i, ((UIView)Get(mb, "goods")).Go_Init, typeof(com.brabenor.game.treasure.GetGoods)).GetComponent<com.brabenor.game.treasure.GetGoods>()).ToList());
		// A fish table's setting panel opens and closes by animations on GameUIManager's object, whose clips' events tell it
		// the end (a frame's longest step before the clip's end, where the panel's UIPlayAnimation stops it).
		if (mb is GameUIManager)
			foreach (var (a, f) in new[] { ("open_anim", "GameSettingOpenAnimEnd"), ("close_anim", "GameSettingCloseAnimEnd") })
			{
				var anim = mb.gameObject.AddComponent<Animation>();
				anim.clip = new AnimationClip { name = a, length = 0.5f };
				anim.clip.AddEvent(new AnimationEvent { functionName = f, time = 0.15f });
				((UIPlayAnimation)Get(Get(mb, "game_setting_veiw"), a)).target = anim;
			}
	}

	public static void Register()
	{
		EngineHost.FillArrayLength = (t, f) => Arrays.TryGetValue(t.Name + "." + f, out int n) ? n : 0;
		EngineHost.Filled = SceneValues;
		EngineHost.RegisterScene("Boost", () =>
		{
			var boost = Obj("Boost", null, typeof(Boost));
			Set(boost.GetComponent<Boost>(), "boost_name", Bootstrap);
			Set(boost.GetComponent<Boost>(), "progress_fish", new com.brabenor.fish.LoadingPropmt.ProgressFish());
			Wake(boost);
		});
		EngineHost.RegisterScene(Bootstrap, BuildBootstrap);
		EngineHost.RegisterScene("Menu", () => Roots(typeof(Menu), typeof(MenuUIManager), typeof(com.brabenor.fish.ui.LobbyEffectManager)));
		EngineHost.RegisterScene("GameGuide", () => Roots(typeof(GameGuide)));
		EngineHost.RegisterScene("game", () => BuildFish(GameSceneType.Shooting, typeof(GameSceneNormal)));
		EngineHost.RegisterScene("pearl_table", () => BuildFish(GameSceneType.PearlTable, typeof(GameSceneNormal), typeof(com.brabenor.game.pearltable.PearlTableGame)));
		EngineHost.RegisterScene("game5", () => BuildFish(GameSceneType.Treasure, typeof(com.brabenor.game.treasure.TreasureScene), typeof(com.brabenor.game.treasure.TreasureGame)));
		EngineHost.RegisterScene("game2", BuildRunning);
		EngineHost.RegisterScene("game4", BuildBull);
		EngineHost.RegisterScene("SlotMachine", BuildSlot);
	}

	// SlotCoinUI sets its instance in Start, which SlotClient's and SlotServer's Start use, so it is made first. The reels
	// (5 columns of 3 tiles), the 9 line markers, the 7 bet buttons and the buttons' key navigation are the scene's data.
	static void BuildSlot()
	{
		var coin = Obj("SlotCoinUI", null, typeof(SlotCoinUI));
		var tiles = Obj("TilesManager", null, typeof(TilesManager));
		tiles.GetComponent<TilesManager>().columns = Enumerable.Range(0, SlotData.column).Select(c =>
		{
			var col = Obj("column" + c, tiles, typeof(Column)).GetComponent<Column>();
			col.tiles = Enumerable.Range(0, SlotData.line).Select(r => Obj("tile" + r, col.gameObject, typeof(Tile)).GetComponent<Tile>()).ToArray();
			return col;
		}).ToArray();
		var bingos = Obj("BingosManager", null, typeof(BingosManager));
		Set(bingos.GetComponent<BingosManager>(), "line_and_numlabel", Enumerable.Range(0, 9).Select(i => Obj("line" + i, bingos)).ToArray());
		var client = Obj("SlotClient", null, typeof(SlotClient));
		var bet = Obj("BetAreaView", Obj("SlotUIManager", client, typeof(SlotUIManager)), typeof(BetAreaView));
		foreach (var b in new[] { "BtnOpenAutoSpin", "BtnCloseAutoSpin", "BtnSpin", "BtnStop", "BtnDefen" }) Set(bet.GetComponent<BetAreaView>(), b, Obj(b, bet, typeof(FocusableKeyNavigation)));
		Set(bet.GetComponent<BetAreaView>(), "bet_mul_btns", Enumerable.Range(0, 7).Select(i =>
		{
			var b = new BetAreaView.BetMulBtn();
			var go = Obj("bet_mul_btn" + i, bet, typeof(TweenPosition));
			Set(b, "go", go); Set(b, "tween_pos", go.GetComponent<TweenPosition>()); Set(b, "bet_mul_label", Obj("label", go, typeof(UILabel)).GetComponent<UILabel>());
			return b;
		}).ToArray());
		Wake(coin, tiles, bingos, client, Obj("SlotServer", null, typeof(SlotServer)));
	}

	// A fish table: four seats (views 0-1 at the bottom, 2-3 at the top), a concrete item for the catch effects' pool,
	// the fish atlas's swim frames (one per sprite prefix in gameconfig).
	static void BuildFish(GameSceneType type, Type scene, params Type[] extra)
	{
		var roots = Fish.Prepend(scene).Concat(extra).Select(t => Obj(t.Name, null, t)).ToArray();
		roots[0].GetComponent<GameScene>().gamescene_type = type;
		var seats = roots.Select(r => r.GetComponent<PlayerManager>()).Single(p => p != null);
		seats.players = Enumerable.Range(0, 4).Select(i => Obj("player" + i, seats.gameObject, typeof(Player)).GetComponent<Player>()).ToArray();
		for (int i = 0; i < 4; i++) seats.players[i].transform.localPosition = new Vector3(i % 2 == 0 ? 320 : 960, i < 2 ? 40 : 680, 0);
		Set(roots.Select(r => r.GetComponent<CoinMngr>()).Single(c => c != null), "pre_item", Obj("pre_item", null, typeof(UIGoods)).GetComponent<UIGoods>());
		var fishes = roots.Select(r => r.GetComponent<FishManager>()).Single(f => f != null);
		var swim = Obj("fishswim_animation", null, typeof(UISprite), typeof(UISpriteAnimationExtend));
		swim.GetComponent<UISprite>().atlas = Obj("fish_atlas", swim, typeof(UIAtlas)).GetComponent<UIAtlas>();
		swim.GetComponent<UISprite>().atlas.spriteList = Enumerable.Range(0, (int)com.brabenor.cmd_fish.FishKind.FISH_KIND_COUNT).SelectMany(k => Enumerable.Range(0, 4).Select(m => com.brabenor.config.GameConfig.GetFishfig((com.brabenor.cmd_fish.FishKind)k, (GameInfo.Mode)m)))
			.Where(c => c != null).Select(c => new UISpriteData { name = c.file_name + "1" }).ToList();
		Set(fishes, "fishswim_animation", swim.GetComponent<UISpriteAnimationExtend>());
		Wake(roots);
	}

	// Awake follows the wake order and hierarchy, Start the creation order: GlobalObject, then GlobalUI, wake before the
	// Commonality views that use them, but Commonality, which makes GlobalUI's interface, starts first; GlobalObject, which loads Menu, last.
	static void BuildBootstrap()
	{
		var ui = Obj("UI Root", null, typeof(UIFix));
		Set(ui.GetComponent<UIFix>(), "stander_width", 1280); Set(ui.GetComponent<UIFix>(), "stander_height", 720);
		var com = Obj("Commonality", ui, typeof(Commonality));
		Obj("UICommonality", com, typeof(UICommonality)); Obj("PlatformProcess", com, typeof(PlatformProcess));
		Obj("ResourceCache", com, typeof(ResourceCache)); Obj("StreamAssetsLoader", com, typeof(StreamAssetsLoader));
		com.transform.SetParent(Obj("GlobalUI", ui, typeof(GlobalUI)).transform, false);
		Obj("Camera", ui, typeof(Camera), typeof(UICamera));
		Obj("QRCode", ui, typeof(UITexture));
		var account = Obj("AccountManager", ui, typeof(AccountManager));
		var account_socket = Obj("SocketThread", account, typeof(SocketThread)).GetComponent<SocketThread>();
		Set(account.GetComponent<AccountManager>(), "socket", account_socket);
		Set(account.GetComponent<AccountManager>(), "is_test", false);
		var global = Obj("GlobalObject", null, typeof(GlobalObject));
		var socket = Obj("SocketThread", global, typeof(SocketThread)).GetComponent<SocketThread>();
		Obj("GameSound", global, typeof(GameSound)); Obj("Loading", global, typeof(Loading));
		Obj("FontPreload", global, typeof(FontPreload)); Obj("LogoTexDown", global, typeof(LogoTexDown));
		Obj("TutorialUIManager", ui, typeof(TutorialUIManager));
		global.GetComponent<GlobalObject>().socket = socket;
		Set(global.GetComponent<GlobalObject>(), "is_test", false);
		Set(socket, "use_ssl", false); Set(account_socket, "use_ssl", false);
		Wake(global, ui);
		// The trumpet panel is GlobalUI's and the options panel the commonality's: each is one object the other side shares.
		var commonality = com.GetComponentInChildren<UICommonality>();
		var help = ui.GetComponentInChildren<GlobalUIManger>(true);
		UnityEngine.Object.DestroyImmediate(((Component)Get(commonality, "view_trumpet")).gameObject);
		Set(commonality, "view_trumpet", Get(ui.GetComponentInChildren<GlobalUI>(), "view_trumpet"));
		UnityEngine.Object.DestroyImmediate(((Component)Get(help, "view_option")).gameObject);
		Set(help, "view_option", Get(commonality, "view_option"));
		// The store: each list's grid in its scroll view, in a panel of its own (the tabs switch the panels); the row prefabs' sprite
		// names: each tab's idle and selected sprite, an exchange row's icon and price currencies (money, rmb, coupon).
		var store = (StoreUIView)Get(com.GetComponentInChildren<UICommonality>(), "view_store");
		foreach (var n in new[] { "1", "2" })
		{
			var scroll = ((Component)Get(store, "scroll" + n)).transform;
			scroll.SetParent(Obj("panel_" + n, store.gameObject).transform, false);
			((Component)Get(store, "grid_" + n)).transform.SetParent(scroll, false);
		}
		foreach (var tap in store.GetComponentsInChildren<StoreTap>(true).Append(Get(store, "prefab_tap")))
			Set(tap, "spname_taps", Enumerable.Range(0, 8).Select(i => "store_tap" + (i >> 1) + (i % 2 == 0 ? "" : "_on")).ToArray());
		Set(Get(store, "prefab_exchange_item"), "spname_icons", new[] { "StoreItem_0" });
		Set(Get(store, "prefab_exchange_item"), "spname_icon_price", new[] { "icon_money", "icon_rmb", "icon_coupon" });
	}

	// game2's lists: three fish before a finish line far right, four bet areas (ids 0-3), five chips; a coin is a sprite.
	// FishRunning wakes last, as its Awake sets up the race and the views.
	static void BuildRunning()
	{
		var game = Obj("RunningGame", null, typeof(com.brabenor.FishRunning2.RunningGame));
		var data = Part(typeof(com.brabenor.FishRunning2.RunningGame.GameData), game, "data");
		((Transform)Get(data, "end_line")).localPosition = new Vector3(3840, 0, 0);
		Set(game.GetComponent<com.brabenor.FishRunning2.RunningGame>(), "data", data);
		Set(game.GetComponent<com.brabenor.FishRunning2.RunningGame>(), "fish_list", Enumerable.Range(0, 3).Select(i =>
		{
			var fish = Obj("fish" + i, game, typeof(com.brabenor.FishRunning2.FishRun)).GetComponent<com.brabenor.FishRunning2.FishRun>();
			fish.fish_id = i;
			return fish;
		}).ToList());
		var ui = Obj("RunningUIManager", null, typeof(com.brabenor.FishRunning2.ui.RunningUIManager));
		var main = Obj("MainUIView", Obj("FishRunningUIManager", ui, typeof(com.brabenor.FishRunning2.ui.FishRunningUIManager)), typeof(com.brabenor.FishRunning2.ui.MainUIView));
		var areas = new com.brabenor.FishRunning2.ui.MainUIView.AmountGroup();
		Set(areas, "agbs", Enumerable.Range(0, 4).Select(i => (com.brabenor.FishRunning2.ui.MainUIView.AmountGroupButton)Part(typeof(com.brabenor.FishRunning2.ui.MainUIView.AmountGroupButton), main, "area" + i, "id", i.ToString())).ToList());
		var chips = new com.brabenor.FishRunning2.ui.MainUIView.AmountBets();
		Set(chips, "bet_btns", Enumerable.Range(0, 5).Select(i => (com.brabenor.FishRunning2.ui.MainUIView.AmountBetButton)Part(typeof(com.brabenor.FishRunning2.ui.MainUIView.AmountBetButton), main, "chip" + i)).ToList());
		Set(main.GetComponent<com.brabenor.FishRunning2.ui.MainUIView>(), "am_group", areas);
		Set(main.GetComponent<com.brabenor.FishRunning2.ui.MainUIView>(), "bet_btns", chips);
		var coins = Obj("BetCoinActionManager", null, typeof(com.brabenor.FishRunning2.ui.BetCoinActionManager));
		var coin = Obj("coin", null, typeof(UISprite));
		coin.GetComponent<UISprite>().spriteName = "coin";
		Set(coins.GetComponent<com.brabenor.FishRunning2.ui.BetCoinActionManager>(), "cointPre", coin.AddComponent<com.brabenor.FishRunning2.ui.FishCoin>());
		Wake(game, ui, coins, Obj("FishRunning", null, typeof(com.brabenor.FishRunning2.FishRunning)));
	}

	// game4's lists: five chips, four suit areas (their idle and lit sprites apart), five hands (banker, then S,H,C,D) of
	// three cards and their rank badges, three top players; the banker panel's keyed controls, step-down pair (in a
	// group of their own) and hidden spare rows; the history marks' sprite names. The UI starts before BullGame uses it.
	static void BuildBull()
	{
		var ui = Obj("ui_bull", null, typeof(BullUIManager));
		var bet = Obj("view_bet", ui, typeof(UIBetView));
		Set(bet.GetComponent<UIBetView>(), "bet_buttons", Parts(typeof(UIBetView).GetNestedType("BetButton", Fields), bet, "chip", 5));
		var area = Obj("view_bet_area", ui, typeof(UIBaccaratBetAreaView));
		foreach (var suit in new[] { "spade", "heart", "flower", "diamond" })
		{
			var part = Part(typeof(UIBaccaratBetAreaView).GetNestedType("BetArea", Fields), area, suit);
			Set(part, "sprite", Obj("sprite", (GameObject)Get(part, "btn"))); Set(part, "spriteEnable", Obj("sprite_lit", (GameObject)Get(part, "btn")));
			Set(area.GetComponent<UIBaccaratBetAreaView>(), "bet_" + suit, part);
		}
		var poker = Obj("view_poker", ui, typeof(UIPokerView));
		Set(poker.GetComponent<UIPokerView>(), "poker_group", Enumerable.Range(0, 5).Select(i =>
		{
			var hand = Obj("hand" + i, poker, typeof(UIPokerGroup));
			foreach (var f in new[] { "sprite_pokers", "trans_deal", "trans_orign", "poker_buttons" })
			{
				var t = typeof(UIPokerGroup).GetField(f, Fields).FieldType.GetElementType();
				var a = Array.CreateInstance(t, 3);
				for (int j = 0; j < 3; j++) a.SetValue(t == typeof(Transform) ? Obj(f + j, hand).transform : Obj(f + j, hand, t).GetComponent(t), j);
				Set(hand.GetComponent<UIPokerGroup>(), f, a);
			}
			var res = Obj("m_reslut", hand, typeof(UIPokerResult)).GetComponent<UIPokerResult>();
			Func<string, GameObject[]> badges = n => Enumerable.Range(0, 7).Select(d =>
			{
				var o = Obj(n + d, res.gameObject, typeof(UISprite));
				o.GetComponent<UISprite>().spriteName = PokerGroup.GetDeckSprite((PokerGroup.Deck)d);
				o.SetActive(false);
				return o;
			}).ToArray();
			res.m_BullObject = badges("deck"); res.m_BullObject_player = badges("deck_lose");
			Set(hand.GetComponent<UIPokerGroup>(), "m_reslut", res);
			return hand.GetComponent<UIPokerGroup>();
		}).ToArray());
		var banker = Obj("view_banker", ui, typeof(UIBaccaratBankerView));
		foreach (var b in new[] { "thumb", "btn_banker_on", "btn_banker_change_Enable" }) Set(banker.GetComponent<UIBaccaratBankerView>(), b, Obj(b, banker, typeof(FocusableKeyNavigation)));
		var unused = Obj("root_unused", banker);
		unused.SetActive(false);
		Set(banker.GetComponent<UIBaccaratBankerView>(), "root_unused", unused.transform);
		var off = Obj("xiazhuang", banker);
		foreach (var b in new[] { "btn_banker_xiazhuang_Enable", "btn_banker_xiazhuang_Disable" }) Set(banker.GetComponent<UIBaccaratBankerView>(), b, Obj(b, off));
		var result = Obj("view_result", ui, typeof(UIBaccaratResultView));
		Set(result.GetComponent<UIBaccaratResultView>(), "users", Enumerable.Range(0, 3).Select(i => Obj("user" + i, result, typeof(UserResult)).GetComponent<UserResult>()).ToArray());
		Wake(ui, Obj("BullGame", null, typeof(BullGame)));
		var flag = Get(Get(ui.GetComponent<BullUIManager>(), "view_stat"), "flag_prefab");
		Set(flag, "spname_win", "stat_win"); Set(flag, "spname_lose", "stat_lose"); Set(flag, "spname_none", "stat_none");
		Set(flag, "sprite_num_strings", new[] { "stat_x2", "stat_x3", "stat_x4", "stat_x5" });
	}

	// A clip's length and events: OnEvent(number) at each time (the clip's end when no time follows).
	static void Clip(object clip, float length, params float[] events)
	{
		((AnimationClip)clip).length = length;
		for (int i = 0; i < events.Length; i += 2) ((AnimationClip)clip).AddEvent(new AnimationEvent { functionName = "OnEvent", intParameter = (int)events[i], time = i + 1 < events.Length ? events[i + 1] : length });
	}

	static Array Parts(Type type, GameObject parent, string name, int n)
	{
		var a = Array.CreateInstance(type, n);
		for (int i = 0; i < n; i++) a.SetValue(Part(type, parent, name + i), i);
		return a;
	}

	// A [Serializable] part of a view as its scene holds it: an object named after it, which is its GameObject field,
	// with a child per widget field; then the given field values.
	static object Part(Type type, GameObject parent, string name, params object[] values)
	{
		var part = Activator.CreateInstance(type);
		var go = Obj(name, parent);
		foreach (var f in type.GetFields(Fields))
			if (f.FieldType == typeof(GameObject)) f.SetValue(part, go);
			else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(part, f.FieldType == typeof(Transform) ? Obj(f.Name, go).transform : Obj(f.Name, go, f.FieldType).GetComponent(f.FieldType));
		for (int i = 0; i < values.Length; i += 2) Set(part, (string)values[i], values[i + 1]);
		return part;
	}

	static object Get(object target, string field) { return target.GetType().GetField(field, Fields).GetValue(target); }

	static void Roots(params Type[] types) { Wake(types.Select(t => Obj(t.Name, null, t)).ToArray()); }

	// Roots are made inactive, so nothing wakes before the whole scene is there.
	static GameObject Obj(string name, GameObject parent, params Type[] types)
	{
		var go = new GameObject(name);
		if (parent == null) go.SetActive(false); else go.transform.SetParent(parent.transform, false);
		foreach (var t in types) go.AddComponent(t);
		return go;
	}

	static void Set(object target, string field, object value)
	{
		for (var t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, Fields);
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}

	// Links each unset serialized reference to the scene's one object of that type, as the scene file does, then wakes the roots in order.
	static void Wake(params GameObject[] roots)
	{
		var all = roots.SelectMany(r => r.GetComponentsInChildren<Component>(true)).Where(c => !(c is Transform)).ToArray();
		foreach (var mb in all.OfType<MonoBehaviour>())
			for (var t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(Fields))
				{
					if (!EngineHost.FillField(f) || !typeof(Component).IsAssignableFrom(f.FieldType) || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(mb) != null) continue;
					var match = all.Where(c => c != mb && f.FieldType.IsInstanceOfType(c)).ToArray();
					if (match.Length == 1) f.SetValue(mb, match[0]);
				}
		foreach (var r in roots) r.SetActive(true);
	}
}
