// Stand-in for the EZ GUI kit (a locally modified copy): transitions and animations. A transition only
// records its parameters; starting it ends it at once, so its end delegates run when it is started.
using UnityEngine;

public class AnimParams
{
	public Vector3 vec;
	public Vector3 vec2;
}

public class EZAnimation
{
	public enum ANIM_TYPE { AnimClip, FadeSprite, FadeMaterial, FadeText, Translate, PunchPosition, Crash, SmoothCrash, Shake, Scale, PunchScale, Rotate, PunchRotation }
}

public class EZAnimator
{
	static EZAnimator s_instance;

	public static EZAnimator instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new EZAnimator();
			return s_instance;
		}
	}

	// Nothing is ever paused here.
	public void UnpauseAll ()
	{
	}
}

public class EZTransition
{
	public string name;
	public EZAnimation.ANIM_TYPE[] animationTypes = new EZAnimation.ANIM_TYPE[] { EZAnimation.ANIM_TYPE.AnimClip };
	public AnimParams[] animParams = new AnimParams[] { new AnimParams() };
	protected EZTransitionEndDelegate endDelegates;

	public EZTransition (string name)
	{
		this.name = name;
	}

	public void AddTransitionEndDelegate (EZTransitionEndDelegate del)
	{
		endDelegates += del;
	}

	public void Start ()
	{
		if (endDelegates != null)
			endDelegates(this);
	}

	public void StopSafe ()
	{
	}

	public bool IsRunning ()
	{
		return false;
	}
}

public class EZTransitionList
{
	public EZTransition[] list;

	public EZTransitionList (int count)
	{
		list = new EZTransition[count];
		for (int i = 0; i < count; i++)
			list[i] = new EZTransition("Transition " + i);
	}

	public static EZTransitionList[] MakeSet (int states, int perState)
	{
		EZTransitionList[] set = new EZTransitionList[states];
		for (int i = 0; i < states; i++)
			set[i] = new EZTransitionList(perState);
		return set;
	}
}
