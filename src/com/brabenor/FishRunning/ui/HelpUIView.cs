/*
 * Help dialog whose close button runs the callback given to Regist. On dismiss, it returns hover
 * focus to the button that opened it, provided that button is still active.
 */
using System;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.FishRunning.ui{
	
	public class HelpUIView : BaseDialogUIView{
		
		[SerializeField]
		GameObject btn_close;
		Action fun;
		
		public GameObject lastFocus;
		
		internal void Regist (Action fun)
		{
			this.fun = fun;
			UITool.RegistClickFun(btn_close,Close);
		}
		
		void Close(GameObject go){
			fun.Invoke();
		}
		
		public override void OnDismiss ()
		{
			base.OnDismiss ();
			if(lastFocus != null){
				if(lastFocus.activeSelf){
					UICamera.hoveredObject = lastFocus;
				}
				lastFocus = null;
			}
		}
	}
}
