/*
 * Spawns message boxes from prefabs under this view's transform and gives each one a rising panel
 * depth so newer boxes draw on top. It tracks them in list_boxes until they remove themselves or
 * DestroyAllBox clears them. A single-button box is shown only when no earlier one is active,
 * while select boxes can stack. A static flag, set from a code string, picks which select prefab
 * is used. The latest select box and single box are remembered for visibility checks and for
 * applyExitGame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.brabenor.ui{
	[System.Serializable]
	public class MessageBoxUIView : UIViewM {

		[SerializeField] private MessageBox singe_prefab;
		[SerializeField] private SelectMessageBox select_prefab;
		[SerializeField] private SelectMessageBox select_prefab_shield;
		[SerializeField] private SelectMessageBox select_prefab_otherlogin;//防系统踢登陆时提醒窗口


		[SerializeField] private int base_depth;
		[SerializeField] static bool is_shieled = false;

		private List<IBox> list_boxes;
		private SelectMessageBox selectBox;
		private MessageBox msageBox;

		private void Start() {
			// The list is only created here, so a box shown before Start runs has no list to join.
			list_boxes = new List<IBox>();
		}



		public void ShowMessage(string text, CallbackSingle callback) {
			if (msageBox != null) {
				if (msageBox.gameObject.activeSelf) {
					return;
				}
			}
			msageBox = GameObject.Instantiate(singe_prefab) as MessageBox;
			msageBox.transform.parent = GetTransform();
			msageBox.transform.localPosition = Vector3.zero;
			msageBox.transform.localScale = Vector3.one;
			// Post-increment: with base_depth 10 this box gets depth 10 and the next box gets 11.
			msageBox.ShowMessage(text, callback, base_depth ++, this);
			list_boxes.Add(msageBox);
		}
		
		public void ShowSelectBox(string text, CallbackSelect callback, bool tip_active = false) {
			Debug.Log("1024SelectBox:" + is_shieled);
			if (is_shieled) {
				selectBox = GameObject.Instantiate(select_prefab_shield) as SelectMessageBox;
			} else {
				selectBox = GameObject.Instantiate(select_prefab) as SelectMessageBox;
			}
			
			selectBox.transform.parent = GetTransform();
			selectBox.transform.localPosition = Vector3.zero;
			selectBox.transform.localScale = Vector3.one;
			selectBox.ShowMessage(text, callback, base_depth ++, this, tip_active);
			list_boxes.Add(selectBox);
		}

		public void ShowSelectBoxOtherLogin(string text, CallbackSelect callback, bool tip_active = false) {
			selectBox = GameObject.Instantiate(select_prefab_otherlogin) as SelectMessageBox;			
			selectBox.transform.parent = GetTransform();
			selectBox.transform.localPosition = Vector3.zero;
			selectBox.transform.localScale = Vector3.one;
			selectBox.ShowMessage(text, callback, base_depth ++, this, tip_active);
			list_boxes.Add(selectBox);
		}
		
		/// <summary>
		/// Acts on the most recently shown select box, so one must have been shown first.
		/// </summary>
		public void applyExitGame(CallbackSelect callback,bool isExit){
			selectBox.applyexitGame(callback, isExit);
		}
		
		public bool isMessageBoxSelectShown(){
			
			if(selectBox != null && selectBox.gameObject.activeSelf){
				return true;
			}
			
			if(msageBox != null && msageBox.gameObject.activeSelf){
				return true;
			}
			return false;
		}
		
		
		
		internal void DestroyAllBox() {
			if (list_boxes != null) {
				// Walks backwards because a box's Destroy calls Remove, which drops it from this
				// list; starting at the end keeps the unvisited indexes stable.
				for (int i = list_boxes.Count - 1; i >= 0; i --) {
					list_boxes[i].Destroy();
				}
				list_boxes.Clear();
			}
		}

		internal void Remove(IBox messageBox) {
			if (list_boxes.Contains(messageBox)) {
				list_boxes.Remove(messageBox);
			}
		}
		
		public static void IsShieldSelectForPhone(string code){
			// Only the exact string "1" turns shielding off; any other value, null included, turns
			// it on.
			if("1".Equals(code)){
				is_shieled = false;
			}else{
				is_shieled = true;
			}
		}
	}
}
