/*
 * Fills one team member's card on the battle result screen and lets the player follow that member.
 * Awake caches the reward group and the normal base button. Init must then be called with the
 * result and team data; it stores both before InitUI writes the level, rewards, name, photo and
 * class icon and chooses between the normal and friend backgrounds. FriendAddClick registers a
 * standby entry and sends the friend request; on success it switches the card to the friend
 * background and disables the button.
 */
using UnityEngine;

public class BattleResultFriendBox : GUIControllerBase
{
    private GameObject m_RewardGroup;
    private GameObject m_NormalBaseGroup;
    private GameObject m_FriendBaseGroup;
    private BTButton m_NormalBase;
    private BTButton m_FriendAddBtn;
    private UserInfo.BattleResultInfo m_FriendInfo;
    private BattleTeamInfo			  m_TeamInfo;
    
    /// <summary>
    /// hero.type indexes this table directly, so it must be 0 to 5.
    /// </summary>
    private Vector2[] m_ClassImagePos = new Vector2[]
												{    //직업 이미지 번호 좌표
											     	 new Vector2(156, 156), //Assassin(암살자)   	 => 0
											     	 new Vector2(0, 78),    //Berserker(버서커)  	=> 1
											     	 new Vector2(156, 78),  //Lancer(랜서)       		=> 2
											   		 new Vector2(78, 156),  //Magician(마법사)   	=> 3
												     new Vector2(0, 156),   //Soldier(정령술사)   		=> 4
												     new Vector2(78, 78)    //Warrior(워리어)  		=> 5
           									   };
    
	void Awake()
	{
        InitBase();
	}
	
    void InitBase()
    {
        // 보상 그룹
        m_RewardGroup = gameObject.transform.Find("RewardGroup").gameObject;
            
        // 친구/팔로잉 하지 않은 유저 표시
        m_NormalBase = gameObject.transform.Find("Base/NormalBase").GetComponent<BTButton>();        
    }
    
    public void Init(UserInfo.BattleResultInfo friendInfo, BattleTeamInfo teamInfo)
    {
        // 이전 분기 체크 팝업이 있다면 지운다
        ManagerBase<UIFullController>.instance.DestoryQuestPopups();
        
        // Both fields must be stored before InitUI runs, because it reads them.
        m_FriendInfo = friendInfo;
        m_TeamInfo   = teamInfo;
        
        InitUI();
    }
    
    void InitUI()
    {
        // 유저 레벨
        GameObject userLevel = gameObject.transform.Find("LevelGroup").gameObject;
        userLevel.transform.Find("LVText").GetComponent<SpriteText>().Text = "LV";
        userLevel.transform.Find("UserLevelText").GetComponent<SpriteText>().Text = m_TeamInfo.level.ToString();
        
        // 보상
        m_RewardGroup.transform.Find("ExpBase").GetComponent<BTButton>().Text    = m_FriendInfo.exp.ToString();
        m_RewardGroup.transform.Find("GoldBase").GetComponent<BTButton>().Text   = m_FriendInfo.gold.ToString();
        m_RewardGroup.transform.Find("HeartBase").GetComponent<BTButton>().Text  = m_FriendInfo.heart.ToString();
            
        // 친구 버튼
        m_FriendAddBtn = gameObject.transform.Find("FriendAddBtn").GetComponent<BTButton>();
        m_FriendAddBtn.scriptWithMethodToInvoke = this;
        m_FriendAddBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50239).explanation;
        
        // Team members whose uidx is from 1 to 5 get no add button.
        if (m_TeamInfo.uidx >= 1 && m_TeamInfo.uidx <= 5 )
        {
            m_FriendAddBtn.gameObject.SetActiveRecursively(false);
        }
        
        GameObject baseGroup = gameObject.transform.Find("Base").gameObject;
        m_NormalBaseGroup = baseGroup.transform.Find("NormalBase").gameObject;
        m_FriendBaseGroup = baseGroup.transform.Find("FriendBase").gameObject;

