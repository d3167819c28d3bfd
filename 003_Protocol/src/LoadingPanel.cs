/*
 * Keeps a loading screen alive across scene loads. On every frame it hides the first UI camera,
 * rescales the progress bar base and refits the loading picture to the screen. The progress value
 * only moves forward.
 */
using UnityEngine;

public class LoadingPanel : IntroUIBase
{
	public UIProgressBar mProgressBar;

	public BTButton mProgressBarBase;

	private SpriteText mText;

	public SimpleSprite mLoadingPic;

	public SimpleSprite mLoagoValvoto;

	public SimpleSprite mLogotext;

	private void Start()
	{
		Object.DontDestroyOnLoad(base.gameObject);
		CamerCheck();
		CheckProgressBarSize();
		CheckLoadingPic();
	}

	public void DestoryAllforNoti()
	{
		Object.Destroy(mLoadingPic);
		Object.Destroy(mLoagoValvoto);
		Object.Destroy(mLogotext);
	}

	private void CheckLoadingPic()
	{
		if ((bool)mLoadingPic)
		{
			// Height is fixed at 768 and width keeps the screen's aspect: a 1920x1080 screen gives
			// 1920 * 768 / 1080 ≈ 1365.3.
			mLoadingPic.SetSize((float)Screen.width * (768f / (float)Screen.height), 768f);
			mLoadingPic.SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
		}
	}

	private void CamerCheck()
	{
		if (UIManager.instance.uiCameras[0] != null)
		{
			UIManager.instance.uiCameras[0].camera.gameObject.SetActiveRecursively(false);
		}
	}

	private void Update()
	{
		CamerCheck();
		CheckProgressBarSize();
		CheckLoadingPic();
	}

	private void CheckProgressBarSize()
	{
		if (mProgressBarBase != null)
		{
			// 1.33333337f is the float nearest 4/3, so a ratio of 4/3 keeps the bar at scale 1 and
			// larger ratios stretch it.
			float num = 1.33333337f;
			mProgressBarBase.transform.localScale = new Vector3(ManagerBase<GUIControlMgr>.instance.ratio / num, 1f, 1f);
		}
	}

	public void SetProgressValue(float _Value)
	{
		// A smaller value is ignored, so the bar never moves backwards.
		if (mProgressBar != null && mProgressBar.Value < _Value)
		{
			mProgressBar.Value = _Value;
		}
	}
}
