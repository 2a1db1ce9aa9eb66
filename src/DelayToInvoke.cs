using UnityEngine;
using System.Collections;
using System;


public class DelayToInvoke : MonoBehaviour {

	/// <summary>
	/// Run it with StartCoroutine. It waits in scaled game time, then calls action.
	/// </summary>
	public static IEnumerator DelayToInvokeDo(Action action, float delaySeconds) {
		yield return new WaitForSeconds(delaySeconds);
		action();
	}
}
