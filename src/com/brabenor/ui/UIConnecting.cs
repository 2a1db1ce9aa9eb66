/*
 * A connecting overlay that waits delay seconds after ShowConnet before it shows its indicator,
 * and shows the text object with it only when the label has text. The indicator sits at the centre
 * when there is no text and at vect_text otherwise.
 */
using UnityEngine;

namespace com.brabenor.ui {
	public class UIConnecting : UIViewM {
		[SerializeField] private GameObject go_indicator;
		[SerializeField] private GameObject go_meimei;
		[SerializeField] private UILabel text_meimei;
		[SerializeField] private Vector3 vect_text;
		[SerializeField] private float delay = 0.5f;
		private float curr_delay;
		
		// Use this for initialization
		void Start () {
		
		}
		

		void Update() {
			if (go_indicator.activeSelf == false) {
				// With delay 0.5 at 60 frames a second, the indicator appears after about 30
				// frames.
				curr_delay -= Time.deltaTime;
				if (curr_delay < 0) {
					go_indicator.SetActive(true);
					if (text_meimei != null && string.IsNullOrEmpty(text_meimei.text) == false) {
						go_meimei.SetActive(true);
					}
				}
			}
		}

		public void ShowConnet(string text) {
			Show();
			curr_delay = delay;
			go_indicator.SetActive(false);
			go_meimei.SetActive(false);
			if (string.IsNullOrEmpty(text)) {
				go_indicator.transform.localPosition = Vector3.zero;
			} else {
				go_indicator.transform.localPosition = vect_text;
			}
			text_meimei.text = text;
		}
	}
}
