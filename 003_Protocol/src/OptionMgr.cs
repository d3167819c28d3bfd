/*
 * Keeps the player's display, sound and notice settings in memory and mirrors each one to
 * PlayerPrefs. Init loads the saved values, then lets the device performance class override
 * animation, effects, BGM and the Unity quality level, so it has to run before any getter is
 * trusted. Each setter updates its field or the SoundMgr flag and saves at once, while getters
 * only read memory. The two popup settings store a day-of-month string rather than a flag, so
 * their getters compare it with today.
 */
using UnityEngine;

public class OptionMgr : Singleton<OptionMgr>{

	private bool mAni;
	/// <summary>
	/// Graphic level index: 2, 1 and 0 correspond to BEST, GOOD and LOW in SetGraphic, and
	/// GetGraphic casts it back to SystemPerformance. It stays 0 unless Init runs on a BEST device
	/// or SetGraphic is called.
	/// </summary>
	private int mGraphic;
	private bool mEffect;
	/// <summary>
	/// Holds the day of month on which the popup was suppressed, or "0" when it was not; days run 1
	/// to 31, so "0" never matches today.
	/// </summary>
	private string mMarketingPopup = "0";
	private string mGateNoticePopup = "0";
	
	private bool mPlantFarm;
	private bool mRanchFarm;
	private bool mProductFactory;
	private bool mGoldFactory;
	private bool mAlba;
	private bool mGuestBoard;
	private bool mLetter;
	private bool mPresent;
	private bool mInviteFriend;

	/// <summary>
	/// Saved values are read first and the performance branch runs afterwards, so on LOW and GOOD
	/// devices the stored animation and effect choices are replaced for this session without being
	/// written back to PlayerPrefs.
	/// </summary>
	public void Init(){
		mAni				                       = PlayerPrefs.GetInt("ANI", 1) == 1 ? true : false;
		mMarketingPopup				               = PlayerPrefs.GetString("mMarketingPopup", "0");
		mGateNoticePopup 			               = PlayerPrefs.GetString("mGateNoticePopup", "0");
		mEffect				                       = PlayerPrefs.GetInt("mEffect", 1) == 1 ? true : false;
		
		// LOW forces BGM, animation and effects off and picks the fastest quality level; these
		// assignments bypass the setters, so nothing is saved.
		if(StructureController.GetSystemPerformance() == SystemPerformance.LOW){
			SoundMgr.instance.playBGM	=	false;
			mAni						=	false;
			mEffect						=	false;
			QualitySettings.currentLevel = QualityLevel.Fastest;
		}
		else if(StructureController.GetSystemPerformance() == SystemPerformance.BEST){
			// Only BEST devices restore the saved graphic level, which defaults to 2 (BEST);
			// SetGraphic applies it and writes it back.
			mGraphic					=	PlayerPrefs.GetInt("SetGraphic", 2);
			SetGraphic((SystemPerformance)mGraphic);
		}
		else if(StructureController.GetSystemPerformance() == SystemPerformance.GOOD){
			// GOOD devices keep the saved animation setting but turn effects off and use the
			// Simple quality level.
			mEffect						=	false;
			QualitySettings.currentLevel = QualityLevel.Simple;
		}
		
		mPlantFarm                                     = PlayerPrefs.GetInt("mPlantFarm", 1) == 1 ? true : false;
		mRanchFarm				                       = PlayerPrefs.GetInt("mRanchFarm", 1) == 1 ? true : false;
		mProductFactory				                   = PlayerPrefs.GetInt("mProductFactory", 1) == 1 ? true : false;
		mGoldFactory				                   = PlayerPrefs.GetInt("mGoldFactory", 1) == 1 ? true : false;
		mAlba				                           = PlayerPrefs.GetInt("mAlba", 1) == 1 ? true : false;
		mGuestBoard				                       = PlayerPrefs.GetInt("mGuestBoard", 1) == 1 ? true : false;
		mLetter					                       = PlayerPrefs.GetInt("mLetter", 1) == 1 ? true : false;
		mPresent				                       = PlayerPrefs.GetInt("mPresent", 1) == 1 ? true : false;
		// The invite toggle defaults to 0 and counts as on for any non-zero stored value, while
		// the toggles above default to 1 and are on only for exactly 1.
		mInviteFriend				                   = PlayerPrefs.GetInt("mInviteFriend", 0) == 0 ? false : true;
	}
			
	public void SetGraphic(SystemPerformance v){
		
		// On a LOW device the call returns before anything changes or is saved, so quality stays
		// at Fastest as Init set it.
		if(StructureController.GetSystemPerformance() == SystemPerformance.LOW)
			return;
			
		switch (v) {
			case SystemPerformance.BEST:
				mGraphic = 2;
				QualitySettings.currentLevel = QualityLevel.Good;
				break;
			case SystemPerformance.GOOD:
				mGraphic = 1;
				QualitySettings.currentLevel = QualityLevel.Simple;
				break;
			case SystemPerformance.LOW:
				mGraphic = 0;
				QualitySettings.currentLevel = QualityLevel.Fastest;
				break;
		}
		
		// If v matches no case, the previous mGraphic is saved again unchanged.
		PlayerPrefs.SetInt ("SetGraphic", mGraphic);
        PlayerPrefs.Save ();
	}
	
