/*
 * Stretches a tip panel to the screen width, places it, and shows text and a progress bar that
 * only moves forward.
 */
using UnityEngine;
public class TipText : MonoBehaviour
{
	public GameObject mScaleObj;
	public GameObject mLeftObj;
	public SpriteText mTipText;
	public UIProgressBar mProgressBar;
	public BTButton mProgressBarBase;
	private void Start()
	{
		Scale();
		ObjMove();
		CheckProgressBarSize();
	}
	private void Scale()
	{
		float diff = ManagerBase<GUIControlMgr>.instance.differWidth;
		// Widths grow by differWidth on each side, so a difference of 40 adds 80.
		mTipText.maxWidth += diff * 2;
		BTButton[] children = mScaleObj.transform.GetComponentsInChildren<BTButton>();
		foreach(BTButton child in children)
		{
			child.width += diff * 2;
		}
	}
	public void ObjMove()
	{
		if(transform != null)
		{
			Vector3 temp = transform.position;
			if(transform.parent != null)
			{
				temp = transform.parent.position;
			}
			// Applies only when x is nonzero: x is mirrored, z is set to -10 and y is made
			// relative to the parent.
			if(temp.x != 0)
			{
				temp.z = -10;
				temp.x = -temp.x;
				// 카메라사이즈에 따라 달라져서 부모의 Y를 Local로 가져와야함.
				temp.y = transform.position.y - temp.y;
				transform.localPosition = temp;
			}
		}
	}
	private void CheckProgressBarSize()
	{
		if(mProgressBarBase != null)
		{
			float value = 4f/3f;
			// A ratio of 16/9 divided by 4/3 gives an x scale of about 1.33.
			mProgressBarBase.transform.localScale = new Vector3(ManagerBase<GUIControlMgr>.instance.ratio/value,1f,1f);
		}
	}
	public void SetText(string text)
	{
		mTipText.Text = text;
	}
	public void SetProgressValue(float _Value)
	{
		// Lower values are ignored, so the bar never moves back.
		if( mProgressBar != null && mProgressBar.Value < _Value )
		{
			mProgressBar.Value = _Value;
		}
	}
}
