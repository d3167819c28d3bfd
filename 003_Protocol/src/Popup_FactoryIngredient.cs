/*
 * Shows what a factory recipe needs: the count held and the count required for each ingredient,
 * the produced item's held count, and the build time. Set fills the texts, lays out the icon
 * sprites through TexturePos, and wires the buttons. Callers set icon regions with
 * SetIconImageSize, set the time with SetStructTime, and set the OK action with SetButtonClick. OK
 * runs that action once, then unfreezes the camera if the conditions in exitDefault hold and
 * closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class Popup_FactoryIngredient : GUIControllerBase {
	int imageNumber;
	Transform baseObj;

	//미리만들어놓은 버튼들
	public BTButton exitButton;
	public BTButton button1;

	//버튼을 눌렸을 때 작동시킬 메소드들
	public System.Action button1Click;
	public System.Action exitClick;

	public SpriteText titleName;//팝업 제목
	public SpriteText mExplantion;//설명


	public SpriteText structTime;
	public SpriteText structTimeTitle;

	Camera mainCam;

	public SpriteText mGetAndHaveCount; //획득아이템의 갯수
	/// <summary>
	/// The three count arrays are parallel by ingredient; mImages has one more slot, and slot 1
	/// carries the produced-item count.
	/// </summary>
	public SpriteText[] itemNowCount = new SpriteText[3];//필요한 아이템의 가지고 있는 갯수
	public SpriteText[] itemReqCount = new SpriteText[3];//필요한 아이템의 필요한 갯수
	public SimpleSprite[] mImages = new SimpleSprite[4];//필요한 아이템들의 이미지
	void Start() {
		if(Camera.main != null) {
			mainCam = Camera.main;
		}
		else {
			mainCam = null;
		}
	}
	
	/// <summary>
	/// Sizes are applied to mImages in order, so no more than mImages.Length values may be passed.
	/// </summary>
	public void SetIconImageSize(params Vector2[] sizes) {
		for(int i = 0; i < sizes.Length; ++i) {
			mImages[i].SetLowerLeftPixel(sizes[i]);		
		}
	}
	
	/// <summary>
	/// An index past the array is ignored instead of throwing.
	/// </summary>
	public void SetIconImageSize(Vector2 size, int index) {
		if(mImages.Length > index) {
			mImages[index].SetLowerLeftPixel(size);
		}
	}

	void SetLastItemCount(int _facToryGainItemIndex)
	{
		// The count text is reparented under image 1 so it follows that icon when TexturePos moves
		// it.
		mGetAndHaveCount.transform.parent = mImages[1].gameObject.transform;
		mGetAndHaveCount.transform.localPosition = new Vector3(1,-30,-2);
		// Shown as "1/(n)", where n is the inventory count of the produced item.
		mGetAndHaveCount.Text = string.Format("1/({0})",Singleton<InventoryMgr>.instance.GetItemCount(_facToryGainItemIndex).ToString());
		
	}

	//필요한 값을 받아서 팝업창의 정보들을 셋팅시켜주는 메소드
	public void Set(string title, string explanation, List<REQUIRE_COUNTINFO> requireCountInfo, int _factoryGainItemIndex) {
		SetText_shadow(titleName, title);
		button1.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation; ;
		mExplantion.Text = explanation;
		structTimeTitle.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.time_required).explanation;
		exitButton.SetInputDelegate(Exit);
		button1.SetInputDelegate(Button1);
		// Layout runs before the counts are filled. The loop indexes the three-slot text arrays,
		// so requireCountInfo may hold at most three entries.
		TexturePos(requireCountInfo.Count);
		//리스트의 요소갯수에 따라서 갯수를 정해준다.
		for(int i = 0; i < requireCountInfo.Count; ++i) {
			itemNowCount[i].Text = requireCountInfo[i].mHaveCount.ToString();
			itemReqCount[i].Text = "/" + requireCountInfo[i].mRequireCount.ToString();
			if(requireCountInfo[i].isShortage) {
				SetTextColor(itemNowCount[i], GetColor(234f, 116f, 0f));
			}
			else {
				SetTextColor(itemNowCount[i], Color.white);
			}
		}
		SetLastItemCount(_factoryGainItemIndex);
	}

	//받아오는 아이템의 갯수에따른 텍스쳐의 갯수
	void TexturePos(int count) {
		mImages[2].gameObject.SetActiveRecursively(false);
		mImages[3].gameObject.SetActiveRecursively(false);

		switch(count) {
			case 2:
				mImages[0].gameObject.SetActiveRecursively(true);
				mImages[2].gameObject.SetActiveRecursively(true);
				mImages[0].transform.position += Vector3.left * 60;
				mImages[1].transform.position += Vector3.right * 72;
				break;
			case 3:
				mImages[0].gameObject.SetActiveRecursively(true);
				mImages[2].gameObject.SetActiveRecursively(true);
				mImages[3].gameObject.SetActiveRecursively(true);
				mImages[0].transform.position += Vector3.left * 120;
				mImages[1].transform.position += Vector3.right * 192;
				mImages[2].transform.position += Vector3.left * 60;
				mImages[3].transform.position += Vector3.right * 60;
				break;
		}
	}

	void SetTextColor(SpriteText text, Color color) {
		text.Color = color;
	}

	private void exitDefault()
	{
		if(!ManagerBase<PickController>.instance.enabled && mainCam != null && mainCam.GetComponent<CameraController>() != null && GlobalSceneController.instance.currentScene != SceneType.Login)
				mainCam.GetComponent<CameraController>().isFreezed = false;
	}

	public void SetButtonClick(System.Action button1)
	{
		this.button1Click = button1;
	}

	public void SetStructTime(int time) {
		structTime.Text = GetTimeInfo(time);
	}

	/// <summary>
	/// Splits seconds into hours, minutes and seconds. For 3725: second = 5, then 62 minutes give
	/// hour = 1 and min = 2. Hours are not capped at 24.
	/// </summary>
	private string GetTimeInfo(int time) {
        StringBuilder stb = new StringBuilder();

        int temptime = time;

        int hour, min;
        int second = temptime % 60;
        temptime /= 60;
        hour = temptime / 60;
        temptime %= 60;
        min = temptime;
        stb.AppendFormat(Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.timeSetting_00).explanation, hour, min, second);
        return stb.ToString();
    }
	void Exit(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			exitDefault();
			Destroy(this.gameObject);
		}
	}
	void Button1(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
			exitDefault();
			if(button1Click != null)
			{
				button1Click();
				button1Click = null;
			}
			Destroy(this.gameObject);
		}
	}
}