	public void SetFxSound(bool v){
		SoundMgr.instance.playEffect = v;	
		// The playEffect key is written as 0 when sound effects are on and 1 when off, the reverse
		// of the other keys in this class; Init does not read this key.
		PlayerPrefs.SetInt("playEffect", SoundMgr.instance.playEffect ? 0 : 1);
        PlayerPrefs.Save ();
	}
	
	public void SetBGM(bool v){
		SoundMgr.instance.playBGM = v;	
		PlayerPrefs.SetInt("playBGM", SoundMgr.instance.playBGM ? 0 : 1);
        PlayerPrefs.Save ();
	}
	
	public void SetAnimation(bool v){
		mAni = v;	
		PlayerPrefs.SetInt("ANI", mAni ? 1 : 0);
        PlayerPrefs.Save ();
	}
	
	public void SetMarketingPopup(bool b){
		// Example: suppressing on the 14th stores "14"; GetMarketingPopup then returns false for
		// the rest of that day and true again on the 15th.
		if(b)
			mMarketingPopup = System.DateTime.Now.Day.ToString();
		else
			mMarketingPopup = "0";
			
		PlayerPrefs.SetString("mMarketingPopup", mMarketingPopup);
        PlayerPrefs.Save ();
		
	}
	
	public void SetGateNoticePopup(bool b){
		if(b)
			mGateNoticePopup = System.DateTime.Now.Day.ToString();
		else
			mGateNoticePopup = "0";
			
		PlayerPrefs.SetString("mGateNoticePopup", mGateNoticePopup);
	    PlayerPrefs.Save ();
	}
		
	public void SetEffect(bool v){
		mEffect = v;	
		PlayerPrefs.SetInt("mEffect", mEffect ? 1 : 0);
        PlayerPrefs.Save ();
	}
	
	public bool GetBGM(){
		// Sound state is read from SoundMgr, not kept here, so changes made there directly show up
		// in these getters too.
		return SoundMgr.instance.playBGM;
	}
	
	public bool GetFxSound(){
		return SoundMgr.instance.playEffect;
	}
	
	public bool GetAnimation(){		
		return mAni;
	}
	
	public SystemPerformance GetGraphic(){
		return (SystemPerformance)mGraphic;
	}
	
	public bool GetEffect(){
		return mEffect;
	}
	
	public bool GetMarketingPopup(){
		if(mMarketingPopup == System.DateTime.Now.Day.ToString())
			return false;
			
		return true;
	}
	
	public bool GetGateNoticePopup(){
		if(mGateNoticePopup == System.DateTime.Now.Day.ToString())
			return false;
			
		return true;
	}
	
	public bool GetPlantFarm(){
		return mPlantFarm;
	}
	
	public bool GetRanchFarm(){
		return mRanchFarm;
	}
	
	public bool GetProductFactory(){
		return mProductFactory;
	}
	
	public bool GetGoldFactory(){
		return mGoldFactory;
	}
	
	public bool GetAlba(){
		return mAlba;
	}
	
	public bool GetGuestBoard(){
		return mGuestBoard;
	}
	
	public bool GetLetter(){
		return mLetter;
	}
	
	public bool GetPresent(){
		return mPresent;
	}
	
	public bool GetInviteFriend(){
		return mInviteFriend;
	}
	
	/// <summary>
	/// Each feature setter below updates its field and calls PlayerPrefs.Save right away, using the
	/// same key that Init reads.
	/// </summary>
	public void SetPlantFarm(bool v){
		mPlantFarm	=	v;
		PlayerPrefs.SetInt("mPlantFarm", mPlantFarm ? 1 : 0);
        PlayerPrefs.Save ();
	}
	
	public void SetRanchFarm(bool v){
		mRanchFarm	=	v;
		PlayerPrefs.SetInt("mRanchFarm", mRanchFarm ? 1 : 0);
        PlayerPrefs.Save ();
	}
	
	public void SetProductFactory(bool v){
		mProductFactory	=	v;
		PlayerPrefs.SetInt("mProductFactory", mProductFactory ? 1 : 0);
        PlayerPrefs.Save ();
	}
	
	public void SetGoldFactory(bool v){
		mGoldFactory	=	v;
		PlayerPrefs.SetInt("mGoldFactory", mGoldFactory ? 1 : 0);
        PlayerPrefs.Save ();
	}
	
	public void SetAlba(bool v){
		mAlba	=	v;
		PlayerPrefs.SetInt("mAlba", mAlba ? 1 : 0);
        PlayerPrefs.Save ();
	}
	
	public void SetGuestBoard(bool v){
		mGuestBoard	=	v;
		PlayerPrefs.SetInt("mGuestBoard", mGuestBoard ? 1 : 0);
        PlayerPrefs.Save ();
	}
	
	public void SetLetter(bool v){
		mLetter	=	v;
		PlayerPrefs.SetInt("mLetter", mLetter ? 1 : 0);
        PlayerPrefs.Save ();
	}
	
	public void SetPresent(bool v){
		mPresent	=	v;
		PlayerPrefs.SetInt("mPresent", mPresent ? 1 : 0);
        PlayerPrefs.Save ();
	}
	
	public void SetInviteFriend(bool v){
		mInviteFriend = v;
		PlayerPrefs.SetInt("mInviteFriend", mInviteFriend ? 1 : 0);
        PlayerPrefs.Save ();
	}
}
