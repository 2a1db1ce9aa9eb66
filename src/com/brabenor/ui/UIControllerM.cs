/*
 * Same pattern as the UIView controller, but for MonoBehaviour-based UIViewM views. Show and Hide
 * toggle the view and register or unregister Update with the manager, which drives it while the
 * view is shown.
 */
using UnityEngine;

namespace com.brabenor.ui {
	public abstract class UIControllerM<T1, T2> where T1 : UIViewM where T2 : UIManager {

		private T1 view;
		private T2 manager;
		
		public UIControllerM(T1 view, T2 manager) {
			this.view = view;
			this.manager = manager;
			view.SetManager(manager);
		}
		
		protected T1 GetView() {
			return view;
		}
		
		protected T2 GetManager() {
			return manager;
		}
		
		public void Show() {
			if (view != null) {
				view.Show();
			}
			manager.Add(Update);
		}
		
		public void Hide() {
			if (view != null) {
				view.Hide();
			}
			manager.Remove(Update);
		}
		
		public virtual void Update(float step) {
			
		}
		
		public Vector3 GetPosion() {
			return view.GetPosion();
		}
	}
}
