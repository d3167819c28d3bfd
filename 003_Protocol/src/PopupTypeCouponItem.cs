using UnityEngine;
public class PopupTypeCouponItem : GUIControllerBase {

	public SpriteText mTilte; // 축! 쿠폰 당첨
	public SpriteText mCelebrate; // 축! 필독서
	public SpriteText mExplain; // % 획득했습니다.
	public SpriteText mCount;
	public SimpleSprite mPic;
	public UIButton mOkBtn; // 확인

	public void SetItemInfo(int _type, int _itemIndex, int _itemCount)
	{
		// Currency rewards (types 1, 2, 4) are shown as the InventoryMgr.ItemGold items and are not added
		// to the inventory; every other type is added to the inventory and shown by its own index.
		if(_type == 1) // 골드
			_itemIndex = 30000;
		else if(_type == 2) // 하트
			_itemIndex = 30002;
		else if(_type == 4) // 진주
			_itemIndex = 30001;
		else{ // 아이템
			Singleton<InventoryMgr>.instance.AddItem(_itemIndex, _itemCount);
			Singleton<InventoryMgr>.instance.Sort();
		}
		
		// Buildings get a 3D model in place of the hidden 2D sprite; other items use an atlas cell
		// from the table.
		if (Singleton<TableInfo>.instance.Check3DBuilding(_itemIndex))
        {
			mPic.gameObject.SetActiveRecursively(false);
			Singleton<GameInfo>.instance.CreateBuild(mPic.transform, Singleton<TableInfo>.instance.Get3DBuildingKeyString(_itemIndex), 1.0f);
        }else
		{
			mPic.gameObject.SetActiveRecursively(true);
			mPic.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(mPic.transform, _itemIndex));
			mPic.UpdateUVs();
		}
		SetText_shadow(mTilte, Singleton<LanguageMgr>.instance.GetEtc(50489).explanation);
		mCount.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50761).explanation, _itemCount.ToString());
		mExplain.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50490).explanation, Singleton<TableInfo>.instance.GetItemName(_itemIndex));
		mCelebrate.Text = Singleton<LanguageMgr>.instance.GetEtc(50741).explanation;
		

		mOkBtn.SetInputDelegate(OkClick);
		mOkBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;

		// Refreshes the HUD currency display after the reward is applied.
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
