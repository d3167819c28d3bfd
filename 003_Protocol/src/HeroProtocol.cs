/*
 * Sends hero requests as uidx JSON and handles the server's replies. Process reads the reply's cmd
 * and passes employ replies to ProcessEmploy. ProcessEmploy builds the hero's record and scene
 * object, dresses it, and plays a birth animation while music and input are held. Equip replies
 * run whatever callback the last ReqSetItem stored. Every reply, handled or not, sets the Heros
 * bit on the shared UserInfo request option.
 */
using VK;
using UnityEngine;

public class HeroProtocol : Protocol.ProtocolBase
{
	// Function Delegate
	private System.Action ChangeEquip;
	
	public HeroProtocol() {}

	// Process
	public override void Error (JSONObject jsonObject)
	{
		try
		{	
			// A failed parse or cast ends up in the catch below, which logs the exception and the
			// whole reply instead of rethrowing.
			Protocol.Errno errNum = (Protocol.Errno) (int) jsonObject["errno"].ln;
			switch(errNum)
			{
			default: Debug.Log ("HeroErrorProcess Fail! : "+errNum); break;
			}
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.ToString());
			Debug.LogError(string.Concat("HeroProtocol Error() :\n" + jsonObject.print()));
		}
	}

	public override void Process (JSONObject jsonObject)
	{		
		int cmd 	= (int) jsonObject["cmd"].ln;

        switch (cmd) 
		{
            case (int)Protocol.Req.HERO_EMPLOY:
                {
                    ProcessEmploy(jsonObject);
                    break;
                }
            case (int)Protocol.Req.HERO_UNEMPLOY:
                {
                    break;
                }

            case (int)Protocol.Req.HERO_UPGRADE:
                break;
            case (int)Protocol.Req.HERO_EQUIP:
                if (ChangeEquip != null)
                    ChangeEquip();

                break;
            default:
                break;
		}

		// The bit is ORed in after the switch, so it builds up across replies, including unknown
		// cmds; nothing here clears it.
		Singleton<UserInfo>.instance.userInfoRequestOption |= UserProtocol.UserInfoOption.Heros;
	}

	public void ProcessEmploy(JSONObject jsonObject)
	{
		// A reply without info does nothing. info[0] gives the hero type, and info[1] becomes the
		// first HeroInfo argument.
		if(JSONObject.IsNull(jsonObject["info"]) == false)
		{
			int heroType 			= (int) jsonObject["info"][0].ln;	// type
			long blds_idx 	        = jsonObject["info"][1].ln;	// bldgid

			// A hero is employed only while fewer than two are held and the type exists in the
			// hero table; otherwise the reply is dropped without a message.
			if(Singleton<UserInfo>.instance.heros.Count < 2 &&
			   Singleton<TableInfo>.instance.heroDataInfoTable.Contains(heroType)) {
				UserInfo.HeroInfo newHeroInfo;
                TableInfo.HeroDataInfo heroDataInfo = (TableInfo.HeroDataInfo)Singleton<TableInfo>.instance.heroDataInfoTable[heroType];
                newHeroInfo = new UserInfo.HeroInfo(blds_idx, heroType, 0, 0,
                                                    heroDataInfo.helmetIndex, heroDataInfo.armorIndex, heroDataInfo.weaponIndex);

				// 히어로 전용 이벤트
				GameObject heroObj = ManagerBase<LandMgr>.instance.CreateHero((int)newHeroInfo.type, true/*이벤트를 통한 용병 생성이어서 true로 넣어준다.*/);
				newHeroInfo.obj = heroObj;

				Singleton<UserInfo>.instance.heros.Add(newHeroInfo);

				// The layer comes from the count after Add: the first hero, with count 1, goes to
				// layer 10 and the second to 11, so Add must come first.
				TempUtil.SetLayerWithChildren(heroObj, 10 + Singleton<UserInfo>.instance.heros.Count - 1);
				
				//파츠 교체.
				var heroActor = heroObj.GetComponent<BattleActor>() as BattleActor;
				if (heroActor != null)
				{
					heroActor.HideAllParts();
					heroActor.ChangeParts(newHeroInfo.weaponType);
					heroActor.ChangeParts(newHeroInfo.armorType);
					heroActor.ChangeParts(newHeroInfo.helmetType);
				}

				// Music and input stay held until the birth state's updateEndFunc runs; until then
				// both stay paused and locked.
				SoundMgr.instance.PauseBGM();
				UIManager.instance.LockInput();
				var battleActor = heroObj.GetComponent<BattleActor>() as BattleActor;
				BattleActor.BattleBirthState birthState = null;
				// There is no default case. A class outside these five leaves birthState null, and
				// the next line throws.
				switch (battleActor.pawnBaseData.charClass)
				{
				case CharClass.Archer:
					birthState = new ArcherActor.ArcherBirthState(battleActor);
					break;
				case CharClass.Berserker:
					birthState = new BerserkerActor.BerserkerBirthState(battleActor);
					break;
				case CharClass.Sorcerer:
					birthState = new SorceressActor.SorceressBirthState(battleActor);
					break;
				case CharClass.Warrior:
					birthState = new WarriorActor.WarriorBirthState(battleActor);
					break;
				case CharClass.Wizard:
					birthState = new WizardActor.WizardBirthState(battleActor);
					break;
				}
				// The position is saved before the hero is moved to (0, 2000, 0) below, so the
				// birth state keeps the real spot. The scale is saved because the end callback
				// restores it.
				birthState.savedPos   = battleActor.transform.position;
				birthState.savedScale = heroObj.transform.localScale;
				birthState.updateEndFunc = delegate()
				{
					if (heroObj.GetComponent<PickableMover>() is PickableMover)
						heroObj.GetComponent<PickableMover>().enabled = true;

					SoundMgr.instance.playBGM = true;
					SoundMgr.instance.ResumeBGM();
					UIManager.instance.UnlockInput();

					heroObj.transform.localScale = birthState.savedScale;
					
					ProtocolMgr.instance.questProtocol.ReqQuestComplte(1); // “영웅을 고용하라”
				};
				battleActor.transform.position = new Vector3(0f, 2000f, 0f);
				battleActor.StateMachine.ChangeState(birthState);
				
				// playBGM is switched off here, after the state change, and the end callback
				// switches it back on.
				SoundMgr.instance.playBGM = false;

				// 상점 리스트 초기화.
				Singleton<GameInfo>.instance.ReSetSmithySortDataInit();

                ManagerBase<LandMgr>.instance.AddHeroCamera(heroObj, battleActor.pawnBaseData.charClass);
			}
		}
	}
	
	// Request
    public void ReqEmployHero(int heroType)
	{
		// Each request starts from the base class's uidx JSON and appends its arguments in call
		// order; the cmd code is passed separately to SendJsonDataObject.
		JSONObject jsonData = CreateUidxJson();
		jsonData.AddField(heroType);

		SendJsonDataObject((int)Protocol.Req.HERO_EMPLOY, jsonData);
	}
	
	public void ReqUnemployHero(long heroIdx)
	{
		JSONObject jsonData = CreateUidxJson();
        jsonData.AddField(heroIdx);

		SendJsonDataObject((int)Protocol.Req.HERO_UNEMPLOY, jsonData);
	}

	public void ReqUpgrade(long heroIdx, int upgradeType)
	{
		JSONObject jsonData = CreateUidxJson();
		jsonData.AddField(heroIdx);
		jsonData.AddField(upgradeType);
		SendJsonDataObject((int)Protocol.Req.HERO_UPGRADE, jsonData);
	}

    public void ReqSetItem(long heroIdx, int itemIdx, System.Action ChangeEquipAction = null)
    {
        JSONObject jsonData = CreateUidxJson();

        jsonData.AddField(heroIdx);
        jsonData.AddField(itemIdx);
        // The callback is stored before sending, so it is in place when the reply arrives.
        ChangeEquip = ChangeEquipAction;
        SendJsonDataObject((int)Protocol.Req.HERO_EQUIP, jsonData);
    }
}
