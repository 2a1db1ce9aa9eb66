/*
 * A yes/no dialog. ShowMessage fills in the text, sets the panel depth, plays the open animation
 * and later moves NGUI hover to the OK button. The buttons report the choice through a
 * CallbackSelect, and clicks are ignored while the animation plays. The object hovered before the
 * box opened is saved and handed back to UICamera on cancel or Destroy. Destroy also removes the
 * box from its MessageBoxUIView.
 */
using UnityEngine;
using com.brabenor.tool;

namespace com.brabenor.ui {
	public class CallbackSelect {
		public delegate void Fun(SelectMessageBox box, bool b, object[] objs);
		private Fun fun;
		/// <summary>
		/// Extra arguments captured at construction and passed back unchanged on every call, so one
		/// handler can tell several boxes or cases apart.
		/// </summary>
		private object[] ps; 
		public CallbackSelect(Fun fun, params object[] objs) {
			this.fun = fun;
			this.ps = objs;
		}

		internal void Call(SelectMessageBox box, bool b) {
			if (fun != null) {
				fun(box, b, ps);
			}
		}
	}
	public class SelectMessageBox : MonoBehaviour, IBox {

		[SerializeField] private UIPanel panel;
		[SerializeField] private UILabel label_message;
		[SerializeField] private GameObject btn_ok;
		[SerializeField] private GameObject btn_cancel;
		[SerializeField] private GameObject btn_close;
		[SerializeField] private GameObject btn_hook;
		[SerializeField] private GameObject go_tip;
		[SerializeField] private GameObject go_tip_hook;
		[SerializeField] private UIPlayAnimationController anim_ctl;

		
		
		private MessageBoxUIView manager;
		private CallbackSelect callback;
		private GameObject lastFocusGameObject;//记录上次鼠标聚焦的一个gameobject，当gameobject消失时，重新设置focus属性给此对象以修复谁放置的mouse能执行push等事件
		// Use this for initialization
		void Start () {
			UITool.RegistClickFun(btn_ok, OnOkClick);
			UITool.RegistClickFun(btn_cancel, OnCanelClick);
			UITool.RegistClickFun(btn_hook, OnHookClick);

			if(btn_close!=null) {
				UITool.RegistClickFun(btn_close, OnClose);
			}
		}

		private void OnCanelClick(GameObject go) {
			if (anim_ctl.Playing()==false) {
				callback.Call(this, false);
			}
			
			//重置
			if(lastFocusGameObject != null){
				UICamera.hoveredObject = lastFocusGameObject;
				lastFocusGameObject = null;
			}
		}
		
		private void OnClose(GameObject go) {
			if (anim_ctl.Playing()==false) {
				
				callback.Call(this, false);
				GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,40);
			}
		}
		
		private void OnHookClick(GameObject go) {
			if (go_tip_hook) {
				go_tip_hook.SetActive(!GetHookActive());
			}
		}

		internal bool GetHookActive() {
			if (go_tip_hook) {
				return go_tip_hook.activeSelf;
			}
			return false;
		}
		

		private void OnOkClick(GameObject go) {
			if (anim_ctl.Playing()==false) {
				callback.Call(this, true);
			}
		}
		
		/// <summary>
		/// Swaps in a new callback and fires it at once with isexit, without the animation check
		/// the buttons use.
		/// </summary>
		internal void applyexitGame(CallbackSelect callback,bool isexit) {
			this.callback = callback;
			callback.Call(this,isexit);
		}



		private void SetTipActive(bool active) {
			if (go_tip) {
				go_tip.SetActive(active);
			}
		}
		
		
		internal void ShowMessage(string text, CallbackSelect callback, int depth, MessageBoxUIView manager, bool tip_active = false) {
			//记录鼠标现在focus的gameobject
			if(UICamera.hoveredObject != null){
				lastFocusGameObject = UICamera.hoveredObject;
			}
			
			this.manager = manager;
			label_message.text = StringTool.Format(text);
			this.callback = callback;
			panel.depth = depth;
			anim_ctl.Play(true, false);
			SetTipActive(tip_active);
			// Hover moves to OK after 0.1 s; until then it stays where it was.
			StartCoroutine(DelayToInvoke.DelayToInvokeDo(()=>{
				//默认选择确定的按钮
				UICamera.hoveredObject = btn_ok;
			}, 0.1f));

		}
		
		public void Destroy() {
			// GameObject.Destroy takes effect at the end of the frame, so the focus reset and the
			// manager's Remove below still run on this instance.
			if (gameObject != null) {
				GameObject.Destroy(gameObject);
				//重置
				if(lastFocusGameObject != null){
					UICamera.hoveredObject = lastFocusGameObject;
					lastFocusGameObject = null;
				}
			}
			manager.Remove(this);
		}
	}
}
