/*
 * Spinner that runs only between SetStart and End, with the same 24-step turn-and-fade cycle as a
 * plain indicator. UI input stays locked while it runs, and a 30-second timer releases every input
 * lock if End never comes.
 */
using UnityEngine;
using System.Collections;

public class ItemIndicator : MonoBehaviour {

	float 
		mAngle 	= 0f,
		mTime 	= 0f;
	
	int
		mIndex 	= 0;
	
	bool
		mbStart	= false;

	
	Color mColor = new Color(1, 1, 1, 0);
	
	public void SetStart()
	{
		// Stopping by name first makes a repeated SetStart restart the 30-second timeout instead
		// of stacking a second timer.
		StopCoroutine("SmallLoadingTimer");
		StartCoroutine("SmallLoadingTimer", 30.0f);

		UIManager.instance.LockInput();
		mbStart	= true;
	}

	public void End()
	{
		StopCoroutine("SmallLoadingTimer");
		UIManager.instance.UnlockInput();
		mbStart	= false;
	}
	
	void FixedUpdate() 
	{
		if(!mbStart)
			return;
		
		mTime -= Time.deltaTime;
		
		if(mTime > 0)
			return;
		
		if(mIndex == 24)
		{
			mAngle	= 0;
			mIndex	= 0;
		}
		
		if(mIndex < 8)
		{
			mColor.a = mIndex * 0.125f;
		}
		else if(mIndex > 15)
		{
			mColor.a = 1f - (mIndex - 15) * 0.125f;	
		}
			
		mTime 			= 0.05f;
		mAngle 			+= 15;
		gameObject.GetComponent<SimpleSprite>().SetColor(mColor);
		gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, mAngle);
		
		mIndex++;
	}

	IEnumerator SmallLoadingTimer(float duration)
	{
		yield return new WaitForSeconds(duration);
		
		// This releases all locks, not just one, but it leaves mbStart true, so the spinner keeps
		// turning until End is called.
		UIManager.instance.AllUnlockInput();
		StopCoroutine("SmallLoadingTimer");
	}
	
}
