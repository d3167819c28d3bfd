/*
 * Counts up an amount of pearls, gold or experience while its button is held, and on release
 * passes the total to the matching userProtocol request and resets it. LateUpdate adds to each
 * held counter every frame up to its cap and shows all three counters on the buttons.
 */
using UnityEngine;

public class CheatBoard : GUIControllerBase
{
    public UIButton cash;
    public UIButton exp;
    public UIButton gold;

    public int cPoint;
    public int ePoint;
    public int gPoint;
    public int point;

    bool cSwitch;
    bool gSwitch;
    bool eSwitch;

    void Start()
    {
        cSwitch = gSwitch = eSwitch = false;
        point = 1;

        cash.SetInputDelegate(CashUp);
        gold.SetInputDelegate(GoldUp);
        exp.SetInputDelegate(ExpUp);
        cPoint = ePoint = gPoint = 0;
        cash.Text = cPoint.ToString();
        gold.Text = gPoint.ToString();
        exp.Text = ePoint.ToString();
    }
    #region Poin Up

    void CashUp(ref POINTER_INFO ptr)
    {
        // Pressing only starts counting, and nothing is sent until release.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
            cSwitch = true;
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            cSwitch = false;
            ProtocolMgr.instance.userProtocol.ReqSetPearl(cPoint);
            cPoint = 0;
        }

    }

    void ExpUp(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
            eSwitch = true;
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            eSwitch = false;
            ProtocolMgr.instance.userProtocol.ReqSetExp(ePoint);
            ePoint = 0;

        }

    }

    void GoldUp(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
            gSwitch = true;
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            gSwitch = false;
            ProtocolMgr.instance.userProtocol.ReqSetGold(gPoint);
            gPoint = 0;

        }

    }
    #endregion
    public void LateUpdate()
    {
        // Growth is per frame, so the amount sent depends on frame rate: at 60 fps, holding gold
        // for two seconds gives 120. The caps are 10000 pearls, 1000000 experience in steps of
        // 100, and 1000 gold.
        if (cSwitch && cPoint < 10000)
            cPoint++;

        if (eSwitch && ePoint < 1000000)
            ePoint += 100;

        if (gSwitch && gPoint < 1000)
            gPoint++;

        cash.Text = cPoint.ToString();
        gold.Text = gPoint.ToString();
        exp.Text = ePoint.ToString();
    }
}
