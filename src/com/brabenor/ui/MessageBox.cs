/*
 * Shows one modal message box: ShowMessage sets text, depth and callback and moves hover focus to
 * the confirm button, and both buttons run that callback. Destroy removes the object and
 * unregisters it from the managing view.
 */
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.ui
{
		public class MessageBox : MonoBehaviour,IBox
		{ 
				[SerializeField]UIPanel panel;
				[SerializeField]UILabel label_message;
				[SerializeField]GameObject btn_click;
				[SerializeField]GameObject btn_close;
				[SerializeField]UIPlayAnimationController anim_ctl;

				CallbackSingle callback;
				GameObject lastFocusGameObject;
				void Start ()
				{
						UITool.RegistClickFun (btn_click, OnClick);
						if (btn_close != null) {
								UITool.RegistClickFun (btn_close, OnClose);
						}

				}

				private void OnClose (GameObject go)
				{
						Debug.Log ("OnClose---");
						// Uses the callback set by ShowMessage, which must run first; unlike
						// OnClick, closing does not restore the earlier focus.
						callback.Call (this);
						GlobalObject.instance.PlaySound (SoundGroupType.V2_Normal, 40);
				}

				private void  OnClick (GameObject go)
				{
						Debug.Log ("OnClick---");
						callback.Call (this);
						if (lastFocusGameObject != null && lastFocusGameObject.activeSelf) {
								UICamera.hoveredObject = lastFocusGameObject;
								lastFocusGameObject = null;
						}
				}

				MessageBoxUIView manager;

				internal void ShowMessage (string text, CallbackSingle callback, int depth, MessageBoxUIView manager)
				{
						// The hovered object is kept so OnClick can give focus back to it if it is
						// still active.
						if (UICamera.hoveredObject != null) {
								lastFocusGameObject = UICamera.hoveredObject;
						}
						this.manager = manager;
						label_message.text = StringTool.Format (text);
						this.callback = callback;
						panel.depth = depth;

						if (anim_ctl != null) {
								anim_ctl.Play (true, false);
						}
	
						UICamera.hoveredObject = btn_click;

				}

				public void Destroy ()
				{
	
						if (this.gameObject != null) {
								Destroy (this.gameObject);
						}
						// Unity destroys the object at the end of the frame, so Remove still runs;
						// manager must have been set by ShowMessage.
						manager.Remove (this);
					
				}
		}
}
