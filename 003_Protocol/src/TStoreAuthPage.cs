/*
 * Wires the OK and NO buttons to tap handlers when the page starts; a tap on OK writes one debug
 * log line.
 */
using UnityEngine;

public class TStoreAuthPage : MonoBehaviour {

    public BTButton OKButton;
    public BTButton NOButton;
	// Use this for initialization
	void Start () {
        OKButton.SetInputDelegate(OKButtonPad);
        NOButton.SetInputDelegate(NOButtonPad);
	}
	
    void OKButtonPad(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
                Debug.Log("OKButton Clicked");
        }
    }

    void NOButtonPad(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {

        }
    }
}
