/*
 * Keeps the first instance across scene loads and destroys later ones immediately.
 */
using UnityEngine;

public class popupObject : MonoBehaviour 
{
	static bool isLive = false;
	void Awake ()
	{ 
		if(!isLive)
		{
			DontDestroyOnLoad(gameObject);
			isLive = true;
		}
		else
			DestroyImmediate(gameObject);
	}
}