        // Both backgrounds widen by 30 percent of the width difference reported by GUIControlMgr.
        // GetBackgroundWidth returns this widened value, because it reads the same NormalBase
        // object found in InitBase.
        m_NormalBaseGroup.GetComponent<BTButton>().width += (ManagerBase<GUIControlMgr>.instance.differWidth * 0.3f);
        m_FriendBaseGroup.GetComponent<BTButton>().width += (ManagerBase<GUIControlMgr>.instance.differWidth * 0.3f);

        // An etc of 0 or less shows the normal background. A positive value shows the friend
        // background and disables the add button, so FriendAddClick returns early.
        if( m_FriendInfo.etc <= 0 )
        {
            m_FriendBaseGroup.gameObject.SetActiveRecursively(false);            
        }
        else
        {
            m_NormalBaseGroup.gameObject.SetActiveRecursively(false);
            m_FriendAddBtn.SetControlState( UIButton.CONTROL_STATE.DISABLED );
        }
        
        // 유저 이름
        gameObject.transform.Find("Name").GetComponent<SpriteText>().Text = m_TeamInfo.name;
        
        // 유저 사진
        SimpleSprite Photo = gameObject.transform.Find("Photo").GetComponent<SimpleSprite>();
        // Inactive users get a fixed photo texture and UV rect instead of an image loaded over the
        // network.
        if( Singleton<PictureManager>.instance.IsInactiveUser( m_TeamInfo.uidx ) )
        {
            #region 잠긴 유저 
            Photo.renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0 , 4);
            //Uvs설정
            Photo.SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
            #endregion
        }
        else { NetworkBase.getInstance().LoadImage( m_TeamInfo.uidx, Photo.transform, false, 0 ); }

        // 클래스 그림
        SimpleSprite ClassPic = gameObject.transform.Find("JobIcon").GetComponent<SimpleSprite>();
            ClassPic.SetLowerLeftPixel(m_ClassImagePos[m_TeamInfo.hero.type]);
    }

    public float GetBackgroundWidth()
    {
        return m_NormalBase.width;
    }

    void FriendAddClick()
    {
        // 이미 친구 체크가 됐다면 넘기
        if( m_FriendAddBtn.controlState == UIButton.CONTROL_STATE.DISABLED )
            return;
        
        // The standby entry's end callback shows an error box, and confirming it loads the logo
        // scene.
        System.Action SBEndAction = delegate()
        {
            GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, 
                                                              Singleton<LanguageMgr>.instance.GetEtc(50075).explanation,                                                              
                                                              delegate(){ GlobalSceneController.instance.LoadLevel(SceneType.Logo, true, false);}, 
                                                              null, 
                                                              null);
        };

        StandByBase standByBase = new StandByBase( StandByType.FriendAdd, 
                                           2005, 
                                           0, 
                                           delegate(int a){}, 
                                           delegate(){SBEndAction();}
                                          );
        // The request is sent only when the standby manager accepts the entry; otherwise the click
        // does nothing.
        if( ManagerBase<StandByMgr>.instance.Add( standByBase ) )
        {
            ProtocolMgr.instance.friendProtocol.ReqSetFriendAdd( m_TeamInfo.uidx , 
                                                delegate()
                                                {
                                                    // On success the follow is recorded locally, the
                                                    // card switches to the friend background, the button
                                                    // is disabled against repeat taps, and the standby
                                                    // entry is removed.
                                                    Singleton<UserInfo>.instance.AddFollowingForBattle(m_TeamInfo.uidx);
                                                    
                                                    TempUtil.Wlog( "teamInfo.uidx : " + m_TeamInfo.uidx );
                                                    m_FriendBaseGroup.SetActiveRecursively(true);
                                                    m_NormalBaseGroup.SetActiveRecursively(false);
                                                    m_FriendAddBtn.SetControlState( UIButton.CONTROL_STATE.DISABLED );
                                                    
                                                    standByBase.DestroyMe();
                                                });
        }
    }
}
