/*
 * Sets the arrival and departure labels from the language table on start, except in the
 * AnotherLand scene, where both labels keep their current text.
 */
using UnityEngine;

public class landText : MonoBehaviour
{
	public SpriteText tex_ArrivalText;

	public SpriteText tex_Departure;

	public GameObject[] island_extension;

	// Use this for initialization
	void Start()
	{
		if (GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
		{
			return;
		}
		tex_ArrivalText.Text = Singleton<LanguageMgr>.instance.GetEtc(50342).explanation;
		tex_Departure.Text = Singleton<LanguageMgr>.instance.GetEtc(50341).explanation;
	}
}
