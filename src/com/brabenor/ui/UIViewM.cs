/*
 * MonoBehaviour base for views. Show and Hide toggle this GameObject only when its state differs,
 * and coordinate conversions go through the UIManager set by SetManager. One event handler of any
 * argument type is stored as object and invoked by CallEvent<T>. Hide also passes this view to
 * UICommonality.instance.Show when that instance exists.
 */
using UnityEngine;
using com.brabenor.commonality.inter;

namespace com.brabenor.ui {
	[System.Serializable]
	public class UIViewM : MonoBehaviour{

		public delegate void EventDelegate<T>(T evt, params object[] objs);
		private UIManager manager;
		private object on_event;
		public UIViewM() {
		}

		public void SetEventDelegate<T>(EventDelegate<T> on_event) {
			this.on_event = on_event;
		}

		public void CallEvent<T>(T evt, params object[] objs) {
			// The cast must use the same T as SetEventDelegate; a null handler casts fine and is
			// skipped below, but a different T throws InvalidCastException.
			EventDelegate<T> event_func = (EventDelegate<T>)on_event;
			if (event_func != null) {
				event_func(evt, objs);
			}
		}

		public void SetManager(UIManager manager) {
			this.manager = manager;
		}

	    /* 只有在不显示的情况下才显示 */
		public virtual void Show() {
			if (gameObject.activeSelf == false) {
				gameObject.SetActive(true);
			}
		}

		public void Hide() {
			if (UICommonality.instance != null) {
				com.brabenor.commonality.inter.UICommonality.instance.Show(this);
			}

			if (gameObject.activeSelf == true) {
				gameObject.SetActive(false);
			}
		}
		
		public Vector3 GetPosion(){
			return this.transform.position ;
		}

		public bool activeSelf {
			get {
				return gameObject.activeSelf;
			} 
		}
		
		public Vector3 TransformPostion(Vector3 pos){
			return manager.TransformPostion(pos);
		}

		public Vector3 InverseTransformPostion(Vector3 pos){
			return manager.InverseTransformPostion(pos);
		}
		
		public Transform GetTransform() {
			return this.transform;
		}

		/// <summary>
		/// Empty hook that subclasses can override.
		/// </summary>
		public virtual void init()  
		{
			
		}

	}
}
