/*
 * Fills one slot of mItem for each invite reward, so rewardList must not hold more entries than
 * mItem. Rewards of type 1, 2 or 4 are only displayed. Other types are added to the inventory,
 * with a sort after each one, and index 30004 also adds its count through AddExAlbaCount. Each
 * slot shows either a 3D building under its image or the item sprite, plus the count text, and the
 * coin HUD is refreshed at the end.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupTypeInviteItem : GUIControllerBase {

	public SpriteText mTilte; // 보상 받기
	public SpriteText mCelebrate; // 친구 초대 보상
	public SpriteText mExplain; //  축하합니다!
	public GameObject[] mItem;
	public UIButton mOkBtn; // 확인



	public void SetItemInfo(List< ItemBase.inviteRewardData > rewardList )
	{
		SetText_shadow(mTilte, Singleton<LanguageMgr>.instance.GetEtc(50966).explanation);
		mExplain.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50967).explanation);

		mCelebrate.Text = Singleton<LanguageMgr>.instance.GetEtc(50741).explanation; 
		
		
		
		mOkBtn.SetInputDelegate(OkClick);
		mOkBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation; 
		
		for(int i = 0; i < rewardList.Count; i++){

			SimpleSprite pic =  mItem[ i ].transform.FindChild( "Image" ).GetComponent< SimpleSprite >();

			if(rewardList[i].type == 1 || rewardList[i].type == 2 || rewardList[i].type == 4){

			}
			else{
				Singleton<InventoryMgr>.instance.AddItem( rewardList[i].index, rewardList[i].count );
				Singleton<InventoryMgr>.instance.Sort();	
			}

			if(rewardList[i].index ==  30004)
			{
				Singleton<UserInfo>.instance.AddExAlbaCount(rewardList[i].count);
			}

			// Building items hide the sprite and spawn the model at its transform; other items
			// make sure the sprite is active and point it at the item's image.
			if (Singleton<TableInfo>.instance.Check3DBuilding(rewardList[i].index))
			{
				pic.gameObject.SetActiveRecursively(false);
				Singleton<GameInfo>.instance.CreateBuild(pic.transform, Singleton<TableInfo>.instance.Get3DBuildingKeyString(rewardList[i].index), 1.0f);
			}else
			{
				pic.gameObject.SetActiveRecursively(true);
				pic.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(pic.transform, rewardList[i].index));
				pic.UpdateUVs();
			}


			mItem[i].transform.FindChild("textcount").GetComponent<SpriteText>().Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50761).explanation, rewardList[i].count.ToString());

		}

		MainHud.instance.coinInfo.SetCoinInfo();
	}
	
	void OkClick(ref POINTER_INFO ptr)
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			Destroy( gameObject );
		}
	}


}
