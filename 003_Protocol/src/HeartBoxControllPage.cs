/*
 * Runs the popup for opening a heart box, paid either with 100 hearts or with one of item 400.
 * Choosing a payment button sets selectedIndex and enables OK. OK checks the balance, then either
 * sends the open request and plays the box animation or shows a shortage panel. FindItem shows the
 * reward, drops or stores it and sets selectedIndex to 3, after which OK closes the page.
 * IsShortage and selectedIndex carry this state between the handlers.
 */
using UnityEngine;
using System;


public class HeartBoxControllPage : GUIControllerBase
{
    public SpriteText mTitle;
    public SpriteText mExplanation;
    public UIButton mOkButton;
    public UIButton mExitButton;
    public UIButton Button1;
    public UIButton Button2;
    private int heartCount = 0;
    /// <summary>
    /// Set by ShortageInit; once true, OK only closes the page.
    /// </summary>
    public bool IsShortage = false;
    private int itemNumber = 3;
    /// <summary>
    /// -1 until a payment is chosen; 1 means hearts, 2 means item 400, and 3 means the reward is on
    /// screen.
    /// </summary>
    public int selectedIndex = -1;

    protected override void Awake()
    {
        SetText_shadow(Button1.transform.Find("Heart").GetComponent<SpriteText>(), string.Format(Singleton<LanguageMgr>.instance.GetEtc(50761).explanation, 100));

        Button1.SetInputDelegate((ref POINTER_INFO ptr) =>
        {
            BntClick(ref ptr, 1);
        });

        SetText_shadow(Button2.transform.Find("Heart").GetComponent<SpriteText>(), string.Format(Singleton<LanguageMgr>.instance.GetEtc(50758).explanation, 1, Singleton<InventoryMgr>.instance.GetItemCount(400).ToString()));
        Button2.SetInputDelegate((ref POINTER_INFO ptr) =>
        {
            BntClick(ref ptr, 2);
        });

        SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50739).explanation);
        mExplanation.Text = Singleton<LanguageMgr>.instance.GetEtc(50728).explanation;

        mOkButton.SetInputDelegate((ref POINTER_INFO ptr) =>
        {
            OpenBox(ref ptr);
        });

        // OK stays disabled until BntClick records a choice.
        mOkButton.SetControlState(UIButton.CONTROL_STATE.INACTIVE);
        SetText_shadow(mOkButton.spriteText, Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation);

        mExitButton.SetInputDelegate((ref POINTER_INFO ptr) =>
        {
            ExitButton(ref ptr);
        });
    }

    /// <summary>
    /// Marks the chosen button INACTIVE and the other ACTIVE, and enlarges the chosen one to 1.2
    /// while resetting the other to 1. It then enables OK and stores the index. The button
    /// delegates pass only 1 or 2.
    /// </summary>
    private void BntClick(ref POINTER_INFO ptr, int _index)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

            UIButton focusBtn = null;
            UIButton otherBtn = null;

            switch (_index)
            {
                case 1:
                    {
                        Button1.SetControlState(UIButton.CONTROL_STATE.INACTIVE);
                        Button2.SetControlState(UIButton.CONTROL_STATE.ACTIVE);

                        focusBtn = Button1;
                        otherBtn = Button2;
                        break;
                    }

                case 2:
                    {
                        Button1.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
                        Button2.SetControlState(UIButton.CONTROL_STATE.INACTIVE);

                        focusBtn = Button2;
                        otherBtn = Button1;
                        break;
                    }
            }

            if ( focusBtn != null )
            {
                focusBtn.transform.localScale = new Vector3( 1.2f, 1.2f, 1.2f );
                otherBtn.transform.localScale = new Vector3( 1f, 1f, 1f );
            }
            

            mOkButton.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
            selectedIndex = _index;
        }



    }

    public void Hide()
    {
        Destroy(gameObject);
    }


    

    private void OpenBox(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {

            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

            // After a shortage message the only action left is closing, which happens once any
            // choice has been made.
            if ( IsShortage )
            {
                if ( selectedIndex > 0 )
                {
                    UnityEngine.Object.Destroy( gameObject );
                }

                return;
            }

            if (selectedIndex == 1)
            {
                // The heart balance is checked before sending. Base is hidden here, and FindItem
                // turns it back on with the reward.
                if (Singleton<UserInfo>.instance.account.heart >= 100)
                {
                    transform.Find("Base").gameObject.SetActiveRecursively(false);
                    ManagerBase<LandMgr>.instance.SendOpenHeartBox(1, this.gameObject);
                    PlayOpenBoxAnim();
                }
                else
                {
                    ShortageInit(50072, 50053);
                }
            }
            else if (selectedIndex == 2)
            {
                // Item 400 is required but not removed here; FindItem removes one when it runs
                // with choice 2.
                if (Singleton<InventoryMgr>.instance.GetItemCount(400) >= 1)
                {
                    transform.Find("Base").gameObject.SetActiveRecursively(false);
                    ManagerBase<LandMgr>.instance.SendOpenHeartBox(2, this.gameObject);
                    PlayOpenBoxAnim();
                }
                else
                {
                    ShortageInit(50730, 50729);
                }
            }
            else if (selectedIndex == 3)
            {
                // selectedIndex 3 is set by FindItem, so OK after a reward closes the page.
                Hide();
            }
        }
    }

    /// <summary>
    /// Shows the shortage panel with the given Etc texts and the picture for the chosen payment. It
    /// moves the choice buttons aside but keeps OK in place, so OK's next tap closes the page
    /// through IsShortage.
    /// </summary>
    public void ShortageInit(int writing, int Title)
    {
        // The panel is brought in by moving it to local (0, 0, -20), while BtnPosMove sends the
        // choices to z 30.
        transform.Find("Base/Shortage").transform.localPosition = new Vector3(0, 0, -20f);
        transform.Find("Base/Shortage/writing").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(writing).explanation;

        if (selectedIndex == 1)
        {
            transform.Find("Base/Shortage/Image").gameObject.SetActiveRecursively(true);
            transform.Find("Base/Shortage/Image1").gameObject.SetActiveRecursively(false);

        }
        else if(selectedIndex == 2)
        {
            transform.Find("Base/Shortage/Image1").gameObject.SetActiveRecursively(true);
            transform.Find("Base/Shortage/Image").gameObject.SetActiveRecursively(false);
        }

        SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(Title).explanation);

        IsShortage = true;

        BtnPosMove(true);
    }

    /// <summary>
    /// Uses the plant table entry's productIndex to pick the sprite's image cell, then refreshes
    /// its UVs.
    /// </summary>
    public void SetPlantImageIndex(SimpleSprite _sprite, int index)
    {
        TableInfo.PlantInfo info = Singleton<TableInfo>.instance.plantTable[index] as TableInfo.PlantInfo;
        SimpleSprite tempSprite = _sprite;

        tempSprite.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(tempSprite.transform, info.productIndex));
        tempSprite.UpdateUVs();
    }

    /// <summary>
    /// Looks the box model up by its exact clone name. It queues the animation and plays a sound
    /// only when the animation is not already playing, so repeated opens do not stack clips.
    /// </summary>
    private void PlayOpenBoxAnim()
    {
        GameObject build = GameObject.Find("building_social_treasure_001(Clone)");
        if ( build != null )
        {
            UnityEngine.Animation anim = build.GetComponentInChildren<UnityEngine.Animation>();
            if ( anim != null )
            {
                if ( anim.isPlaying == false )
                {
                    anim.CrossFadeQueued( "building_social_treasure_001" );

                    SoundMgr.instance.PlayClip( "Sound/Build/Main/se_build_treasure_001" );
                }
            }
        }
    }

    /// <summary>
    /// Shows a found reward. Types 2, 4 and 14 are replaced by item ids 30001, 30000 and 30012 and
    /// dropped through their own drop calls without an inventory add. Any other type is dropped,
    /// added to the inventory and the inventory is sorted.
    /// </summary>
    public void FindItem(MonoBehaviour obj, int _itemIndex, string _itemName, int _itemCount, int _typeIndex, int _type)
    {
        // Passing false moves the OK button aside as well, unlike ShortageInit.
        BtnPosMove(false);

        SimpleSprite sprite = transform.Find("Base/Find/Image").GetComponent<SimpleSprite>();

        if (_type == 2)
        {
            _typeIndex = 3;
            _itemIndex = 30001;
            DropItemControllPage.DropPerl(obj, _itemCount);
        }
        else if (_type == 4)
        {
            _typeIndex = 3;
            _itemIndex = 30000;
            DropItemControllPage.DropCoin(obj, _itemCount);
        }
        else if (_type == 14)
        {
            _typeIndex = 3;
            _itemIndex = 30012;
            DropItemControllPage.DropItem(obj, _itemIndex, _itemCount);
        }
        else
        {
            DropItemControllPage.DropItem(obj, _itemIndex, _itemCount);
            Singleton<InventoryMgr>.instance.AddItem(_itemIndex, _itemCount);
            Singleton<InventoryMgr>.instance.Sort();
        }

        // The image slot is reset to 100×98 each time. A 3D building collapses it to zero size and
        // builds the model under it instead.
        sprite.SetSize(100, 98);
        if (Singleton<TableInfo>.instance.Check3DBuilding(_itemIndex))
        {
            sprite.SetSize(0, 0);
            Singleton<GameInfo>.instance.CreateBuild(sprite.transform, Singleton<TableInfo>.instance.Get3DBuildingKeyString(_itemIndex), 1f);
        }
        else
        {
            TableInfo.ItemInfo info = Singleton<TableInfo>.instance.GetItemInfo(_itemIndex);
            sprite.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(sprite.transform, _itemIndex));

            SpriteText spText = sprite.GetComponentInChildren<SpriteText>();

            // The literal "NULL" marks items with no count label; their text is cleared.
            if (info.InvenText != "NULL")
            {
                Singleton<GameInfo>.instance.SetItemCount(spText, info, 2);
            }
            else
                spText.Text = string.Empty;
        }

        transform.Find("Base/Find/explanation").GetComponent<SpriteText>().Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50742).explanation, Singleton<LanguageMgr>.instance.GetItem(_itemIndex).name);
        transform.Find("Base/Find/writing").GetComponent<SpriteText>().Text = Singleton<LanguageMgr>.instance.GetEtc(50741).explanation;
        transform.Find("Base/Find/textcount").GetComponent<SpriteText>().Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50761).explanation, _itemCount.ToString());

        transform.Find("Base").gameObject.SetActiveRecursively(true);

        transform.Find("Base/Find").transform.localPosition = new Vector3(0, 0, -20f);

        // The item used as payment is removed only now, when the reward is shown.
        if (selectedIndex == 2)
        {
            Singleton<InventoryMgr>.instance.AddItem(400, -1);
        }

        MainHud.instance.coinInfo.SetCoinInfo();

        // From here OK closes the page.
        selectedIndex = 3;
    }

    /// <summary>
    /// Moves both payment buttons and the explanation to (0, 0, 30); OK moves too only when isOkbtn
    /// is false.
    /// </summary>
    private void BtnPosMove(bool isOkbtn = true)
    {
        if (!isOkbtn)
        {
            mOkButton.transform.localPosition = new Vector3(0, 0, 30f);
        }

        Button1.transform.localPosition = new Vector3(0, 0, 30f);
        Button2.transform.localPosition = new Vector3(0, 0, 30f);
        mExplanation.transform.localPosition = new Vector3(0, 0, 30f);
    }

    /// <summary>
    /// Exit plays the select sound and destroys the popup in any state.
    /// </summary>
    private void ExitButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select); 
            Hide();
        }
    }
}
