/*
 * Drives a group of buttons whose GameObject names are integers and reports choices through
 * mBtnAction(number, isShop). Start hooks the tap handler to each button. In shop mode it
 * announces the button matching GameInfo.shopBtnNum. Otherwise it selects the radio button
 * matching mBtnState. mBtnAction is invoked without a null check, so it must be set before Start
 * and before any tap.
 */
using UnityEngine;
using System;

public class ShopBtns : MonoBehaviour {
    public bool IsShop = false;
    public AutoSpriteControlBase[] mbtns;
    public int mBtnState = 1;
    public Action<int, bool> mBtnAction;
    public GameObject ShopMainBtns, ShopScrollBtns;
    public void Start()
    {
        foreach (AutoSpriteControlBase btn in mbtns)
        {
            btn.SetInputDelegate(new EZInputDelegate(BtnClick));
            if (IsShop)
            {
                // Button names are parsed as integers, so a non-numeric name throws
                // FormatException.
                if (Singleton<GameInfo>.instance.shopBtnNum == int.Parse(btn.name))
                {
                    mBtnAction.Invoke(int.Parse(btn.name), true);
                }
            }
            else
            {
                if (mBtnState == int.Parse(btn.name))
                    SetRadioBtn((UIRadioBtn)btn, int.Parse(btn.name));
            }
        }
    }

    private void SetRadioBtn(UIRadioBtn btn, int btnNumber)
    {
        btn.Value = true;
        mBtnAction.Invoke(btnNumber, false);
    }
    private void BtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (IsShop)
            {
                UIRadioBtn temp;
                temp = ptr.targetObj.gameObject.GetComponent<UIRadioBtn>();
                // In shop mode the radio value is cleared so the tapped button does not stay
                // selected.
                if (temp != null)
                    temp.Value = false;
                mBtnAction.Invoke(int.Parse(ptr.targetObj.name), IsShop);
            }
            else
            {
                // Outside shop mode a tap on the already selected button is ignored.
                if (mBtnState != int.Parse(ptr.targetObj.name))
                {
                    mBtnState = int.Parse(ptr.targetObj.name);
                    mBtnAction.Invoke(int.Parse(ptr.targetObj.name), IsShop);
                }
            }
        }
    }
}
