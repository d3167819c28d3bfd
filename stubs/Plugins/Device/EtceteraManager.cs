// Stand-in for the native bridge's receiver component (on the "EtceteraManager" object): holds the
// events the game subscribes to (raised when a test or the player calls the matching receiver method),
// and delivers the bridge's platform callbacks to the scripts on this object.
using System;
using UnityEngine;

public class EtceteraManager : MonoBehaviour
{
    public static event Action dismissingViewControllerEvent;
    public static event Action reloadAssets;
    public static Action OnKakaoSendMessageCallBack;

    // The native layer's answers reach this object's scripts on the next frame (UnitySendMessage).
    void Update()
    {
        while (EtceteraBindingAndroid.Callbacks.Count > 0)
        {
            string[] c = EtceteraBindingAndroid.Callbacks.Dequeue();
            gameObject.SendMessage(c[0], c[1]);
        }
    }

    public void dismissingViewController(string empty)
    {
        if (dismissingViewControllerEvent != null)
            dismissingViewControllerEvent();
    }

    public void reloadAssetsCallback(string empty)
    {
        if (reloadAssets != null)
            reloadAssets();
    }

    public void kakaoSendMessageCallback(string empty)
    {
        if (OnKakaoSendMessageCallBack != null)
            OnKakaoSendMessageCallBack();
    }
}
