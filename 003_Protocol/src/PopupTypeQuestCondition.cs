/*
 * Holds scene references for a quest condition panel, including the item icon, counts, texts and
 * the go-to and pearl buttons, with no behaviour of its own.
 */
using UnityEngine;

public class PopupTypeQuestCondition : MonoBehaviour
{
	public SimpleSprite ItemIcon;
	public SpriteText Count1;
	public SpriteText MaxCount;
	public GameObject Btns;

	public SpriteText CompleteText;
	public SpriteText QuestText1;
	public SpriteText QuestText2;
	public SpriteText PearlText;

	public UIButton GotoBtn;
	public UIButton pearlBtn;

	public SpriteText GotoBtnText;
	public SpriteText PearlBtnText;
}
