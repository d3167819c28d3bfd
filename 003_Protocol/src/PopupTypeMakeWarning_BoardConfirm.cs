/*
 * Extends the warning popup with one extra text label that SetBoardMsg fills.
 */
using UnityEngine;

public class PopupTypeMakeWarning_BoardConfirm : PopupTypeWarning
{
	public SpriteText mBoardText;
	
	public void SetBoardMsg(string text)
	{
		mBoardText.Text = text;
	}
}
