/*
 * Base for controllers that pair a UIView with a UIManager. Show and Hide toggle the view and add
 * or remove this controller's Update on the manager, which then calls it with a time step while
 * the view is shown.
 */
using UnityEngine;

namespace com.brabenor.ui {
	public abstract class UIController<T1, T2> where T1 : UIView where T2 : UIManager {

		private T1 view;
		private T2 manager;

		public UIController(T1 view, T2 manager) {
			this.view = view;
			this.manager = manager;
			// The view must be non-null here, even though Show and Hide check for null later.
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
