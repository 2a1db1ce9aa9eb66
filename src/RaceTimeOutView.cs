/*
 * Simple race time-out panel that hides itself when the close button is clicked or the gamepad
 * back key is pressed.
 */
using com.brabenor.commonality.inter;
using com.brabenor.ui;
using UnityEngine;


public class RaceTimeOutView : UIViewM {
	public enum Event { }


	
	private IUIUtil imp ;

	public UIButton Closebtn;

	/// <summary>
	/// Gives gamepad focus to the close button and attaches its click handler each time the panel
	/// is shown.
	/// </summary>
	public void Show () {
		base.Show();
	    UICamera.hoveredObject = Closebtn.gameObject;
		EventDelegate.Add(Closebtn.onClick, new EventDelegate.Callback(CloseClick));
	}

	void Update () {
	    if (GamePadUtils.IsBackKeyDown())
	    {
	        Hide();
	    }
	}

    void CloseClick()
    {
        Hide();
    }



	internal void BindCommonality (IUIUtil imp) {

		this.imp = imp;
	} 
	
}
