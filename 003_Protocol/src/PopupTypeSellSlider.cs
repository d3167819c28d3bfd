/*
 * Lets the player choose how many of one inventory item to sell. SetMaxCount loads the item, its
 * price and count, sets the currency icon and wires the buttons, and SetIcon then draws either a
 * 3D building or a sprite. The chosen count lives in mCurrentCount: the plus and minus buttons
 * keep it between 0 and the item count, and dragging the slider knob derives it from the knob
 * position. Each change refreshes the sell count and total price labels. Selling passes the item
 * and count to mSellAction and closes the popup.
 */
using UnityEngine;

public class PopupTypeSellSlider : GUIControllerBase
{
    #region Inspector Field
    public SpriteText mItemCountText;
	public SpriteText nameText;
    public	SpriteText					mTitle;
    public	SpriteText					mTitleBase;
	
    public	BTButton					mMinusButton;
    public	BTButton					mPlusButton;
    public	BTButton					mItemPrice;
    public	BTButton					mSellCount;
    public	BTButton					mTotalPrice;
    public	BTButton					mExitBtn;
    public	BTButton					mSellBtn;
	
    public	UISlider					mSlider;
    public	SimpleSprite				mImage;
    public	Transform					mBuildingPos;
    #endregion

    #region Delegate
    /// <summary>
    /// Called with the item and chosen count when sell is tapped and the count is above zero.
    /// </summary>
    public	System.Action<ItemBase, int>			mSellAction;
    #endregion

    #region Private Field
    ItemBase						mInfo;
    Material						mItemMtrl;
	
    int								currentCount			= 0;
    int								mMaxCount;
    #endregion
	
    void	Start()
    {
        // The knob may not exist yet, so Start re-invokes itself every 0.1 seconds until it does;
        // then the count starts at 1 and the slider at 1 / mMaxCount, which is 0.2 for five items.
        if (mSlider.GetKnob() != null)
        {
            mSlider.GetKnob().SetInputDelegate(SetKnobAction);
            mCurrentCount = 1;
            mSlider.Value = (float) mCurrentCount / mMaxCount;
        }
        else
        {
            Invoke("Start", 0.1f);
        }
    }
	
    void	SetKnobAction(ref POINTER_INFO ptr)
    {
        // Release, drag and release-off all do the same: the slider takes the knob position and
        // the count is the truncated product with mMaxCount, so 0.59 of 5 items gives 2.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            mSlider.Value = mSlider.GetKnob().GetScrollPos();
            mCurrentCount = (int) (mSlider.Value * mMaxCount);
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
            mSlider.Value = mSlider.GetKnob().GetScrollPos();
            mCurrentCount = (int) (mSlider.Value * mMaxCount);
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
            mSlider.Value = mSlider.GetKnob().GetScrollPos();
            mCurrentCount = (int) (mSlider.Value * mMaxCount);
        }
    }
	
    void	PlusBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
            CalcSliderValue(true);
        }
    }
	
    void	MinusBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
            CalcSliderValue(false);
        }
    }
	
    void	ExitClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Destroy(gameObject);
        }
    }
	
    void	SellBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.shop);
            // A zero count sells nothing, but the popup closes either way.
            if (mSellAction != null && mCurrentCount > 0)
            {
                mSellAction(mInfo, mCurrentCount);
            }
            Destroy(gameObject);
        }
    }
	
    void	CalcSliderValue(bool isPlus)
    {
        // Steps by one within 0..mMaxCount, then moves the slider to match, e.g. 3 of 5 gives 0.6.
        if(isPlus)
        {
            if(currentCount < mMaxCount)
                mCurrentCount++;
        }
        else
        {
            if (currentCount > 0)
                mCurrentCount--;
        }
        mSlider.Value = (float) mCurrentCount / mMaxCount;
    }
	
    /// <summary>
    /// Entry point: SetIcon and the labels read the mInfo set here.
    /// </summary>
    public	void	SetMaxCount(ItemBase data)
    {
        mInfo = data;
        mMaxCount = mInfo.count;
        mItemPrice.Text = mInfo.price.ToString();
        mItemCountText.Text = mInfo.count.ToString();
		
		// 상점버전 텍스트
		nameText.Text = Singleton<LanguageMgr>.instance.GetItem(data.keyString).name;
		
        SetSellPicImage();
        Init();
    }
	
    void	SetSellPicImage()
    {
        SimpleSprite	img			= mTotalPrice.transform.FindChild("Pic").GetComponent<SimpleSprite>();

        // Gold, ruby and pearl each pick a fixed spot on the sprite sheet; any other sell type
        // leaves the icon as it was.
        switch (mInfo.sellType)
        {
            case (int)MonetaryType.GOLD:
                img.SetLowerLeftPixel(568, 26);
            break;
            case (int)MonetaryType.RUBY:
                img.SetLowerLeftPixel(895, 26);
            break;
            case (int)MonetaryType.PEARL:
                img.SetLowerLeftPixel(597, 26);
            break;
        }
    }
	
    void	Init()
    {
        mPlusButton.SetInputDelegate(PlusBtnClick);
        mMinusButton.SetInputDelegate(MinusBtnClick);
        mExitBtn.SetInputDelegate(ExitClick);
        mSellBtn.SetInputDelegate(SellBtnClick);
		
        mTitle.Text = Singleton<LanguageMgr>.instance.GetEtc(50415).explanation;
        mTitleBase.Text = Singleton<LanguageMgr>.instance.GetEtc(50415).explanation;
        mSellBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50163).explanation;
    }
	
    public	void	SetIcon(bool IsBuilding)
    {
        if (IsBuilding)
        {
            mImage.Hide(true);
            Singleton<GameInfo>.instance.CreateBuild(mBuildingPos, mInfo.keyString, 0.5f);
        }
        else
        {
			// Non-equipment items use the item image table and add a count label unless InvenText
			// is the literal NULL; equipment uses the equipment image table.
			if (Singleton<GameInfo>.instance.mCategoryState != (int)InventoryMgr.ItemGroup.Equip)
            {
				TableInfo.ItemInfo		info			= (TableInfo.ItemInfo)Singleton<TableInfo>.instance.GetItemInfo(mInfo.type);
				
                mImage.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(mImage.transform, mInfo.type));
				
				SpriteText				text			= mImage.GetComponentInChildren<SpriteText>();
				
				if (info.InvenText != "NULL")
				{
					Singleton<GameInfo>.instance.SetItemCount(text, info, 1);
				}
            }
            else
            {
                mImage.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetEquipmentImageSize(mImage.transform, mInfo.type));
            }
        }
    }
	
    void	SetSliderInfo(int count)
    {
        mSellCount.Text = count.ToString();
        // Total is unit price times count, e.g. 30 each for 4 gives 120.
        mTotalPrice.Text = (mInfo.price * count).ToString();
    }
	
    int		mCurrentCount
    {
        get
        {
            return currentCount;
        }
        // The labels are refreshed only when the value actually changes, so setting the same count
        // again does nothing.
        set
        {
            if (currentCount != value)
            {
                currentCount = value;
                SetSliderInfo(currentCount);
            }
        }
    }
}
