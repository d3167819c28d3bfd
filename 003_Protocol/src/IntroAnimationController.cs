/*
 * Plays the intro animation. All clip speeds are set to 1.8 and playback is stopped. After half a
 * second "intro_001" plays with "intro_002" queued behind it. The coroutine then waits until the
 * first clip finishes.
 */
using UnityEngine;
using System.Collections;

public class IntroAnimationController : MonoBehaviour {
	private string[] animationClipName = new string[] {"intro_001", "intro_002"};

	IEnumerator Start() {
		foreach(AnimationState state in animation) {
			state.speed = 1.8f;
		}
		
		animation.Stop();
		StartCoroutine(introSequence());
		// Start finishes right away; introSequence keeps running as its own coroutine.
		yield return 0;
	}

	IEnumerator introSequence() {
		yield return new WaitForSeconds(0.5f);
		
		animation.Play(animationClipName[0]);
		animation.PlayQueued(animationClipName[1]);
		yield return 0;
		
		while(animation.IsPlaying(animationClipName[0])) {
			yield return 0;
		}
		yield return 0;
	}
}
