/*
 * Holds one click handler of any event type. CallEvent<T> must use the same T that was given to
 * SetClickEvent, or the cast throws InvalidCastException.
 */
using UnityEngine;

namespace com.brabenor.ui {
	public class UIEvent {

		public delegate void OnClickEvent<T>(T evt, params object[] objs);
		private object on_click;

		public UIEvent() {
		}

		public void SetClickEvent<T>(OnClickEvent<T> on_click) {
			this.on_click = on_click;
		}

		public void CallEvent<T>(T evt, params object[] objs) {
			if (on_click != null) {
				OnClickEvent<T> click = (OnClickEvent<T>)on_click;
				click(evt, objs);
			}
		}
	}
}
