/*
 * Dialog that hides itself on Start and closes from its close button; dismissing clears the
 * key-navigation pause flag and hovers the feedback button.
 */
using com.brabenor.ui;
using UnityEngine;

public class FeedbackQRCodeUIViewM : BaseDialogUIView
{
	[SerializeField]
	private GameObject btn_close;

	[SerializeField]
	private UISprite qrCodeImage;
	[SerializeField]
	private UILabel qrCodeHintLabel;

	void Start()
	{
		UITool.RegistClickFun(btn_close, OnCloseBtnClick);
		Hide();
	}

	public void OnCloseBtnClick(GameObject go)
	{
		OnDismiss();
	}

	public override void OnDismiss()
	{
		base.OnDismiss();
		FocusableKeyNavigation.isNeedPause = false;
		GameObject feedbackGo = GameObject.FindGameObjectWithTag("ButtonFeedback");
		// Hover is given back only if that button is found and active.
		if (feedbackGo != null && feedbackGo.activeSelf)
		{
			UICamera.hoveredObject = feedbackGo;
		}
	}
}
