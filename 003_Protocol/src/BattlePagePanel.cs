/*
 * Drives the in-battle HUD: each frame Update pulls the boss HP rate, remaining time, potion and
 * resurrection counts and skill points from the game controller and the shared battle data, and
 * redraws the bars, labels and buttons. Button taps reach handlers wired by method-name strings in
 * Start. Potion and special-skill taps only send protocol requests, while UsePotion,
 * ResurrectionChar and UseSpecialSkill are the public methods that apply the effects. Pausing uses
 * Time.timeScale as its flag, saves the controller state, blocks input and creates a pause panel
 * that holds a reference back to this HUD. The static helpers set a boss name label or choose a
 * boss face region in a sprite sheet from a monster index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattlePagePanel : GUIControllerBase
{
    public UIProgressBar bossProgressBar;
    public SpriteText bossName;
    public SpriteText timeLabel;
    public ParseXmlTable monsterTable;
    public UIButton pauseBtn;
    public UIButton resurrectionBtn;
    public SimpleSprite resurrectionImage;
    public SimpleSprite monFaceImage;
    public SpriteText resurrectionNumber;
    public UIButton potionBtn;
    public SimpleSprite potionImage;
    public SpriteText potionNumber;
    public UIStateToggleBtn specialToggleBtn;
    public UIProgressBar[] specialProgressLV;
    public UIStateToggleBtn[] starImages;
  
    public BattleMode currentBattleMode;
    private GameObject mPausePanel;
    
    /// <summary>
    /// Pause, potion, skill and resurrection handlers and the time label all read this controller;
    /// only the boss bar update checks it for null.
    /// </summary>
    [HideInInspector]
    public GameControllerAlvevik gameController;
  
    /// <summary>
    /// Starting at -1 matches no level, so the first SetSpecialSkillStatus call always applies a
    /// grade to the toggle button, level 0 included.
    /// </summary>
    private int curSpecialGrade = -1;
  
    private void MakePausePanel()
    {
        // The pause panel gets this HUD so its buttons can call back into it, and the time scale
        // of 0 set below is what UsePause later reads as the paused state.
        mPausePanel = ManagerBase<UIFullController>.instance.CreatePausePanel();
        mPausePanel.GetComponent<BattlePausePagePanel>().battlePagePanel = this;

        Time.timeScale = 0;
    }

    private void DeletePausePanel() 
    {
        if (mPausePanel != null) 
        {
          Destroy(mPausePanel); 
        }
        
        // Normal speed is restored even when no panel exists, so PauseOff always resumes time.
        Time.timeScale = 1.0f;
    }

    void InitXML() 
    {
        monsterTable = Singleton<TableInfo>.instance.monsterTable;
    }
  
    void Init() 
    {
        // The face, boss name and star display all come from the current battle index and mode in
        // the shared user data.
        Singleton<BattleMgr>.instance.SetUvPic(this.monFaceImage, true);
        Singleton<BattleMgr>.instance.BossName(bossName, Singleton<UserInfo>.instance.battles.BattleIndex);
        Singleton<BattleMgr>.instance.starImages(Singleton<UserInfo>.instance.battles.BattleMode, starImages);
    }
  
  void Start()
  {
    if (gameController){
    }
    Init();
    InitXML();

    // 이벤트 연결
    pauseBtn.scriptWithMethodToInvoke = this;
    // Buttons call their handlers by name string, so renaming ClickPause, ClickResurrection or
    // ClickPotion disconnects them without an error at compile time.
    pauseBtn.methodToInvoke = "ClickPause";
    
    resurrectionBtn.scriptWithMethodToInvoke = this;
    resurrectionBtn.methodToInvoke = "ClickResurrection";
    
    potionBtn.scriptWithMethodToInvoke = this;
    potionBtn.methodToInvoke = "ClickPotion";
    
    // A separate GameObject holds the heal sound for the potion button. It is attached only if
    // sound effects were enabled when the panel started; later changes to that setting are not
    // picked up here.
    GameObject go = new GameObject();
    go.AddComponent<AudioSource>();
    go.audio.playOnAwake = false;
    go.audio.clip = Singleton<AssetBundleMgr>.instance.Load<AudioClip>("Sound/Battle/se_battle_potion_heal_001");
    if (SoundMgr.instance.playEffect)
    potionBtn.soundOnClick = go.audio;

    // Item image regions come from the item table through the ids passed here; UpdateUVs must
    // follow SetLowerLeftPixel for the new region to appear.
    resurrectionImage.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(resurrectionImage.transform, 108));
    resurrectionImage.UpdateUVs();

    potionImage.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(potionImage.transform, 107));
    potionImage.UpdateUVs();

    // Unlike the other buttons, the skill toggle uses an input delegate, so ClickSpecialSkill
    // receives every pointer event and has to filter for taps itself.
    specialToggleBtn.SetInputDelegate(ClickSpecialSkill);
  }
  
    protected override void Update()
    {
        if (gameController != null)
        {
            // The HP rate goes straight into the bar value, so it is expected as a fraction from 0
            // to 1.
            bossProgressBar.Value = gameController.GetBossHPRate();
        }

        // The button is disabled whenever no potions are left, so ClickPotion can only fire while
        // at least one remains.
        potionBtn.controlIsEnabled = (Singleton<UserInfo>.instance.battles.numPotion > 0);
        potionNumber.Text = Singleton<UserInfo>.instance.battles.numPotion.ToString();

        // Minutes and seconds are both truncated. For example, 125.7 seconds remaining gives 2 and
        // 5, shown as 02:05.
        timeLabel.Text = string.Format("{0:00}:{1:00}",(int)(gameController.remainingGameTime/60),
                                   (int)(gameController.remainingGameTime%60));
        
        CheckAndVisibleRegenButton();

        resurrectionNumber.Text = Singleton<UserInfo>.instance.battles.numResurrection.ToString();
        
        // The bars and skill grade follow the shared skill point value every frame, so any change
        // to that value shows up on the next frame.
        SetSpecialSkillStatus(Singleton<UserInfo>.instance.battles.skillPoint);
    }
    
    protected override void OnDestroy()
    {
        base.OnDestroy();
    
        // DestroyImmediate removes the pause panel during teardown so it does not outlive the HUD
        // it refers to.
        if( mPausePanel != null )
          DestroyImmediate( mPausePanel );
    }

    // event handler
    void ClickPause()
    {
        UsePause();
    }
    
    public void UsePause()
    {
        // The time scale acts as the pause flag: any value below 1, including the 0 set by
        // MakePausePanel, counts as paused.
        if (Time.timeScale >= 1)
        {
            PauseOn();
        }
        else
        {
            PauseOff();
        }
    }
    
    public void PauseOn()
    {
        // The state active before pausing is saved first so that PauseOff can restore exactly that
        // state.
        gameController.previousState = gameController.currentState;
        gameController.currentState = GameControllerAlvevik.GameState.Pause;
        gameController.camController.isFreezed = true;
        
        // Disabling the colliders, along with the pick controller, stops the HUD buttons and world
        // picking from taking input while the pause panel is up.
        specialToggleBtn.collider.enabled = false;
        potionBtn.collider.enabled = false;
        resurrectionBtn.collider.enabled = false;
        
        ManagerBase<PickController>.instance.enabled = false;

        MakePausePanel();

        Debug.Log("ClickPause ON");
    }
    
    public void PauseOff()
    {
        gameController.currentState = gameController.previousState;
        gameController.camController.isFreezed = false;
        
        specialToggleBtn.collider.enabled = true;
        potionBtn.collider.enabled = true;
        resurrectionBtn.collider.enabled = true;
        
        ManagerBase<PickController>.instance.enabled = true;
        
        DeletePausePanel();

        Debug.Log("ClickPause OFF");
    }
    
    public void GiveUp()
    {
        // Unpausing first restores the time scale and the saved state, and only then is the battle
        // ended as a loss.
        PauseOff();
        gameController.EndGame(false);
    }
    
    void ClickResurrection()
    {
        Debug.Log("ClickResurrection");

        // Once the battle has ended, no regen buttons are shown.
        if (gameController.isBattleEnd)
        {
            return;
        }

        // Each dead hero gets its own regen button; the revival itself happens through
        // ResurrectionChar with the tapped hero's object.
        foreach (BattleActor hero in MessageDispatcher.Instance.vikingList)
        {
            if (hero.IsDie())
            {
                hero.ShowRegenButton();
            }
        }
    }
    
    void ClickPotion()
    {
        Debug.Log("ClickPotion : " + Singleton<UserInfo>.instance.battles.numPotion);
        
        // if not NORMAL battle, do nothing
        if (gameController.currentState != GameControllerAlvevik.GameState.Update)
        {
            return;
        }

		// Nothing is deducted locally; only the request is sent here, and UsePotion is the method
		// that heals and decrements the count.
		ProtocolMgr.instance.battleProtocol.ReqUsePotion();
    }

    void ClickSpecialSkill(ref POINTER_INFO ptr)
    {
        // Only taps pass through; every other pointer event on the toggle is ignored.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        // if not NORMAL battle, do nothing
        if (gameController.currentState != GameControllerAlvevik.GameState.Update)
        {
            return;
        }

        // Toggle states 0 to 2 correspond to skill levels 1 to 3 as set by SetSpecialSkillGrade;
        // any other state sends nothing.
        switch (specialToggleBtn.StateNum)
        {
        case 0:
        case 1:
        case 2:
            // send request
		    ProtocolMgr.instance.battleProtocol.ReqUseSpecialSkill();
            break;
        };
    }
    
    /// <summary>
    /// Maps monster indexes 0 to 5 to a localized text entry; any other index leaves the label
    /// unchanged.
    /// </summary>
    public static void SetBossName(SpriteText _boosName, int monIndex)
    {
        switch (monIndex)
        {
        case 0:
            _boosName.Text = Singleton<LanguageMgr>.instance.GetEtc(50097).explanation;
            break;
        case 1:
            _boosName.Text = Singleton<LanguageMgr>.instance.GetEtc(50098).explanation;
            break;
        case 2:
            _boosName.Text = Singleton<LanguageMgr>.instance.GetEtc(50099).explanation;
            break;
        case 3:
            _boosName.Text = Singleton<LanguageMgr>.instance.GetEtc(50100).explanation;
            break;
        case 4:
            _boosName.Text = Singleton<LanguageMgr>.instance.GetEtc(50101).explanation;
            break;
        case 5:
            _boosName.Text = Singleton<LanguageMgr>.instance.GetEtc(50102).explanation;
            break;
        }
    }
    
    /// <summary>
    /// Converts a 1-based monster index into a cell of a 72-pixel grid. After 1 is subtracted, the
    /// remainder by the section count picks the case and the quotient picks the column. For
    /// example, with a section count of 3 and index 8, the value 7 gives section 1 and column 2, so
    /// the lower-left pixel is (504, 72). In master mode 3 is subtracted from the section first. A
    /// section that matches no case keeps (72, 72).
    /// </summary>
    public static void SetBossFace(SimpleSprite _bossFaceImg, int monIndex)
    {
        monIndex -= 1;
        
        int section = monIndex % Singleton<GameInfo>.instance.monDivideSection
                        - ((Singleton<GameInfo>.instance.isMasterMode) ? 3 : 0);
        monIndex /= Singleton<GameInfo>.instance.monDivideSection;
        
        Debug.Log("SetBossFace : " + monIndex +" : "+ (monIndex % Singleton<GameInfo>.instance.monDivideSection)
                  +" : "+ section + " : " + monIndex);
        _bossFaceImg.SetPixelDimensions(72, 72);
        _bossFaceImg.SetSize(70, 70);
                
                float posX = 72;
                float posY = 72; 
            switch (section)
            {
            case 0:
                posX = monIndex*72;
            break;
            case 1:
                posX = 360+monIndex*72;
            break;
            case 2:
                posX = monIndex*72;
                posY = 586;
            break;
        }
        _bossFaceImg.SetLowerLeftPixel(new Vector2(posX, posY));
        _bossFaceImg.UpdateUVs();
    }

    /// <summary>
    /// Splits the index the same way as SetBossFace, without the master-mode shift, into 168 by 108
    /// cells at fixed coordinates. The quotient picks one of six groups and the section picks a
    /// variant within that group. For example, with a section count of 3 and index 5, the value 4
    /// gives group 1 and section 1, so the cell starts at (506.5, 294). Group 5 has a single
    /// position whatever the section, and unmatched values fall back to (0, 0).
    /// </summary>
    public static void SetBossBigFace(SimpleSprite _bossFaceImg, int monIndex)
    {
        monIndex -= 1;
        
        int section = monIndex % Singleton<GameInfo>.instance.monDivideSection;
        monIndex /= Singleton<GameInfo>.instance.monDivideSection;
        
        _bossFaceImg.SetPixelDimensions(168, 108);
        _bossFaceImg.SetSize(168, 108);
                
                float posX = 0;
                float posY = 0; 
        switch(monIndex)
        {
        case 0:
            switch (section)
            {
            case 0:
                posX = 0;
                posY = 184.5f;
                break;
            case 1:
                posX = 506.5f;
                posY = 184.5f;
                break;
            case 2:
                posX = 506.5f;
                posY = 402.25f;
                break;
            }
            break;
        case 1:
            switch (section)
            {
            case 0:
                posX = 0.0f;
                posY = 294.0f;
                break;
            case 1:
                posX = 506.5f;
                posY = 294.0f;
                break;
            case 2:
                posX = 506.5f;
                posY = 511.75f;
                break;
            }
            break;
        case 2:
            switch (section)
            {
            case 0:
                posX = 168.5f;
                posY = 294.0f;
                break;
            case 1:
                posX = 675f;
                posY = 294.0f;
                break;
            case 2:
                posX = 675f;
                posY = 511.75f;
                break;
            }
            break;
        case 3:
            switch (section)
            {
            case 0:
                posX = 168.5f;
                posY = 184.5f;
                break;
            case 1:
                posX = 675f;
                posY = 184.5f;
                break;
            case 2:
                posX = 675f;
                posY = 402.25f;
                break;
            }
            break;
        case 4:
            switch (section)
            {
            case 0:
                posX = 337.5f;
                posY = 184.5f;
                break;
            case 1:
                posX = 844f;
                posY = 184.5f;
                break;
            case 2:
                posX = 844f;
                posY = 402.25f;
                break;
            }
            break;
        case 5:
            posX = 337.5f;
            posY = 294.0f;
            break;
        }
        _bossFaceImg.SetLowerLeftPixel((Vector3)new Vector2(posX, posY));
        // CalcSize recomputes the sprite size from the new region before the UVs are refreshed.
        _bossFaceImg.CalcSize();
        _bossFaceImg.UpdateUVs();
    }
    
    void SetSpecialSkillStatus(int skillPoint)
    {
        // The number of bars sets how many skill levels exist; each full bar is one level.
        int maxCnt = specialProgressLV.Length;
        // The division is done in floating point. For example, a maximum of 100 over 3 bars gives a
        // cost of 33.3.
        float skillCost = 
            Singleton<UserInfo>.instance.battles.maxSkillPoint / (float)maxCnt;
        
        // With a cost of 33.3 and 70 points, the level is 2 and the third bar shows 3.4/33.3.
        int curLv = (int)((float)skillPoint / skillCost);
        float curCost = skillPoint%skillCost;
        
        // Bars below the current level are filled. Bars beyond the partial one are not touched
        // here and keep their previous value.
        for (int i=0; i<curLv; i++)
        {
            specialProgressLV[i].Value = 1.0f;
        }
        
        // When the points reach the maximum, curLv equals the bar count and there is no partial
        // bar, so this guard keeps the index in range.
        if (curLv < maxCnt)
        {
            specialProgressLV[curLv].Value = (float)curCost / skillCost;
        }
        
        // 현재 스킬 포인트가 변경 됐다면 스킬 레벨도 변경한다.
        if (curSpecialGrade != curLv)
        {
            // The grade is applied only when it changes, so the toggle state is not reset every
            // frame.
            curSpecialGrade = curLv;
            SetSpecialSkillGrade(curSpecialGrade);
        }
    }
    
    /// <summary>
    /// Level 0 disables the toggle. Levels 1 to 3 enable it and select toggle state level minus 1.
    /// Higher levels only enable it and leave the toggle state as it was.
    /// </summary>
    void SetSpecialSkillGrade(int level)
    {
        switch (level)
        {
        case 0:
            specialToggleBtn.controlIsEnabled = false;
            break;
        case 1:
            specialToggleBtn.controlIsEnabled = true;
            specialToggleBtn.SetToggleState((int)(level-1));
            break;
        case 2:
            specialToggleBtn.SetToggleState((int)(level-1));
            break;
        case 3:
            specialToggleBtn.SetToggleState((int)(level-1));
            break;
        };

        if (level == 0)
        {
            specialToggleBtn.controlIsEnabled = false;
        }
        else
        {
            specialToggleBtn.controlIsEnabled = true;
        }
    }

    /// <summary>
    /// Called every frame from Update. If any hero is dead, the button is shown and enabled only
    /// while resurrections remain. If no hero is dead, it is disabled and hidden. An already
    /// visible button is enabled only on its transition from hidden.
    /// </summary>
    public void CheckAndVisibleRegenButton()
    {
        bool isExistDeadUserList = false;
    
        foreach (BaseActor hero in MessageDispatcher.Instance.vikingList)
        {
            if (hero.IsDie())
            {
                isExistDeadUserList = true;
                break;
            }
        }
    
        if (isExistDeadUserList)
        {
            if (Singleton<UserInfo>.instance.battles.numResurrection > 0)
            {
                if (resurrectionBtn.gameObject.active == false)
                {
                    resurrectionBtn.gameObject.SetActiveRecursively(true);
                    resurrectionBtn.controlIsEnabled = true;
                }
            }
            else
            {
                resurrectionBtn.gameObject.SetActiveRecursively(true);
                resurrectionBtn.controlIsEnabled = false;
            }
        }
        else 
        {
            if (resurrectionBtn.gameObject.active == true)
            {
                resurrectionBtn.controlIsEnabled = false;
                resurrectionBtn.gameObject.SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// Each living hero is healed through Heal(0.4f) and one potion is removed. Dead heroes are
    /// skipped, and with no potions nothing happens, so the count never drops below zero here.
    /// </summary>
    public void UsePotion()
    {
        if (Singleton<UserInfo>.instance.battles.numPotion > 0)
        {
            SoundMgr.instance.PlayClip("Sound/sound_effect_battle_potion");

            foreach (BaseActor hero in MessageDispatcher.Instance.vikingList)
            {
                if (!hero.IsDie())
                {
                    hero.pawnBaseData.Heal(0.4f);
                }
            }
            Singleton<UserInfo>.instance.battles.numPotion--;
        }
    }
    
    /// <summary>
    /// Revives only a dead hero whose GameObject is the given target; a target that matches no dead
    /// hero has no effect.
    /// </summary>
    public void ResurrectionChar(GameObject target)
    {
        foreach (BattleActor hero in MessageDispatcher.Instance.vikingList)
        {
            if (hero.IsDie() && hero.gameObject == target)
            {
                hero.UseResurrection();
            }
        }
    }

    /// <summary>
    /// Ignored before the game starts or after the battle ends. The toggle is disabled and every
    /// bar is emptied when the meteors start.
    /// </summary>
    public void UseSpecialSkill(int skillLevel)
    {
        if (!gameController.isGameStarted || gameController.isBattleEnd)
        {
            return;
        }

        specialToggleBtn.controlIsEnabled = false;

        // The coroutine runs on the game controller, so it depends on that object's lifetime
        // rather than this panel's.
        gameController.StartCoroutine(DoSpecialSkill(skillLevel));

        // progress bar reset
        for (int i=0; i<specialProgressLV.Length; i++)
        {
            specialProgressLV[i].Value = 0.0f;
        }
    }

    /// <summary>
    /// Drops a series of meteors 0.2 seconds apart, scaled by skill level, then shakes the camera.
    /// Only the meteor with i equal to 4 carries the damage callback. When it explodes, each living
    /// boss loses damageRate of its max HP and every other living enemy takes its full max HP. For
    /// example, level 2 against a boss with 10000 max HP deals 1000.
    /// </summary>
    IEnumerator DoSpecialSkill(int skillLevel)
    {
        // Levels outside 1 to 3 keep the default of 4 percent.
        float damageRate = 0.04f;
        switch (skillLevel)
        {
        case 1:
            damageRate = 0.04f;
            break;
        case 2:
            damageRate = 0.1f;
            break;
        case 3:
            damageRate = 0.2f;
            break;
        }

        int count = 0;
        // If the object name contains any of the three listed substrings, the meteor count drops
        // from 10 to 4.
        if (!name.Contains("PANTECH") &&
            !name.Contains("SU640") &&
            !name.Contains("M110S"))
        {
            count = 10;
        }
        else
        {
            count = 4;
        }
        
        for (int i=0; i<count; i++)
        {
            // Integer Random.Range excludes its upper bound, so values 6 to 9 pick variant 001,
            // about 40 percent of the time.
            GameObject prefab =
                Instantiate(
                    Singleton<ResourceMgr>.instance.Load(
                        "Prefab/fx_skill_meteor_stone_" +
                        ((Random.Range(0,10) > 5) ? "001" : "002"))) as GameObject;
                        
            // Scale, particle size and sideways velocity all grow linearly with level, so level 3
            // is three times level 1.
            prefab.transform.localScale = new Vector3(skillLevel, skillLevel, skillLevel);
            
            SoundMgr.instance.PlayRandomClip(
                new string[]{"Sound/Battle/se_battle_common_meteor_shot_002",
                             "Sound/Battle/se_battle_common_meteor_shot_003"});

            ParticleEmitter emit = prefab.GetComponentInChildren<ParticleEmitter>();
            if (emit != null)
            {
                emit.minSize *= skillLevel;
                emit.maxSize *= skillLevel;
                
                Vector3 vel = emit.localVelocity;
                vel.x *= skillLevel;
                emit.localVelocity = vel;
            }
                        
            // The launch point depends on which scene is current.
            if (GlobalSceneController.instance.currentScene == SceneType.Battle_Pig)
            {
                prefab.transform.position = new Vector3(-30, 30, 15);
            }
            else
            {
                prefab.transform.position = new Vector3(-15, 30, -30);
            }
            
            ProjectileBaseNew.MakeCollision(prefab, new Vector3(1, 1, 1));
            ProjectileBaseNew projectile = prefab.AddComponent<ProjectileBaseNew>();
            projectile.damageType = EDamageType.Magical;
            // The explosion effect name is built from the level, so each level from 1 to 3 needs a
            // matching prefab.
            projectile.explodeEffectName = "Prefab/fx_skill_meteor_boom_00" + skillLevel;

            // The target is a random offset from the first boss, with x from -3 to 14 and z from
            // -13 to 12 because the upper bounds are exclusive; bossActors must hold at least one
            // entry.
            Vector3 destPos = new Vector3(Random.Range(-3, 15), 0,
                                          Random.Range(-13, 13))
                                          + gameController.bossActors[0].transform.position;
            projectile.InitProjectile(20, 0, destPos, gameController.bossActors[0].gameObject);
            
            if (i == 4)
            {
                projectile.explodeFunc = delegate()
                    {
                        SoundMgr.instance.PlayRandomClip(
                                  new string[]{"Sound/Battle/se_battle_common_meteor_hit_002",
                                               "Sound/Battle/se_battle_common_meteor_hit_003"});
                        List<BaseActor> enemies = MessageDispatcher.Instance.GetEnemies();
                        
                        foreach (BattleActor enemy in enemies)
                        {
                            if (enemy.IsDie())
                            {
                                continue;
                            }

                            if (enemy.pawnBaseData.actorType == ActorType.Boss)
                            {
                                // Damage from the barrage is credited to the first hero in the
                                // list.
                                MessageDispatcher.Instance.Discharge(
                                                 enemy,
                                                 MessageDispatcher.Instance.vikingList[0],
                                                 new AttackEvent((int)(enemy.pawnBaseData.maxHp * damageRate),
                                                                 EDamageType.Physical,
                                                                 false,
                                                                 0.0f));
                            }
                            else
                            {
                                MessageDispatcher.Instance.Discharge(
                                                 enemy,
                                                 MessageDispatcher.Instance.vikingList[0],
                                                 new AttackEvent((int)enemy.pawnBaseData.maxHp,
                                                                 EDamageType.Physical,
                                                                 false,
                                                                 0.0f));
                            }
                        }
                    };
            }
            else 
            {
                projectile.explodeFunc = delegate()
                    {
                        SoundMgr.instance.PlayRandomClip(
                                  new string[]{"Sound/Battle/se_battle_common_meteor_hit_002",
                                               "Sound/Battle/se_battle_common_meteor_hit_003"});
                    };
            }
            // WaitForSeconds follows the scaled time, so pausing with a time scale of 0 also halts
            // the barrage.
            yield return new WaitForSeconds(0.2f);
        }

        // The camera shakes once all meteors have been launched, not when they land.
        gameController.camController.ShakeCameraAlvevik(2.0f, 0.75f, 35, 16);
    }
}
