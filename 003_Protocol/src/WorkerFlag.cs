/*
 * Destroys its own GameObject once LiftTime seconds, 5 by default, have passed since Start.
 */
using UnityEngine;

public class WorkerFlag : MonoBehaviour {

	public float CountTime;
	public float LiftTime = 5.0f;
	// Use this for initialization
	void Start () {
		CountTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time - CountTime > LiftTime)
		{
			Destroy(gameObject);
		}
	}
}
