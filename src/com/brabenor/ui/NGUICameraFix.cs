/*
 * Holds a UIRoot reference, a 1334 by 750 reference size and last-seen size fields, but its Start
 * does nothing.
 */
using UnityEngine;

namespace com.brabenor.ui {
	[ExecuteInEditMode]
	public class NGUICameraFix : MonoBehaviour {

		[SerializeField] private UIRoot ui_root;
		[SerializeField] private int stard_width = 1334;
		[SerializeField] private int stard_height = 750;
		private int last_width;
		private int last_height;
		// Use this for initialization
		void Start () {
		}
	}
}
