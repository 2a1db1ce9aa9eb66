// The start: does the Unity player's part for the game. It registers the scenes, loads the first one, runs the
// frame loop at about 60 fps and between frames executes the commands typed on standard input:
//   click <name|path>, type <name|path> <text>, key <KeyCode>, wait <seconds>, show, quit
// stdout carries only the screen (show); logs and exceptions go to stderr.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

static class Program
{
	static readonly BlockingCollection<string> commands = new BlockingCollection<string>();

	static void Main()
	{
		if (Environment.GetEnvironmentVariable("UNITY_LOG") != "1") EngineHost.ExceptionLogged += e => Console.Error.WriteLine("[Exception] " + e);
		Scenes.Register();
		EngineHost.LoadLevelNow("Boost");
		new Thread(() => { string line; while ((line = Console.In.ReadLine()) != null) commands.Add(line); commands.Add("quit"); }) { IsBackground = true }.Start();
		var clock = Stopwatch.StartNew();
		double wait_until = 0;
		while (!EngineHost.QuitRequested)
		{
			double frame = clock.Elapsed.TotalSeconds;
			EngineHost.RunFrame();
			while (!EngineHost.QuitRequested && clock.Elapsed.TotalSeconds >= wait_until && commands.TryTake(out var line))
			{
				var arg = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
				if (arg.Length == 0) continue;
				if (arg[0] == "quit") { Application.Quit(); break; }
				try
				{
					if (arg[0] == "wait") wait_until = clock.Elapsed.TotalSeconds + double.Parse(arg[1], System.Globalization.CultureInfo.InvariantCulture);
					else Run(arg[0], arg.Length > 1 ? arg[1] : "");
				}
				catch (Exception e) { Console.Error.WriteLine("[Command] " + line + ": " + e.Message); }
			}
			int rest = (int)((frame + 1 / 60.0 - clock.Elapsed.TotalSeconds) * 1000);
			if (rest > 0) Thread.Sleep(rest);
		}
		Console.Out.Flush();
		Environment.Exit(0);
	}

	static void Run(string cmd, string arg)
	{
		switch (cmd)
		{
			case "click": UICamera.Notify(Find(arg), "OnClick", null); break;
			case "type":
				var a = arg.Split(' ', 2);
				var input = Find(a[0]).GetComponentInChildren<UIInput>();
				input.value = a.Length > 1 ? a[1] : "";
				input.Submit();
				break;
			case "key": EngineHost.PressKey(Enum.Parse<KeyCode>(arg, true)); break;
			case "show": foreach (var r in EngineHost.RootObjects()) Show(r, 0); Console.Out.Flush(); break;
			default: throw new ArgumentException("unknown command");
		}
	}

	static string Path(GameObject go) { return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name; }

	// The active object with that name, or whose path is or ends with that path.
	static GameObject Find(string name)
	{
		var go = EngineHost.AllObjects().FirstOrDefault(g => g.activeInHierarchy && (g.name == name || ("/" + Path(g)).EndsWith("/" + name)));
		return go ?? throw new ArgumentException("no active object '" + name + "'");
	}

	static void Show(GameObject go, int depth)
	{
		if (!go.activeInHierarchy) return;
		string s = "";
		var label = go.GetComponent<UILabel>(); if (label != null) s += " label=\"" + label.text + "\"";
		var sprite = go.GetComponent<UISprite>(); if (sprite != null) s += " sprite=" + sprite.spriteName;
		var toggle = go.GetComponent<UIToggle>(); if (toggle != null) s += " toggle=" + (toggle.value ? "on" : "off");
		var input = go.GetComponent<UIInput>(); if (input != null) s += " input=\"" + input.value + "\"";
		var button = go.GetComponent<UIButton>(); if (button != null) s += button.isEnabled ? " button" : " button(disabled)";
		if (s != "") Console.WriteLine(new string(' ', depth * 2) + Path(go) + s);
		foreach (Transform child in go.transform) Show(child.gameObject, depth + 1);
	}
}
