/*
 * A serializable wrapper around an Inspector-assigned GameObject. It shows or hides the object
 * only when its state differs, reports the object's world position (zero when none is assigned),
 * and forwards coordinate conversions to the UIManager set by SetManager.
 */
using UnityEngine;

namespace com.brabenor.ui {
	[System.Serializable]
	public class UIView {
		[SerializeField] private GameObject go;
		private UIManager manager;

		public void SetManager(UIManager manager) {
			this.manager = manager;
		}

		public void Show() {
			if (go != null) {
				if (go.activeSelf == false) {
					go.SetActive(true);
				}
			}
		}

		public void Hide() {
			if (go != null) {
				if (go.activeSelf) {
					go.SetActive(false);
				}
			}
		}
		
		public Vector3 GetPosion(){
			if (go != null) {
				return go.transform.position;
			}
			return Vector3.zero;
		}

		public Vector3 TransformPostion(Vector3 pos){
			// SetManager must have been called before any conversion.
			return manager.TransformPostion(pos);
		}

		public Vector3 InverseTransformPostion(Vector3 pos){
			return manager.InverseTransformPostion(pos);
		}

		public Transform GetTransform() {
			return go.transform;
		}
		
		public GameObject Go_Init{
			get{
				return go;
			}
		}
	}
}
