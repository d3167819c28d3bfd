using UnityEngine;

/// <summary>
/// Maintenance warning with no exit button, so only the other buttons can close it.
/// </summary>
public class PopupTypeWarning_Maintenance : PopupTypeWarning
{
	// Use this for initialization
	void Start ()
	{
		base.Start();
		
		exitButton.gameObject.SetActiveRecursively(false);
	}
}
