/*
 * Shows the player's currency counts, worker count and timed experience and coin boost badges on
 * the HUD, and opens the coin shop from its store button. Start hides both boost badges, binds the
 * store tap handler and fills the texts from the UserInfo account. Start can be called again to
 * refresh these texts. SetExpMultiple and SetCoinMultiple receive the remaining hours and minutes
 * from callers. ShowExp, which SetExpMultiple raises, decides where SetCoinMultiple places the
 * coin badge.
 */
using UnityEngine;

public class CoinInfomation : GUIControllerBase
{
	public UIButton storeButton;
	private int prevGold;
	private int prevCash;

    public BTButton ExpBase;
    public BTButton CoinBase;
    /// <summary>
    /// Set to true when the experience badge receives a new time; nothing in this class sets it
    /// back to false.
    /// </summary>
    private bool ShowExp;
    private int mExpHoure;
    private int mExpMinutes;
    private int mCoinHoure;
    private int mCoinMinutes;
    public void Start()
	{
        ExpBase.gameObject.SetActiveRecursively(false);
        CoinBase.gameObject.SetActiveRecursively(false);
		storeButton.SetInputDelegate(StoreClick);

		SetCoinInfo();
		
		SetWorkerCount();
	}

	public void SetCoinInfo()
	{
		SetText<SpriteText>(gameObject, "moneyText", Singleton<UserInfo>.instance.account.gold.ToString());
		
		SetText<SpriteText>(gameObject, "pearlText", Singleton<UserInfo>.instance.account.cash.ToString());
		
		SetText<SpriteText>(gameObject, "HeartText", Singleton<UserInfo>.instance.account.heart.ToString());
		
		SetText<SpriteText>(gameObject, "blackPearlText", Singleton<UserInfo>.instance.account.blackcash.ToString());
	}
	
	public void SetWorkerCount()
	{
		// Unity's overloaded equality makes a destroyed component compare equal to null, so this
		// returns early if the HUD was destroyed before the refresh.
		if(this == null)
			return;
		
		// Fills the localized count template's two slots with the current and total worker counts,
		// for example 3 and 5.
		SetText<SpriteText>(gameObject, "WorkText", string.Format(Singleton<LanguageMgr>.instance.GetEtc(EtcData.ID.CountOfTotal).explanation, ManagerBase<LandWorkerMgr>.instance.workerCount, ManagerBase<LandWorkerMgr>.instance.totalWorkerCount));
	}
	
	
	void StoreClick (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select, false);
			
			// 펫 뽑기중에는 Btn 막기
			if(ManagerBase<PickController>.instance.firstUI == storeButton.gameObject)
			{
				// When the pick controller's first UI is not this store button, the tap only plays
				// the sound.
				ManagerBase<UIFullController>.instance.CreateBuildPage(ShopPage.BtnsState.coinshop);
			}
		}	
	}
    
    public void SetExpMultiple(int Hours, int Minutes)
    {
        // A multiplier of 1 or less means no boost, so the badge is hidden.
        if (Singleton<UserInfo>.instance.account.expMultiple > 1)
        {
            if(!ExpBase.gameObject.active)
                ExpBase.gameObject.SetActiveRecursively(true);
            // The times are stored, and ShowExp raised, only when the pair changes, but the icon
            // and text below are redrawn on every call.
            if (mExpHoure != Hours || mExpMinutes != Minutes)
            {
                mExpHoure = Hours;
                mExpMinutes = Minutes;
                ShowExp = true;
            }
            SimpleSprite Icon = ExpBase.transform.FindChild("Pic").GetComponent<SimpleSprite>();
            // Picks one of two lower-left pixel positions on the badge sprite, depending on
            // whether the multiplier equals the MultipleType.double_exp value.
            if (Singleton<UserInfo>.instance.account.expMultiple == (int)MultipleType.double_exp)
            {
                Icon.SetLowerLeftPixel(new Vector3(384, 384));
            }
            else
            {
                Icon.SetLowerLeftPixel(new Vector3(384, 448));
            }
            ExpBase.GetComponent<BTButton>().Text = string.Format(string.Format(Singleton<LanguageMgr>.instance.GetEtc(EtcData.ID.HoursMinutes).explanation, mExpHoure, mExpMinutes));
        }
        else
        {
            ExpBase.gameObject.SetActiveRecursively(false);
        }
    }
    public void SetCoinMultiple(int Hours, int Minutes)
    {
        if (Singleton<UserInfo>.instance.account.coinMultiple > 1)
        {
            if (!CoinBase.gameObject.active)
                CoinBase.gameObject.SetActiveRecursively(true);
            // Unlike the experience badge, an unchanged time returns early here, so position, icon
            // and text are redone only when hours or minutes change.
            if (mCoinHoure != Hours || mCoinMinutes != Minutes)
            {
                mCoinHoure = Hours;
                mCoinMinutes = Minutes;
            }
            else
            {
                return;
            }
            // With no experience badge shown, the coin badge takes its place; otherwise it sits 42
            // units below it.
            if (!ShowExp)
            {
                CoinBase.transform.position = ExpBase.transform.position;
            }
            else
            {
                CoinBase.transform.position = ExpBase.transform.position + Vector3.down * 42;
            }
                
            SimpleSprite Icon = CoinBase.transform.FindChild("Pic").GetComponent<SimpleSprite>();
            if (Singleton<UserInfo>.instance.account.coinMultiple == (int)MultipleType.double_exp)
            {
                Icon.SetLowerLeftPixel(new Vector3(384, -256));
            }
            else
            {
                Icon.SetLowerLeftPixel(new Vector3(384, -192));
            }
            CoinBase.GetComponent<BTButton>().Text = string.Format(string.Format(Singleton<LanguageMgr>.instance.GetEtc(EtcData.ID.HoursMinutes).explanation, mCoinHoure, mCoinMinutes));
        }
        else
        {
            CoinBase.gameObject.SetActiveRecursively(false);
        }
    }
}
