// The start: does the Unity player's part for the game. It registers the scenes, loads the first one, runs the
// frame loop at about 60 fps and between frames executes the commands typed on standard input:
//   click <name|path>, type <name|path> <text>, key <KeyCode>, tap <x> <y> (screen pixels, 1280x720, y up), wait <seconds>, show, quit
// stdout carries only the screen (show); logs and exceptions go to stderr.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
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

	public static void Run(string cmd, string arg)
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
			case "tap": var xy = arg.Split(' '); EngineHost.Click(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture)); break;
			case "show": Console.Write(Screen()); Console.Out.Flush(); break;
			default: throw new ArgumentException("unknown command");
		}
	}

	static string Path(GameObject go) { return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name; }

	// The active object with that name, or whose path is or ends with that path; "name#2" is the second such object.
	public static GameObject Find(string name)
	{
		int n = name.Contains('#') ? int.Parse(name.Substring(name.LastIndexOf('#') + 1)) : 1;
		if (name.Contains('#')) name = name.Substring(0, name.LastIndexOf('#'));
		var go = EngineHost.AllObjects().Where(g => g.activeInHierarchy && (g.name == name || ("/" + Path(g)).EndsWith("/" + name))).Skip(n - 1).FirstOrDefault();
		return go ?? throw new ArgumentException("no active object '" + name + "'");
	}

	// The screen as text: each active object that shows a text, sprite, toggle, input or button, indented by depth.
	public static string Screen()
	{
		var sb = new System.Text.StringBuilder();
		foreach (var r in EngineHost.RootObjects()) Show(r, 0, sb);
		return sb.ToString();
	}

	static void Show(GameObject go, int depth, System.Text.StringBuilder sb)
	{
		if (!go.activeInHierarchy) return;
		string s = "";
		var label = go.GetComponents<UILabel>().FirstOrDefault(); if (!string.IsNullOrEmpty(label?.text)) s += " label=\"" + label.text + "\"";
		var sprite = go.GetComponents<UISprite>().FirstOrDefault(); if (!string.IsNullOrEmpty(sprite?.spriteName)) s += " sprite=" + sprite.spriteName;
		var toggle = go.GetComponents<UIToggle>().FirstOrDefault(); if (toggle != null) s += " toggle=" + (toggle.value ? "on" : "off");
		var input = go.GetComponents<UIInput>().FirstOrDefault(); if (input != null) s += " input=\"" + input.value + "\"";
		var button = go.GetComponents<UIButton>().FirstOrDefault(); if (button != null) s += button.isEnabled ? " button" : " button(disabled)";
		else if (go.GetComponents<UIEventListener>().FirstOrDefault()?.onClick != null) s += " button";
		if (s != "") sb.AppendLine(new string(' ', depth * 2) + Path(go) + s);
		foreach (Transform child in go.transform) Show(child.gameObject, depth + 1, sb);
	}
}
