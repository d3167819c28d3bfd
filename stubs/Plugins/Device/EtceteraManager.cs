// Stand-in for the native bridge's receiver component (on the "EtceteraManager" object): holds the
// events the game subscribes to. The native layer would raise them; here nothing does unless a
// test or the player calls the matching receiver method.
using System;
using UnityEngine;

public class EtceteraManager : MonoBehaviour
{
    public static event Action dismissingViewControllerEvent;
    public static event Action reloadAssets;
    public static Action OnKakaoSendMessageCallBack;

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
