/*
 * Component whose Start, Update and OnGUI are all empty, so it does nothing.
 */
using UnityEngine;

public class testResource : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI()
	{
		
	}
}
