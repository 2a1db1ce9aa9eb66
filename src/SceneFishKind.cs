/*
 * Empty MonoBehaviour whose Start and Update callbacks do nothing.
 */
using UnityEngine;

public class SceneFishKind : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
