/*
 * Shows progress by sliding a sprite left from its starting x, which is captured on first use.
 * Progress 1 keeps it at the start, and 0 moves it back by the sprite width minus fix_offset.
 */
using UnityEngine;

namespace com.brabenor.ui {
	public class UIProgress3 : MonoBehaviour {
		[SerializeField] private UISprite panel;
		[SerializeField]private int fix_offset = 10;
		private float start_x;
		private float end_x;
		private Vector4 base_rect;
		private bool inited;
		private float progress = 1f;
		
		private void Init() {
			start_x = panel.transform.localPosition.x;
			end_x = start_x - panel.width + fix_offset;
			inited = true;
		}
		
		public void SetProgress(float progress) {
			if(!inited) {
				Init();
			}
			this.progress = progress;
			// With start 0, width 200 and offset 10, the end is -190 and progress 0.5 gives -95;
			// Lerp clamps progress to 0..1.
			float curr_x = Mathf.Lerp(end_x, start_x, progress);
			Vector3 pos = panel.transform.localPosition;
			pos.x = curr_x;
			panel.transform.localPosition = pos;
		}
	}
}
