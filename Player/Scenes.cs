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
using com.brabenor.platform;
using com.brabenor.socket;
using com.brabenor.tool;
using com.brabenor.ui;

static class Scenes
{
	public const string Bootstrap = "Global";
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	static readonly Type[] Fish = { typeof(GameUIManager), typeof(GameMap), typeof(FishManager), typeof(BulletManager), typeof(CoinMngr), typeof(ScoreManager),
		typeof(JettonManager), typeof(DropGiftManager), typeof(TimerManager), typeof(DantouEffect), typeof(GameGuideManager), typeof(PlayerManager) };

	public static void Register()
	{
		EngineHost.RegisterScene("Boost", () =>
		{
			var boost = Obj("Boost", null, typeof(Boost));
			Obj("bar", boost, typeof(UISprite)); Obj("lable_tip", boost, typeof(UILabel));
			Set(boost.GetComponent<Boost>(), "boost_name", Bootstrap);
			Set(boost.GetComponent<Boost>(), "progress_fish", new com.brabenor.fish.LoadingPropmt.ProgressFish());
			Wake(boost);
		});
		EngineHost.RegisterScene(Bootstrap, BuildBootstrap);
		EngineHost.RegisterScene("Menu", () => Roots(typeof(Menu), typeof(MenuUIManager), typeof(com.brabenor.fish.ui.LobbyEffectManager)));
		EngineHost.RegisterScene("GameGuide", () => Roots(typeof(GameGuide)));
		EngineHost.RegisterScene("game", () => Roots(Fish.Prepend(typeof(GameSceneNormal)).ToArray()));
		EngineHost.RegisterScene("pearl_table", () => Roots(Fish.Prepend(typeof(GameSceneNormal)).Append(typeof(com.brabenor.game.pearltable.PearlTableGame)).ToArray()));
		EngineHost.RegisterScene("game5", () => Roots(Fish.Prepend(typeof(com.brabenor.game.treasure.TreasureScene)).Append(typeof(com.brabenor.game.treasure.TreasureGame)).ToArray()));
		EngineHost.RegisterScene("game2", () => Roots(typeof(com.brabenor.FishRunning2.FishRunning), typeof(com.brabenor.FishRunning2.RunningGame),
			typeof(com.brabenor.FishRunning2.ui.RunningUIManager), typeof(com.brabenor.FishRunning2.ui.BetCoinActionManager)));
		EngineHost.RegisterScene("game4", () => Roots(typeof(com.brabenor.niuniu.game4.BullGame)));
		EngineHost.RegisterScene("SlotMachine", () => Roots(typeof(com.brabenor.game.slot.game.SlotServer), typeof(com.brabenor.game.slot.game.SlotClient),
			typeof(com.brabenor.game.slot.ui.TilesManager), typeof(com.brabenor.game.slot.ui.SlotCoinUI), typeof(com.brabenor.game.slot.ui.BingosManager)));
	}

	// Start runs in creation order: Commonality (which makes GlobalUI's interface) before GlobalUI, GlobalObject (which loads Menu) last.
	static void BuildBootstrap()
	{
		var ui = Obj("UI Root", null, typeof(UIFix));
		Set(ui.GetComponent<UIFix>(), "stander_width", 1280); Set(ui.GetComponent<UIFix>(), "stander_height", 720);
		var com = Obj("Commonality", ui, typeof(Commonality));
		Obj("UICommonality", com, typeof(UICommonality)); Obj("PlatformProcess", com, typeof(PlatformProcess));
		Obj("ResourceCache", com, typeof(ResourceCache)); Obj("StreamAssetsLoader", com, typeof(StreamAssetsLoader));
		Obj("GlobalUI", ui, typeof(GlobalUI));
		Obj("Camera", ui, typeof(Camera), typeof(UICamera));
		var account = Obj("AccountManager", ui, typeof(AccountManager));
		var account_socket = Obj("SocketThread", account, typeof(SocketThread)).GetComponent<SocketThread>();
		Set(account.GetComponent<AccountManager>(), "socket", account_socket);
		Set(account.GetComponent<AccountManager>(), "is_test", false);
		var global = Obj("GlobalObject", null, typeof(GlobalObject));
		var socket = Obj("SocketThread", global, typeof(SocketThread)).GetComponent<SocketThread>();
		Obj("GameSound", global, typeof(GameSound)); Obj("Loading", global, typeof(Loading));
		Obj("FontPreload", global, typeof(FontPreload)); Obj("LogoTexDown", global, typeof(LogoTexDown));
		global.GetComponent<GlobalObject>().socket = socket;
		Set(global.GetComponent<GlobalObject>(), "is_test", false);
		Set(socket, "use_ssl", false); Set(account_socket, "use_ssl", false);
		Wake(ui, global);
	}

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
