/*
 * Builds a small UI object with three game behaviours, steps the engine host frame by frame, and
 * checks what each behaviour does as simulated time passes and a registered scene loads. Objects
 * not on the UI root are expected to go with the scene change, and the root must outlive it.
 */
using System.Reflection;
using com.brabenor.tool;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EngineLoopTests
	{
		/// <summary>
		/// Writes a private instance field through reflection; GetField returns null for a wrong
		/// name, so a typo fails here with a NullReferenceException.
		/// </summary>
		static void SetField(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
		}

		// UIFix keeps its root in Start, TimerManager publishes itself in Awake and counts time in Update,
		// Loading runs a WaitForSeconds coroutine (DelayToInvoke) before it loads the level.
		[Fact]
		public void GameBehavioursRunThroughFramesAndSceneChange()
		{
			EngineHost.RegisterScene("menu_test", () => new GameObject("menu_root"));
			var ui = new GameObject("ui_root");
			var fix = ui.AddComponent<UIFix>();
			SetField(fix, "stander_width", 1024);
			SetField(fix, "stander_height", 768);
			var timer = ui.AddComponent<TimerManager>();
			Assert.Same(timer, TimerManager.Instance);
			var loading = ui.AddComponent<Loading>();
			var scene_obj = new GameObject("scene_obj");
			Assert.Equal(Vector3.one, ui.transform.localScale);

			EngineHost.RunFrame(0.1f);
			// With a standard size of 1024 by 768, the x scale becomes 1024/768 = 4/3 while y
			// stays 1.
			Assert.Equal(4f / 3f, ui.transform.localScale.x, 4);
			Assert.Equal(1f, ui.transform.localScale.y);
			Assert.Equal(0.1f, timer.sync_elapsed(), 4);

			int begun = 0;
			loading.Load("menu_test", () => DelayToInvoke.DelayToInvokeDo(() => begun++, 0.5f));
			EngineHost.RunFrame(0.2f);
			EngineHost.RunFrame(0.2f);
			Assert.Equal(0, begun);
			Assert.True(scene_obj);
			// Six frames of 0.2 s make 1.2 s after the load request, enough for the loading delay
			// and the 0.5 s callback.
			for (int i = 0; i < 4; i++) EngineHost.RunFrame(0.2f);
			Assert.Equal(1, begun);
			Assert.Equal("menu_test", EngineHost.LoadedLevelName);
			Assert.False(scene_obj);
			Assert.True(ui && timer && loading);
			GameObject menu = GameObject.Find("menu_root");
			Assert.NotNull(menu);
			Assert.Equal(-1f, loading.LoadingProgress());
			// 0.1 s from the first frame plus six frames of 0.2 s gives 1.3 s.
			Assert.Equal(1.3f, timer.sync_elapsed(), 4);

			Object.DestroyImmediate(ui);
			Object.DestroyImmediate(menu);
		}
	}
}
