using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// The engine stand-in is one static player loop: tests run one at a time, with their own data folders.
	static class Setup
	{
		public static readonly string Root = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

		[ModuleInitializer]
		internal static void Init()
		{
			Directory.CreateDirectory(Path.Combine(Root, "Resources", "Data"));
			Directory.CreateDirectory(Path.Combine(Root, "persistent"));
			Environment.SetEnvironmentVariable("UNITY_RESOURCES", Path.Combine(Root, "Resources"));
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA", Path.Combine(Root, "persistent"));
			AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(Root, true);
		}

		public static void WriteResource(string path, string text)
		{
			File.WriteAllText(Path.Combine(Root, "Resources", path + ".txt"), text);
		}
	}
}
