/*
 * MonoBehaviour with empty Start and Update callbacks; it adds no behaviour.
 */
using UnityEngine;

public class Score : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
