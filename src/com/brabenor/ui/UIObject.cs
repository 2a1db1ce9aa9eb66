/*
 * Looks up a component of type T once at construction and returns that cached result, which is
 * null if the object has none.
 */
using UnityEngine;

namespace com.brabenor.ui {
	public class UIObject<T> where T : MonoBehaviour {
		
		private T obj;

		public UIObject(GameObject g) {
			obj = g.GetComponent<T>();
		}

		public T GetObject() {
			return obj;
		}
	}
}
