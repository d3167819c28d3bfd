/*
 * Holds a spawned monster's type, remaining time and game object.
 */
using UnityEngine;

public class MonSpawnInfo
{
	public LandMonType type;
	public float remainingTime;
	public GameObject monsterObj;
}
