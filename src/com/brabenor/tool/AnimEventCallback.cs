/*
 * Passes each OnEvent integer to the single callback set by Regist, which replaces any earlier
 * one; destruction clears it.
 */
using System;
using UnityEngine;
namespace com.brabenor.tool
{
	public class AnimEventCallback : MonoBehaviour
	{
		private Action<int> callback;

		public void Regist(Action<int> callback)
		{
			this.callback = callback;
		}

		private void OnDestroy()
		{
			callback = null;
		}
		private void OnEvent(int p)
		{
			if (callback != null)
				callback(p);
		}
	}
}
