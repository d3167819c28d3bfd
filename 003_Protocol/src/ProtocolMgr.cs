/*
 * Receives decoded server replies and routes each to the protocol handler for its command group,
 * or reacts to its error code. The static constructor creates the single instance and runs
 * Initialize, which builds every handler and registers it in a dictionary keyed by PType.
 * RecieveProcess reads errno: success and duplicate payment replies go through ProcessPhoto,
 * ProcessAsset and Process on the handler chosen from cmd; some error codes get popups, scene
 * changes or an inventory refresh here; the rest go to that handler's Error. The group is the
 * command number divided by 1000.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using VK;
using Protocol;

public class ProtocolMgr : ProtocolBase {
    #region command process
    public const int pingProtocol = 9999;
   
    #endregion


    public static ProtocolMgr instance { get; private set; }
    /// <summary>
    /// A static constructor runs once, before the type is first used, so instance is built and
    /// initialized before any caller can read it.
    /// </summary>
    static ProtocolMgr() {
        if (instance == null) {
            instance = new ProtocolMgr();
            instance.Initialize();
        }
    }

    /// <summary>
    /// Maps each command group to its handler, with NotType getting a bare ProtocolBase; a PType
    /// without an entry makes the indexer throw, which RecieveProcess's catch absorbs.
    /// </summary>
    private Dictionary<PType, ProtocolBase> protocolArray;
    public UserProtocol userProtocol;
    public FriendProtocol friendProtocol;
    public BuildProtocol buildProtocol;
    public CollectProtocol collectProtocol;
    public ItemProtocol itemProtocol;
    public HeroProtocol heroProtocol;
    public BattleProtocol battleProtocol;
    public QuestProtocol questProtocol;
    public LandProtocol landProtocol;

    /// <summary>
    /// Calling this again replaces every handler and the dictionary with fresh objects.
    /// </summary>
    public void Initialize() {
        protocolArray = new Dictionary<PType,ProtocolBase>();
        userProtocol = new UserProtocol();
        friendProtocol = new FriendProtocol();
        buildProtocol = new BuildProtocol();
        itemProtocol = new ItemProtocol();
        heroProtocol = new HeroProtocol();
        battleProtocol = new BattleProtocol();
        collectProtocol = new CollectProtocol();
        questProtocol = new QuestProtocol();
        landProtocol = new LandProtocol();

        protocolArray.Add(PType.NotType, new ProtocolBase());
        protocolArray.Add(PType.User, userProtocol);
        protocolArray.Add(PType.Friend, friendProtocol);
        protocolArray.Add(PType.Building, buildProtocol);
        protocolArray.Add(PType.Item, itemProtocol);
        protocolArray.Add(PType.Hero, heroProtocol);
        protocolArray.Add(PType.Battle, battleProtocol);
        protocolArray.Add(PType.Collect, collectProtocol);
        protocolArray.Add(PType.Quest, questProtocol);
        protocolArray.Add(PType.Land, landProtocol);
    }

    public void RecieveProcess(JSONObject jsonObject)  {

        try {
            // Any error hides the loading indicator before the switch; the comm_db branch on Logo
            // or Login shows it again.
            if ((int)jsonObject["errno"].ln != (int)Protocol.Errno.not_error) {
                EZGUIController.instance.IsIndiCator(false);
            }

            switch ((Protocol.Errno)(int)jsonObject["errno"].ln) {
                case Protocol.Errno.not_error:
                // A duplicate Google payment is treated like success and dispatched normally.
                case Protocol.Errno.GooglePayment_Duplicate:
                    PType type = ParseCmd(jsonObject);
                    if (type != PType.NotType && protocolArray.ContainsKey(type)) {
                        // The three calls run in this order for every dispatched reply: photo
                        // data, asset data, then the command itself. Example: cmd 3012 gives 3012
                        // / 1000 = 3, cast to PType.
                        protocolArray[type].ProcessPhoto(jsonObject);
                        protocolArray[type].ProcessAsset(jsonObject);
                        protocolArray[type].Process(jsonObject);
                    }
                    break;

                case Errno.comm_db:
                    // On Logo or Login recovery depends on the auth platform; in other scenes the
                    // box's callback sends the player back to Logo.
                    if (GlobalSceneController.instance.currentScene == SceneType.Logo || GlobalSceneController.instance.currentScene == SceneType.Login) {
                        EZGUIController.instance.IsIndiCator(true);
                        if (GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.NewWesocial || GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.None) {
                            GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50231).explanation, Singleton<LanguageMgr>.instance.GetEtc(50075).explanation, delegate {
                                EZGUIController.instance.IsIndiCator(false);
                                // The callback rebuilds the login page, re-enables its button and
                                // scales it in before reloading Login.
                                LoginPanel loginPanel = UIFullController.instance.CreateLoginPage();
                                loginPanel.SetLoginButtonEnable(true);
                                iTween.ScaleTo(loginPanel.gameObject, Vector3.one, 0.5f);

                                GUIControlMgr.instance.SetUICameraOn();
                                GlobalSceneController.instance.LoadLevel(SceneType.Login, true, false);

                            }, null);
                        } else if (GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Kakao) {
                            // Kakao logs out through the platform binding without a message box.
                            EtceteraBindingAndroid.PlatformLogout();
                        }
                    } else {
                        GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50231).explanation, Singleton<LanguageMgr>.instance.GetEtc(50075).explanation, delegate {
                            GlobalSceneController.instance.LoadLevel(SceneType.Logo, true, false);
                        }, null);
                    }
                    break;

                case Errno.comm_timeout:
                    // Only the indicator hide before the switch applies; switch labels are
                    // distinct constants, so comm_timeout is never not_error.
                    break;

                case Errno.comm_dulogin:
                    GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50231).explanation, Singleton<LanguageMgr>.instance.GetEtc(50392).explanation, delegate {
                        // GetPage may return null, in which case only the message box appears.
                        LoginPanel loginPanel = UIFullController.instance.GetPage<LoginPanel>("UI_Prefab/LoginPanel");
                        if (loginPanel != null) {
                            loginPanel.SetLoginButtonEnable(true);
                            iTween.ScaleTo(loginPanel.gameObject, Vector3.one, 0.5f);
                        }
                    });
                    break;

                case Errno.friend_add_max:
                    GUIPopupController.instance.CreateErrorMessageBox(string.Empty, Singleton<LanguageMgr>.instance.GetEtc(50606).explanation);
                    EZGUIController.instance.IsIndiCator(false);
                    break;

                case Errno.inven_full:
                    SceneType scene = GlobalSceneController.instance.currentScene;
                    // In battle scenes the error goes to the handler for cmd, as in the default
                    // case.
                    if (scene == SceneType.Battle_Bear || scene == SceneType.Battle_Cow || scene == SceneType.Battle_Dragon || scene == SceneType.Battle_Pig || scene == SceneType.Battle_Crab) {
                        PType errType = ParseErr(jsonObject);
                        protocolArray[errType].Error(jsonObject);
                    } else {
                        // Both GameInfo events are one-shot: each is invoked or handed to the
                        // message box and then set to null, so a later error does not reuse it.
                        if (Singleton<GameInfo>.instance.innvenFullErrorEvent != null) {
                            Singleton<GameInfo>.instance.innvenFullErrorEvent.Invoke();
                            Singleton<GameInfo>.instance.innvenFullErrorEvent = null;
                        }

                        if (Singleton<GameInfo>.instance.invenFailEvent != null) {
                            UIManager.instance.UnlockInput();
                            GUIPopupController.instance.CreateErrorMessageBox(string.Empty, Singleton<LanguageMgr>.instance.GetEtc(50509).explanation, Singleton<GameInfo>.instance.invenFailEvent, null, null);
                            Singleton<GameInfo>.instance.invenFailEvent = null;
                        } else {
                            GUIPopupController.instance.CreateErrorMessageBox(string.Empty, Singleton<LanguageMgr>.instance.GetEtc(50509).explanation);
                        }

                        // The inventory is then requested again from the server.
                        instance.userProtocol.ReqInfo(UserProtocol.UserInfoOption.Inventory);
                    }
                    break;

                case Errno.photoUpload_fail:
                    PopupTypeWarning warning = GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, Singleton<LanguageMgr>.instance.GetEtc(50666).explanation);
                    // The exit button is disabled and hidden, leaving the warning without it.
                    warning.exitButton.controlIsEnabled = false;
                    ((AutoSpriteControlBase)warning.exitButton).Hide(true);
                    break;

                case Errno.user_del_account:
                    GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, Singleton<LanguageMgr>.instance.GetEtc(50391).explanation, delegate {
                        LoginPanel loginPanel = UIFullController.instance.GetPage<LoginPanel>("UI_Prefab/LoginPanel");
                        if (loginPanel != null) {
                            loginPanel.SetLoginButtonEnable(true);
                            iTween.ScaleTo(loginPanel.gameObject, Vector3.one, 0.5f);
                        }
                    });
                    break;

                default:
                    // ParseErr reads cmd just as ParseCmd does, so the error goes to the same
                    // handler a success would.
                    PType err = ParseErr(jsonObject);
                    protocolArray[err].Error(jsonObject);
                    break;
            }
        } catch (Exception e) {
            // Any exception, such as a missing handler key, hides the indicator and logs both the
            // exception and the raw JSON; the reply is then dropped.
            EZGUIController.instance.IsIndiCator(false);
            Debug.Log(e.ToString());
            Debug.Log(jsonObject.print());
        }
    }

    public void SendPing() {
       
    }
    public void RecievePing(JSONObject jsonObject) { 
        
    }

    public static PType Parse(int type) {
        // Integer division drops the lower three digits: 1999 gives 1 and 2000 gives 2. There is
        // no range check, so any quotient is cast to PType.
        int protocolType = type / 1000;
        return (PType)protocolType;
    }
    public static PType Parse(string szType) {
        // int.Parse throws for non-numeric text, and the exception reaches the caller.
        return Parse(int.Parse(szType));
    }
    public static PType ParseCmd(JSONObject jsonObject)   {
        return Parse((int)jsonObject["cmd"].ln);
    }
    public static PType ParseErr(JSONObject jsonObject)  {
        return Parse((int)jsonObject["cmd"].ln);
    }
    public static string ParseCmdToString(JSONObject jsonObject) {
        // Returns an empty string for every input.
        string result = string.Empty;

         
        return result;
    }

}
