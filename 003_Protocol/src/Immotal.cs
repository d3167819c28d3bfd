/*
 * Keeps the first instance alive across scene loads and destroys any later copy at Awake.
 */
using UnityEngine;

public class Immotal : MonoBehaviour
{	
	private static bool isLive = false;

    void Awake()
	{
		if (!isLive)
        {
			GameObject.DontDestroyOnLoad(this.gameObject);
			isLive = true;
		}
		else
        {
			GameObject.DestroyImmediate(this.gameObject);
			return;
		}
	}
}
