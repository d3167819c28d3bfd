/*
 * Static helpers that play, stop and query legacy Animation clips on a GameObject. The BaseActor
 * overloads turn an EAnimNames value into a clip name by indexing the actor's aniNameArray with
 * its byte value, then call the GameObject versions or the animation component.
 */
using UnityEngine;

public static class AnimationController
{
	public static void Play( GameObject o, string animName, bool isLoop, bool isPlayImmediate, bool isPlayNow )
	{
		if ( o.animation == null)
		{
			Debug.Log( "Play() " + o.name + " : I don't have " + animName + "  animation");
			return;
		}
		
		// A clip already playing is left alone, so calling this every frame does not restart it.
		if (o.animation.IsPlaying(animName) == false)
		{	
			if (isLoop == true)
			{
				SetWrapMode(o, animName, WrapMode.Loop );
			}

			if (isPlayImmediate == true)
			{
				o.animation.Play( animName );			
			}
			else
			{
				// Non-immediate playback cross-fades over 0.3 seconds, either starting now or
				// queued until other clips complete, depending on isPlayNow.
				o.animation.CrossFadeQueued(animName, 0.3f, ((isPlayNow == true) ? QueueMode.PlayNow : QueueMode.CompleteOthers));
			}
		}
	}
	
	public static void Stop( BaseActor actor, EAnimNames animName)
	{
		AnimationController.Stop( actor.gameObject, actor.pawnBaseData.aniNameArray[(byte)animName] );
	}

	public static void Stop( GameObject o, string animName)
	{
		o.animation.Stop( animName );
	}
	
	public static void SetWrapMode( GameObject o, string animName, WrapMode wrapMode  )
	{
		if ( o.animation == null)
		{
			Debug.Log( "SetWrapMode() " + o.name + " : I don't have " + animName + "  animation");
			return;
		}
		
		// An empty name is skipped rather than used as an index into the animation states.
		if (animName != string.Empty)
		{
			o.animation[animName].wrapMode = wrapMode;
		}
	}
	
	public static void Play( BaseActor actor, EAnimNames animName, bool isLoop = false, bool isPlayImmediate = false, bool isPlayNow = true )
	{
		AnimationController.Play( actor.gameObject, actor.pawnBaseData.aniNameArray[(byte)animName], isLoop, isPlayImmediate, isPlayNow );
	}
	
	public static void SetWrapMode( BaseActor actor, EAnimNames animName, WrapMode wrapMode  )
	{
		AnimationController.SetWrapMode( actor.gameObject, actor.pawnBaseData.aniNameArray[(byte)animName], wrapMode );
	}

	public static float GetAnimLength( BaseActor actor, EAnimNames animName )
	{
		return actor.gameObject.animation[actor.pawnBaseData.aniNameArray[(byte)animName]].length;
	}

	public static string GetAnimName( BaseActor actor, EAnimNames animName )
	{
		return actor.pawnBaseData.aniNameArray[(byte)animName];
	}
	
	public static AnimationClip GetAnimClip( BaseActor actor, EAnimNames animName )
	{
		return actor.gameObject.animation.GetClip(actor.pawnBaseData.aniNameArray[(byte)animName]);
	}

	public static AnimationState GetAnimState( BaseActor actor, EAnimNames animName )
	{
		return actor.gameObject.animation[actor.pawnBaseData.aniNameArray[(byte)animName]];
	}
}
