/*
 * Deactivates NewbSpot's whole object tree and activates NormalSpot's when the component starts.
 */
using UnityEngine;

public class AlbaSpotControl : MonoBehaviour {
	public SimpleSprite NewbSpot;
	public SimpleSprite NormalSpot;
	
	void Start()
	{
		NewbSpot.gameObject.SetActiveRecursively(false);
		NormalSpot.gameObject.SetActiveRecursively(true);
	}
}
