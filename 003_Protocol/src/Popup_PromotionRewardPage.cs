/*
 * Shows a reward popup with an item count; SetData stores the count and builds the texts and
 * button handlers, and both buttons simply close it.
 */
using UnityEngine;
public class Popup_PromotionRewardPage : GUIControllerBase
{
	public UIButton ok_button;
	public UIButton exit_button;
	
	public SpriteText popup_title;
	public SpriteText popup_description;
	public SpriteText item_count_text;
	public SimpleSprite itemSprite;
	private int m_itemCount;

	private void okClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		Destroy(gameObject);
	}

	public void SetData(int itemCount)
	{
		m_itemCount = itemCount;
		makeForm();
	}

	private void makeForm()
	{
		ok_button.SetInputDelegate(okClick);
		exit_button.SetInputDelegate(okClick);
		// SetText also copies the value to a "shadow" child when one exists.
		SetText(m_itemCount.ToString(), item_count_text.gameObject);
		popup_title.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.information).explanation;
		popup_description.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.comebackreward_Info).explanation;
		item_count_text.Text = m_itemCount.ToString();
		ok_button.transform.Find("ButtonName").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
	}
	
	
	private void SetText(string text, GameObject obj)
	{
		SpriteText spriteText = obj.GetComponent<SpriteText>();
		spriteText.Text = text;
		// A missing shadow child is skipped, so labels without a shadow still work.
		Transform shadow = spriteText.transform.FindChild("shadow");
		if(shadow != null)
		{
			SpriteText shadowText = shadow.GetComponent<SpriteText>();
			shadowText.Text = text;
		}
	}
}
