/*
 * Stretches this object from a 960x640 layout to the current screen, and collapses it to zero
 * scale when the target auth platform is Kakao.
 */
using UnityEngine;

public class IntroBlinder : MonoBehaviour {
	void Awake () {
		// For a 1920x1080 screen the ratio is (2, 1.6875), so x doubles and y grows by 1.6875
		// while z is unchanged.
		Vector2 ratio = new Vector2(Screen.width/960f, Screen.height/640f);
		transform.localScale = new Vector3(transform.localScale.x * ratio.x, transform.localScale.y * ratio.y, transform.localScale.z);
	}
	
	void Start () {
		if(GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Kakao) {
			transform.localScale = Vector3.zero;
		}
	}
}
