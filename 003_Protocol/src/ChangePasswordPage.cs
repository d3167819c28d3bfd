/*
 * Password page controller whose Init only writes a debug log line.
 */
using UnityEngine;

public class ChangePasswordPage : GUIControllerBase {
	
	protected void Init()
	{
		Debug.Log("1");
	}

}
