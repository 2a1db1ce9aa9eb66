/*
 * Shows progress by narrowing a panel's clip region while its left edge stays fixed. The full
 * width comes from the region captured on first use.
 */
using UnityEngine;
using com.brabenor.tool;

namespace com.brabenor.ui {
	public class UIProgress2 : MonoBehaviour {

		[SerializeField] private UIPanel panel;
		private Vector4 base_rect;
		private bool inited;

		private void Init() {
			base_rect = panel.baseClipRegion;
			TestTool.Log("UIProgress2 Start: " + base_rect);
			inited = true;
		}

		public void SetProgress(float progress) {
			if(!inited) {
				Init();
			}
			float curr_width = base_rect.z * progress;
			curr_width = Mathf.Clamp(curr_width, 1, base_rect.z);
			// With x 0, width 200 and progress 0.5, the width becomes 100 centred at -50, so the
			// left edge stays at -100; the width is clamped to between 1 and the full width.
			panel.baseClipRegion = new Vector4((curr_width-base_rect.z)*0.5f + base_rect.x, base_rect.y, curr_width, base_rect.w);
		}
	}
}
