/*
 * Keeps one spawned prefab instance at this object's position and rotation. Start spawns it and
 * hides the child Cube's renderer, and Update spawns it again once it has been gone for more than
 * 30 seconds.
 */
using UnityEngine;

public class TempPigGenerator : MonoBehaviour {

	GameObject PigObj;

	float timer;

	void Start()
	{
		if (PigObj == null)
		{
			PigObj = GeneragePig(gameObject.transform.position);
			transform.FindChild("Cube").GetComponent<Renderer>().enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (PigObj == null)
		{
			timer += Time.deltaTime;
			if (timer > 30.0f)
			{
				timer = 0;
				PigObj = GeneragePig (gameObject.transform.position);
			}
		}
	}


	GameObject GeneragePig(Vector3 vPos)
	{
		GameObject dropObj = (GameObject)Instantiate(Singleton<ResourceMgr>.instance.Load("ProcessedPrefab/Build/vc_monster_dragonjr_1"));
		dropObj.transform.position = vPos;
		dropObj.transform.rotation = gameObject.transform.rotation;
		return dropObj;
	}
}
