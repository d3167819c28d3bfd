/*
 * Holds localized scene names, item names and an item index table, reached through one scene-wide
 * instance that is found lazily. Start fills the name arrays from LanguageMgr entries. Init is
 * separate and must be called before itemIdx is read, or the array stays all zero.
 */
using UnityEngine;

public class Infomation : MonoBehaviour {
	[HideInInspector]
	public string[] sceneName = new string[5];
	[HideInInspector]
	public string[] itemName = new string[7];
	/// <summary>
	/// Index 0 and 1 get fixed values in Init; the loop fills index 2 to 16 with i + 14,
	/// finishing with 16 + 14 = 30.
	/// </summary>
	public int[] itemIdx = new int[17];
	
	private static Infomation s_Instance = null;
	
	void Start ()
	{
		// Until Start has run, every element of both name arrays is still null.
		sceneName[0] = LanguageMgr.instance.GetInfo(60001).explanation;
		sceneName[1] = LanguageMgr.instance.GetInfo(60002).explanation;
		sceneName[2] = LanguageMgr.instance.GetInfo(60003).explanation;
		sceneName[3] = LanguageMgr.instance.GetInfo(60004).explanation;
		sceneName[4] = LanguageMgr.instance.GetInfo(60005).explanation;
		itemName[0] = LanguageMgr.instance.GetInfo(60009).explanation;
		itemName[1] = LanguageMgr.instance.GetInfo(60010).explanation;
		itemName[2] = LanguageMgr.instance.GetInfo(60011).explanation;
		itemName[3] = LanguageMgr.instance.GetInfo(60012).explanation;
		// Item names 4 to 6 take their text IDs in descending order.
		itemName[4] = LanguageMgr.instance.GetInfo(60008).explanation;
		itemName[5] = LanguageMgr.instance.GetInfo(60007).explanation;
		itemName[6] = LanguageMgr.instance.GetInfo(60006).explanation;
	}
		
	//추상화
	public static Infomation instance
	{
		get
		{   
			// When no Infomation exists in the scene, this logs an error and returns null, and it
			// searches again on every later access.
			if (s_Instance == null)
			{
				Infomation instance = GameObject.FindObjectOfType(typeof(Infomation)) as Infomation;
				if (instance != null)
				{
					s_Instance = instance;
				}
				if (s_Instance == null)
				{
					Debug.LogError("Infomation s_Instance is null");
				}
			}
			return s_Instance;
		}
	}
	
	public void Init()
	{
		int i = 2;
		itemIdx[0] = 0;
		itemIdx[1] = 13;
		for(i = 2; i < 17; i++)
		{
			// Each pass writes its own element.
			itemIdx[i] = i + 14;
		}
	}
}
