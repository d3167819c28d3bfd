/*
 * Turns the sprite 15 degrees every 0.05 seconds over a 24-step cycle. Its alpha rises by 0.125
 * per step over steps 0 to 7, stays at 0.875 through step 16, then falls to 0 at step 23.
 */
using UnityEngine;

public class Indicator : MonoBehaviour {

	float mAngle = 0f;
	float mTime = 0f;
	int mIndex;
	
	Color mColor = new Color(1,1,1,0f);

	// Update is called once per frame
	void Update () 
	{
		mTime -= Time.deltaTime;
		
		if(mTime > 0)
			return;
		
		// After 24 steps the angle is 24 × 15 = 360, so setting it back to 0 loses no visible turn
		// and restarts the fade.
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
			
		mTime = 0.05f;
		mAngle += 15;
		gameObject.GetComponent<SimpleSprite>().SetColor(mColor);
		gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, mAngle);
		
		mIndex++;
	}
	
	
}
