/*
 * Shows the connecting indicator and text object at once, with no delay. The indicator is centred
 * when the text is empty and moved to vect_text otherwise; HideLong just hides the view.
 */
using UnityEngine;

namespace com.brabenor.ui {
	public class UIConnectingView : UIViewM {
		[SerializeField] private GameObject go_indicator;
		[SerializeField] private GameObject go_meimei;
		[SerializeField] private UILabel text_meimei;
		[SerializeField] private Vector3 vect_text;
		
		public void ShowLongTimeConnet(string text) {
			Show();
			go_indicator.SetActive(true);
			go_meimei.SetActive(true);
			if (string.IsNullOrEmpty(text)) {
				go_indicator.transform.localPosition = Vector3.zero;
			} else {
				go_indicator.transform.localPosition = vect_text;
			}
			text_meimei.text = text;
		}
		
		public void HideLong() {
			Hide();
		}
	}
}
