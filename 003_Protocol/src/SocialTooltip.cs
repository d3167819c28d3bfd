/*
 * A zoomable tooltip that shows another user's profile. Awake first finds the TooltipBackground
 * child and sets zoom limits. SetData then fills name, memo and level under that background and
 * requests the user's photo into the Photo child. It also chooses a heart sprite frame from the
 * collection statuses of the master entries linked to the user.
 */
using UnityEngine;

public class SocialTooltip : GUIZoomControll 
{
	public long uidx;
	private GameObject tooltip;

	protected override void Awake() {
		awake();
		base.Awake();
	}

	/// <summary>
	/// Called from Awake before the base zoom setup; SetData needs the tooltip it finds.
	/// </summary>
	protected void awake() {
		MinZoomFactor = 0.2f;
		absDistance = 150f;
		tooltip = transform.FindChild("TooltipBackground").gameObject;
	}

	/// <summary>
	/// Name, Memo and Level are looked up under the tooltip background, while Photo and Heartbox
	/// are direct children of this object.
	/// </summary>
	public void SetData(string name, int level, string memo, long _uidx, int _heartbox) {
		tooltip.transform.FindChild("Name").GetComponent<SpriteText>().Text = name;
		tooltip.transform.FindChild("Memo").GetComponent<SpriteText>().Text = memo;
		tooltip.transform.FindChild("Level").GetComponent<SpriteText>().Text = "Lv." + level.ToString();

		NetworkBase.getInstance ().LoadImage (_uidx, transform.FindChild ("Photo"));

		// Merges the statuses of every linked master entry and skips -1 entries. Once the result
		// is COLLECTED it stays so, NO_COLLECT can change only to COLLECTED, and from any other
		// value the entry's status is taken. A COLLECTED entry after a NO_COLLECT one therefore
		// wins, and the result stays -1 when no entry is valid.
		int masterIndex = -1;
		int[] masterIndexList = UserInfo.instance.FindMasterIDs (_uidx);
		for(int i=0;i<masterIndexList.Length;i++) {
			if(masterIndexList [i] != -1) {
				if(masterIndex != UserInfo.instance.Alba_MasterList [masterIndexList [i]].Status) {
					switch(masterIndex) {
					case (int)UserInfo.Collection_Status.COLLECTED:
						
						break;
					case (int)UserInfo.Collection_Status.NO_COLLECT:
						if(UserInfo.instance.Alba_MasterList[masterIndexList[i]].Status == (int)UserInfo.Collection_Status.COLLECTED) {
							masterIndex = UserInfo.instance.Alba_MasterList[masterIndexList[i]].Status;
						}
						break;
					default:
						masterIndex = UserInfo.instance.Alba_MasterList[masterIndexList[i]].Status;
						break;
					}
				}
			}
		}

		// The local user's own tooltip keeps the heart as authored. Otherwise the merged status
		// selects a sprite frame by pixel offset, and any other status, including -1, shrinks the
		// heart to zero size.
		if (_uidx != UserInfo.instance.account.uidx) {
			SimpleSprite heart = transform.FindChild("Heartbox").GetComponent<SimpleSprite>();
			switch (masterIndex) {
			case (int)UserInfo.Collection_Status.NO_COLLECT:
				heart.GetComponent<SimpleSprite>().SetLowerLeftPixel(new Vector2(357, -70));
				break;
				
			case (int)UserInfo.Collection_Status.COLLECTED:
				heart.GetComponent<SimpleSprite>().SetLowerLeftPixel(new Vector2(315, -70));
				break;
				
			default:
				heart.SetSize(0, 0);
				break;
			}
		}
	}
}
