/*
 * Component whose only method, Start, is empty, so it does nothing.
 */
using UnityEngine;

public class iphoneKeyboardTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}
