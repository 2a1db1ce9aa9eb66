/*
 * Turns a held button into repeated events. On press it waits 0.2 s, then calls on_repeat(true)
 * about every 0.1 s while the button is held, and it calls on_repeat(false) on release or
 * drag-out.
 */
using UnityEngine;

namespace com.brabenor.ui {
	public class UIRepeatButton : MonoBehaviour {
		
		private const float delay = 0.2f;
		private const float duration = 0.1f;
		private bool pressed;
		private float clock;
		private OnRepeat on_repeat;

		// Use this for initialization
		void Start () {
			UIEventListener listener = UIEventListener.Get(gameObject);
			listener.onPress = OnButtonPress;
			listener.onDragOut = OnButtonDragOut;
		}
		
		public void SetRepeatdDelegate(OnRepeat on_repeat) {
			this.on_repeat = on_repeat;
		}

		private void OnButtonDragOut(GameObject go) {
			pressed = false;
			if (on_repeat != null) {
				on_repeat(false);
			}
		}

		private void OnButtonPress(GameObject go, bool state) {
			pressed = state;
			if (pressed) {
				clock = delay;
			} else {
				if (on_repeat != null) {
					on_repeat(false);
				}
			}
		}
		
		void Update () {
			if (pressed) {
				clock -= Time.deltaTime;
				if (clock < 0) {
					// The clock is reset rather than added to, so gaps are at least 0.1 s and grow
					// with frame time; holding for 0.45 s gives calls near 0.2, 0.3 and 0.4 s.
					clock = duration;
					if (on_repeat != null) {
						on_repeat(true);
					}
				}
			}
		}

		public delegate void OnRepeat(bool state);
	}
}
