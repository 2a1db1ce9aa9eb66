using System.Collections.Generic;
using UnityEngine;

namespace com.brabenor.tool
{
	//debug log; tagged Log lines show only for tags switched on with SetTag
	public static class TestTool
	{
		private static Dictionary<string, bool> tags = new Dictionary<string, bool>();

		public static void SetTag(string tag, bool show)
		{
			lock (tags) tags[tag] = show;
		}

		public static void Log(object s)
		{
			Debug.Log(s);
		}

		public static void Log(string tag, object s)
		{
			bool show;
			lock (tags) tags.TryGetValue(tag, out show);
			if (show) Debug.Log(tag + ":" + s);
		}

		public static void LogWarning(object s)
		{
			Debug.LogWarning(s);
		}

		public static void LogWarning(string tag, object s)
		{
			Debug.LogWarning(tag + ":" + s);
		}
	}
}
