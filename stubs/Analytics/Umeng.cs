// Stand-in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): headless, sends and records nothing.
using System.Collections.Generic;

namespace Umeng {
	public class Analytics {
		public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { }
		public static void EventBegin(string eventId) { }
		public static void EventBegin(string eventId, string label) { }
		public static void EventEnd(string eventId) { }
		public static void EventEnd(string eventId, string label) { }
		public static void Event(string eventId) { }
		public static void Event(string eventId, Dictionary<string, string> attributes) { }
		public static void Event(string eventId, Dictionary<string, string> attributes, int value) { }
	}

	public class GA {
		public enum BonusSource { kBONUS_PAY, kBONUS_ACTIVITY, kBONUS_FIRST_PAY, kBONUS_MAIL, kBONUS_MIRACLE, kBONUS_KNAPSACK, kBONUS_UNKNOWN }
		public enum PaySource { kPAY_APP_STORE, kPAY_BILIBILI, kPAY_HUASUDU, kPAY_I4, kPAY_KUYOU, kPAY_LENOVO, kPAY_MEIZU, kPAY_OPPO, kPAY_NUBIA, kPAY_UC, kPAY_OTHER }
		public static void ProfileSignIn(string userId) { }
		public static void ProfileSignOff() { }
		public static void Pay(double cash, PaySource source, double coin) { }
		public static void Bonus(double coin, BonusSource source) { }
		public static void Use(string item, int amount, double price) { }
		public static void StartLevel(string level) { }
		public static void FinishLevel(string level) { }
	}
}
