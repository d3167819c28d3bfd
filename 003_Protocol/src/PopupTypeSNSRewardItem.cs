/*
 * Shows the rewards from an SNS invite or wake-up action. SetData fills one display slot for each
 * reward with a non-zero item index, granting inventory items as it goes, then activates just the
 * filled slots and spreads them sideways when there are exactly two. It also sets the title and a
 * message built from the sender name and points. Both the exit and OK buttons close the popup on
 * tap.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupTypeSNSRewardItem : GUIControllerBase
{
	private const		int			MoveX					= 90;
	
	public				GameObject[]	mObjList;
	
	public				SpriteText	mExplain;
	public				SpriteText	mTitleText;
	
	public				BTButton	mExitBtn;
	public				BTButton	mOKBtn;
	
	public	struct	SNSRewardItem
	{
		public	int	itemIndex;
		public	int itemCount;
	}
	
	public	void	SetData(string name, SNSInvitePage.InviteType type, int point, List<SNSRewardItem> rewarditem)
	{
		int			i					= 0;

		mOKBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
		mExitBtn.SetInputDelegate(ExitClick);
		mOKBtn.SetInputDelegate(ExitClick);

		// Zero-index entries are skipped without using a slot, so slots stay packed from 0;
		// rewarditem must hold no more non-zero entries than mObjList has slots.
		foreach (SNSRewardItem item in rewarditem)
		{
			if (item.itemIndex == 0)
			{
				continue;
			}
			
			SetItem(i, item);
			i ++;
		}

		ObjListActive(i);
		
		// With two rewards ObjMove puts slot 0 at x 90 and slot 1 at x -90 in world space.
		if (i == 2)
		{
			ObjMove();
		}
		SetText_shadow(mTitleText, Singleton<LanguageMgr>.instance.GetEtc(50479).explanation);
		SetExplainMove(i, point, name, type);
	}
	
	private void SetItem(int index, SNSRewardItem item)
	{
		SimpleSprite		img			= mObjList[index].transform.FindChild("Image").GetComponent<SimpleSprite>();
		SpriteText			count		= mObjList[index].transform.FindChild("Count").GetComponent<SpriteText>();

		// 3D buildings get a zero-sized sprite with the model built beneath it; other items use
		// their table sprite.
		if (Singleton<TableInfo>.instance.Check3DBuilding(item.itemIndex))
		{
			img.SetSize(0f, 0f);
			Singleton<GameInfo>.instance.CreateBuild(img.transform, Singleton<TableInfo>.instance.Get3DBuildingKeyString(item.itemIndex), 1f);
		}
		else
		{
			img.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(img.transform, item.itemIndex));
			img.UpdateUVs();
		}

		// Items below index 30000 are added to the inventory here, so filling the popup also
		// grants them; higher indexes are only shown.
		if (item.itemIndex < 30000)
		{
			Singleton<InventoryMgr>.instance.AddItem(item.itemIndex, item.itemCount);
		}

		count.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50746).explanation, item.itemCount);
	}
	
	private void ObjListActive(int count)
	{
		for (int i = 0; i < mObjList.Length; i ++)
		{
			if (count > i)
			{
				mObjList[i].SetActiveRecursively(true);
			}
			else
			{
				mObjList[i].SetActiveRecursively(false);
			}
		}
	}
	
	private void ObjMove()
	{
		for (int i = 0; i < mObjList.Length; i ++)
		{
			Vector3		pos			= mObjList[i].transform.position;
			int			sign		= (i % 2 == 0) ? 1 : -1;
			pos.x = MoveX * sign;
			mObjList[i].transform.position = pos;
		}
	}
	
	public void SetExplainMove(int count, int point, string name, SNSInvitePage.InviteType type)
	{
		string			msg			= string.Empty;
		
		switch (type)
		{
		case SNSInvitePage.InviteType.Wake:

			// Wake uses a different message when no item was shown; a type outside the two cases
			// leaves the text empty.
			if (count == 0)
			{
				msg = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50786).explanation, name, point.ToString());
			}
			else
			{
				msg = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50798).explanation, name, point.ToString());
			}
			
			break;
		case SNSInvitePage.InviteType.Invite:
			
			msg = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50480).explanation, name, point.ToString());
			
			break;
		}
		
		mExplain.Text = msg;
	}
	
	private void ExitClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Destroy(gameObject);
		}
	}
}
