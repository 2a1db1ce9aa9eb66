/*
 * Pairs a win flag with a string, both set once by the constructor.
 */
namespace com.brabenor.niuniu.common {
	public class StateHis {
		public bool win;
		public string str;
		public StateHis(bool win, string str) {
			this.win = win;
			this.str = str;
		}
	}
}
