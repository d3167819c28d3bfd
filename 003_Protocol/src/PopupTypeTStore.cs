using UnityEngine;

/// <summary>
/// Empty popup; it only forwards Update to the base class.
/// </summary>
public class PopupTypeTStore : GUIControllerBase
{
	public PopupTypeTStore()
	{
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	protected override void Update ()
	{
		base.Update();
	}
}
