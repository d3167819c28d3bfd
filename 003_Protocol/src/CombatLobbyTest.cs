using UnityEngine;

/// <summary>
/// Opens the combat lobby scene as soon as the scene starts.
/// </summary>
public class CombatLobbyTest : MonoBehaviour
{
	
	// Use this for initialization
	void Start () {
		GlobalSceneController.instance.LoadLevel (SceneType.CombatLobby, true, false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
