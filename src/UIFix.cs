/*
 * Stretches this object once at Start so a layout built for stander_width by stander_height keeps
 * its proportions on the real screen, and keeps the object across scene loads unless
 * destory_onload is set.
 */
using UnityEngine;

public class UIFix : MonoBehaviour {
	[SerializeField] private int stander_width;
	[SerializeField] private int stander_height;
	[SerializeField] private bool fix = true;
	[SerializeField] private bool destory_onload;
	// Use this for initialization
	void Start () {
		if(!destory_onload) {
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
		if ( fix) {
			float standard_ratio = (float)stander_width/(float)stander_height;
			float device_ratio = (float)Screen.width/(float)Screen.height;
			// 1334x750 (1.779) on a 4:3 screen (1.333) gives 1.334, which stretches y; on a 2:1
			// screen it gives 0.889, which stretches x by 1.125.
			float scale_ratio = standard_ratio/device_ratio;
			if (scale_ratio > 1) {
				transform.localScale = new Vector3(1, scale_ratio, 1);	
			} else {
				transform.localScale = new Vector3(1/scale_ratio, 1, 1);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
