/*
 * Static NGUI helpers. They set label text, enable or disable buttons together with their colour,
 * sound, scale and colliders, swap sprites, hook click handlers, tint a hierarchy and make input
 * labels single-line.
 */
using UnityEngine;
using com.brabenor.tool;

namespace com.brabenor.ui {
	public static class UITool {

		public static void SetText(UILabel label, string text) {
			if (label != null) {
				label.text = text;
			}
		}
		
		public static void SetButtonState(GameObject go, bool enable) {
			// Unity's default GetComponentsInChildren skips inactive objects, so buttons under
			// inactive children keep their state.
			UIButton[] buttons = go.GetComponentsInChildren<UIButton>();
			foreach (UIButton button in buttons) {
				if (button != null) {
					if (enable) {
						button.enabled = true;
						// The true argument applies the colour state at once instead of tweening
						// to it.
						button.SetState(UIButtonColor.State.Normal, true);
					} else {
						button.enabled = false;
						button.SetState(UIButtonColor.State.Disabled, true);
					}
					SetButtonState<UIButtonColor>(button, enable);
					SetButtonState<UIPlaySound>(button, enable);
					SetButtonState<UIButtonScale>(button, enable);
					// Colliders are toggled too, so a disabled button stops receiving touches;
					// Collider and Collider2D are not Behaviours, hence the separate helpers.
					SetButtonState2<Collider>(button, enable);
					SetButtonState3<Collider2D>(button, enable);
				}
			}
		}

		private static void SetButtonState<T>(UIButton button, bool enable) where T : Behaviour {
			T t = button.GetComponent<T>();
			if (t != null) {
				t.enabled = enable;
			}
		}

		private static void SetButtonState2<T>(UIButton button, bool enable) where T : Collider {
			T t = button.GetComponent<T>();
			if (t != null) {
				t.enabled = enable;
			}
		}
		
		private static void SetButtonState3<T>(UIButton button, bool enable) where T : Collider2D {
			T t = button.GetComponent<T>();
			if (t != null) {
				t.enabled = enable;
			}
		}

		public static void SetSprite(this UISprite sprite, string sprite_name, bool resetpixel = false) {
			sprite.spriteName = sprite_name;
			if (resetpixel) {
				// Resizes the sprite to the atlas sprite's native pixel size.
				sprite.MakePixelPerfect();
			}
		}
	 
		internal static void RegistClickFun(this GameObject go, UIEventListener.VoidDelegate fun) {
			// Assignment replaces any earlier onClick handler on this object instead of adding
			// one.
			UIEventListener.Get(go).onClick = fun;
		}

		internal static void SetColor(GameObject go, Color color) {
			UISprite[] sprites = go.GetComponentsInChildren<UISprite>();
			for (int i = 0; i < sprites.Length; i ++) {
				sprites[i].color = color;
			}
			UILabel[] labels = go.GetComponentsInChildren<UILabel>();
			for (int i = 0; i < labels.Length; i ++) {
				labels[i].color = color;
			}
		}

		internal static void SetUIInput(UIInput input) {
			input.label.multiLine = false;
		}
	}
}
