using UnityEngine;

/// <summary>
/// The project's button: a UIButton that also carries user data (userDatas, uidx) and shows a
/// selected (front) or unselected (back) look.
/// </summary>
public class BTButton : UIButton
{
	public enum BTbuttonState
	{
		OriginalBack,		// 선택 안 됨
		OriginalFront		// 선택됨
	}

	public object userDatas;
	public uint uidx;

	public void SetState(BTbuttonState state)
	{
		SetControlState(state == BTbuttonState.OriginalFront ? CONTROL_STATE.ACTIVE : CONTROL_STATE.NORMAL);
	}
}
