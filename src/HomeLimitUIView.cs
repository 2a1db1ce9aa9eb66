/*
 * Holds four labels, one per room mode, and SetHomeLimitLabel writes the given text into the label
 * that matches the mode.
 */
using com.brabenor.ui;

using UnityEngine;
using System;

[Serializable]
public class HomeLimitUIView : UIView {

	[SerializeField]
	private UILabel home1_label;

	[SerializeField]
	private UILabel home2_label;

	[SerializeField]
	private UILabel home3_label;

	[SerializeField]
	private UILabel home4_label;

	internal void SetHomeLimitLabel(GameInfo.Mode mode,string text)
	{
		// A mode outside these four leaves every label unchanged.
		switch(mode)
		{
		case GameInfo.Mode.ROOM_TYPE_PRACTISE:
			home1_label.text = text;
			break;
		case GameInfo.Mode.ROOM_TYPE_NORMAL:
			home2_label.text = text;
			break;
		case GameInfo.Mode.ROOM_TYPE_THOUSAND:
			home3_label.text = text;
			break;
		case GameInfo.Mode.ROOM_TYPE_10000:
			home4_label.text = text;
			break;
		}
	}
}
