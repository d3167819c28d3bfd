/*
 * Registers a tap handler on the button at Start; the handler checks for a tap and takes no
 * action.
 */
using UnityEngine;

public class KakaoPlusButton : GUIControllerBase
{

    public UIButton btn;

    void Start()
    {
        btn.SetInputDelegate(OpenPopUp);
    }

    void OpenPopUp(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {

        }
    }
}
