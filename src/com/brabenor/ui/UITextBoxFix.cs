/*
 * Resizes a background widget to the label's size plus base padding, in play mode and in the
 * editor, but only when the label's size differs from the last size seen.
 */
using UnityEngine;

namespace com.brabenor.ui {
	[ExecuteInEditMode]
	public class UITextBoxFix : MonoBehaviour {
		[SerializeField] private UILabel label;
		[SerializeField] private UIWidget box;
		[SerializeField] private int base_width;
		[SerializeField] private int base_height;
		private int label_width;
		private int label_height;
		// Use this for initialization
		void Start () {
		
		}

		// Update is called once per frame
		void Update () {
			Fix();
		}

		public void Fix() {
			if (label == null || box == null) {
				return;
			}
			int curr_width = label.width;
			int curr_height = label.height;
			// The cached sizes start at 0, so a 0x0 label never resizes the box; base 20 and label
			// width 100 give a box width of 120.
			if (curr_width == label_width && curr_height == label_height) {
				return;
			}
			label_width = curr_width;
			label_height = curr_height;
			box.width = base_width + label_width;
			box.height = base_height + label_height;
		}
	}
}
