/*
 * Holds the shared codes for the fish protocol. It defines one-character string codes for items,
 * gifts and effects, four-character treasure codes, and integer race table states. ItemTypeNull
 * sorts a string into known or unknown by checking it against the item and gift codes. The static
 * lists give the cannon levels for each room and the bet amounts for a race.
 */
using System.Collections.Generic;

namespace com.brabenor.protocol.fish {

	public class G1Consts {
		/// <summary>
		/// Item codes are the digits "0" and "1", and gift codes run from "a" to "v". Together
		/// these 24 codes are the only strings ItemTypeNull treats as known.
		/// </summary>
		public const string FISH_ADDON_ITEM_SAMEKIND = "0";
		public const string FISH_ADDON_ITEM_CIRCLE_FISH = "1";
		public const string FISH_ADDON_GIFT_COUPON_5 = "a";
		public const string FISH_ADDON_GIFT_COUPON_10 = "b";
		public const string FISH_ADDON_GIFT_COUPON_50 = "c";
		public const string FISH_ADDON_GIFT_COUPON_100 = "d";
		public const string FISH_ADDON_GIFT_TEL_FEE_30 = "e";
		public const string FISH_ADDON_GIFT_TEL_FEE_50 = "f";
		public const string FISH_ADDON_GIFT_TEL_FEE_100 = "g";
		public const string FISH_ADDON_GIFT_IPHONE = "h";
		public const string FISH_ADDON_GIFT_IPAD = "i";
		public const string FISH_ADDON_GIFT_NY = "j";
		public const string FISH_ADDON_GIFT_CNY = "k";
		public const string FISH_ADDON_GIFT_LF = "l";
		public const string FISH_ADDON_GIFT_VD = "m";
		public const string FISH_ADDON_GIFT_WD = "n";
		public const string FISH_ADDON_GIFT_LD = "o";
		public const string FISH_ADDON_GIFT_CVD = "p";
		public const string FISH_ADDON_GIFT_CMD = "q";
		public const string FISH_ADDON_GIFT_ND = "r";
		public const string FISH_ADDON_GIFT_CE = "s";
		public const string FISH_ADDON_GIFT_C = "t";
		public const string FISH_ADDON_GIFT_DBF = "u";
		public const string FISH_ADDON_GIFT_GE = "v";
		/// <summary>
		/// Effect codes reuse the gift letters, so they are distinct only among themselves, not
		/// from the gift codes.
		/// </summary>
		public const string ME_ITEM_EFFECT_ZD = "b";
		/// <summary>
		/// The effect codes use each letter from "a" to "h" once, but they are not declared in
		/// alphabetical order.
		/// </summary>
		public const string ME_ITEM_EFFECT_YWDJ = "a";
		public const string ME_ITEM_EFFECT_DSNH = "c";
		public const string ME_ITEM_EFFECT_RAGE_START = "d";
		public const string ME_ITEM_EFFECT_RAGE_END = "e";
		public const string ME_ITEM_EFFECT_YJSD = "f";
		public const string ME_ITEM_EFFECT_DPKS = "g";
		public const string ME_ITEM_EFFECT_DPJS = "h";
		/// <summary>
		/// Treasure codes share the "CBT" prefix and differ only in their last letter. Their length
		/// means they never equal a one-character code.
		/// </summary>
		public const string TREASURE_ITEM_JIN = "CBTj";
		public const string TREASURE_ITEM_MU = "CBTm";
		public const string TREASURE_ITEM_SHUI = "CBTs";
		public const string TREASURE_ITEM_HUO = "CBTh";
		public const string TREASURE_ITEM_TU = "CBTt";
		/// <summary>
		/// Race states are integers, kept apart from the string codes above.
		/// </summary>
		public const int RACE_TABLE_STATE_BET = 100;
		public const int RACE_TABLE_STATE_RACING = 200;
		/// <summary>
		/// True for any string not listed, including null and the treasure codes; effect codes "a"
		/// to "h" give false because they match gift letters.
		/// </summary>
		public static bool ItemTypeNull(string item_type) {
			// A switch on a string compares with ordinal, case-sensitive equality. So "h" returns
			// false, while "H" returns true and null falls to default.
			switch (item_type) {
				case FISH_ADDON_ITEM_SAMEKIND:
				case FISH_ADDON_ITEM_CIRCLE_FISH:
				case FISH_ADDON_GIFT_COUPON_5:
				case FISH_ADDON_GIFT_COUPON_10:
				case FISH_ADDON_GIFT_COUPON_50:
				case FISH_ADDON_GIFT_COUPON_100:
				case FISH_ADDON_GIFT_TEL_FEE_30:
				case FISH_ADDON_GIFT_TEL_FEE_50:
				case FISH_ADDON_GIFT_TEL_FEE_100:
				case FISH_ADDON_GIFT_IPHONE:
				case FISH_ADDON_GIFT_IPAD:
				case FISH_ADDON_GIFT_NY:
				case FISH_ADDON_GIFT_CNY:
				case FISH_ADDON_GIFT_LF:
				case FISH_ADDON_GIFT_VD:
				case FISH_ADDON_GIFT_WD:
				case FISH_ADDON_GIFT_LD:
				case FISH_ADDON_GIFT_CVD:
				case FISH_ADDON_GIFT_CMD:
				case FISH_ADDON_GIFT_ND:
				case FISH_ADDON_GIFT_CE:
				case FISH_ADDON_GIFT_C:
				case FISH_ADDON_GIFT_DBF:
				case FISH_ADDON_GIFT_GE:
					// All 24 listed codes fall through to this one return.
					return false;
				default:
					return true;
			}
		}

		/// <summary>
		/// Each room's cannon levels are ten times the previous room's: 10 to 90, then 100 to 900,
		/// then 1000 to 9000.
		/// </summary>
		public static List<int> ROOM_TYPE_ROOM1_GUNS_LIST = new List<int>(){10, 30, 50, 70, 90};
		/// <summary>
		/// Entry i of room n equals room 1's entry i times 10^(n-1). For example, room 3 at index 2
		/// is 50 × 100 = 5000.
		/// </summary>
		public static List<int> ROOM_TYPE_ROOM2_GUNS_LIST = new List<int>(){100, 300, 500, 700, 900};
		public static List<int> ROOM_TYPE_ROOM3_GUNS_LIST = new List<int>(){1000, 3000, 5000, 7000, 9000};
		public static List<int> ROOM_TYPE_ROOM4_GUNS_LIST = new List<int>(){10000, 30000, 50000, 70000, 90000};
		/// <summary>
		/// These fields are neither readonly nor copied, so any change a caller makes to a list is
		/// seen by every other caller.
		/// </summary>
		public static List<int> RACE_PLAYER_BET_OPTIONS = new List<int>(){10000, 50000, 100000, 990000, 9990000};
	}
}
