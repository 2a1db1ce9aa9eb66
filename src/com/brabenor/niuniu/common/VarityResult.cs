/*
 * Holds one suit's outcome: a win flag, a type, and a per-user amount dictionary supplied by the
 * caller and filled through AddData. GetWinsAll sums all amounts, and GetPlayerWin returns 0 for a
 * user with no entry.
 */
using System.Collections.Generic;

namespace com.brabenor.niuniu.common {
	public class VarityResult {
		public enum Type{
			Normal, Bomb, Flower, Tiny
		}
		private readonly Dictionary<UserID, int> win_dic;
		public bool win;
		public Type type;
		public VarityResult(bool win, Dictionary<UserID, int> dic, Type type) {
			this.win = win;
			this.win_dic = dic;
			this.type = type;
		}

		internal int GetWinsAll() {
			int all = 0;
			foreach (var item in win_dic) {
				all += item.Value;
			}
			return all;
		}

		public int GetPlayerWin(UserID p) {
			if (win_dic.ContainsKey(p)) {
				return win_dic[p];
			} else {
				return 0;
			}
		}

		public Dictionary<UserID, int> GetDictionaryWin() {
			return win_dic;
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate id, so each user can be recorded at most once per
		/// suit.
		/// </summary>
		internal void AddData(UserID id, int p) {
			win_dic.Add(id, p);
		}
	}
}
