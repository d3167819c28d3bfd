/*
 * Builds a three-key animation curve at times 0, 4 and 8, all with value 0 and growing
 * in-tangents. Each frame it moves the object along x by time and along y by the curve, logging
 * the value.
 */
using UnityEngine;

public class KeyFrameTest : MonoBehaviour {
	private AnimationCurve anim;

	Keyframe[] ks = new Keyframe[3];
	void Start () {
		ks[0] = new Keyframe(0f,0f);
		ks[0].inTangent = 0;
		ks[1] = new Keyframe(4f,0f);
		ks[1].inTangent = 45;
		ks[2] = new Keyframe(8f,0f);
		ks[2].inTangent = 90;
		anim = new AnimationCurve(ks);
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3(Time.time, anim.Evaluate(Time.time), 0f );
		Debug.Log(Time.time + " : " + anim.Evaluate(Time.time));
	}
}
