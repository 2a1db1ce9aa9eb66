/*
 * Binds MainUIView to FishRunningUIManager through the shared UIControllerM base and adds no
 * behaviour of its own.
 */
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.FishRunning.ui
{					
	public class MainUIController : UIControllerM<MainUIView,FishRunningUIManager>
	{
		public MainUIController (MainUIView view, FishRunningUIManager ui_menu) : base (view, ui_menu)
		{
		}
	}			
}
