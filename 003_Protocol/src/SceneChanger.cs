/*
 * Sizes the intro background to the screen each frame and chooses its logo handling by auth
 * platform.
 */
using UnityEngine;

public class SceneChanger : IntroUIBase
{
	public SpriteText text;
	
	//logo variable
	private GameObject logoObj;
	private int logoStatus = 0;
	private string tokenStr;
	
	void Awake()
	{		
		if(pic != null)
		{
			GetLogoTexture();
			ScreenReSize();
		}
	}

	private void ScreenReSize()
	{
		if(pic == null)
			return;
		
		// 화면의 비율을 768로 나누어 화면을 확대 (3:4)		(768 * (width/height)) : 768
		pic.SetSize(Screen.width * (768f / Screen.height), 768f);
		// A 1920 by 1080 screen gives a size of about 1365 by 768, with UVs taken from
		// GUIControlMgr.
		pic.SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
	}

	
	private void GetLogoTexture()
	{	
		switch(GlobalSceneController.instance.targetAuthPlatform)
		{
		case TargetAuthPlatform.Wesocial:
		case TargetAuthPlatform.NewWesocial:
		case TargetAuthPlatform.Cyronex:
			
			CheckText();
			break;
			
		case TargetAuthPlatform.Kakao:
	
			// Kakao moves the sprite's lower-left pixel to (0, 512); the other listed platforms
			// keep the sprite and shift the text instead.
			pic.SetLowerLeftPixel(0, 512);
		
			break;
		}
	}
	
	private void CheckText()
	{
		if(text != null)
		{
			float width = ManagerBase<GUIControlMgr>.instance.differWidth;
			// Shifts the text left by GUIControlMgr's differWidth.
			text.transform.localPosition += (Vector3.left * width);
		}
	}
		
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		ScreenReSize();
	}
}
