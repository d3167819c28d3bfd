/*
 * Counts Log calls without keeping messages, and each frame checks for three touches all moving
 * downward, taking no action.
 */
using UnityEngine;

public class RuntimeDebug : Singleton<RuntimeDebug>
{
	private int indexCount = 1;

	public void Log(object message)
	{
		indexCount++;
	}

	public void Update()
	{
		if (Input.touchCount == 3)
		{
			if (Input.GetTouch(0).deltaPosition.y < 0f)
			{
				if (Input.GetTouch(1).deltaPosition.y < 0f)
				{
					if (Input.GetTouch(2).deltaPosition.y < 0f)
					{
					}
				}
			}
		}
	}
}
