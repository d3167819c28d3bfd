/*
 * Exposes a web view API whose display and loading methods have empty bodies. Init stores a string
 * handler, and CallFromJS forwards each incoming message to it when one is set.
 */
using UnityEngine;
using System;

public class CyronexWebViewObject : MonoBehaviour
{
		public bool IsKeyboardVisible {
			get{ return false; }
		}

		public void Init (Action<string> cb = null)
		{
            callback = cb;
    }

		public void SetCenterPositionWithScale (Vector2 center, Vector2 scale)
		{
		}

		public void SetMargins (int left, int top, int right, int bottom)
		{
		}
    private static WmInterfaceBroker.WmInterfaceBrokerDelegate interfacecallback;

    private Action<string> callback;

    public void SetVisibility(bool v)
		{
		}

		public void LoadURL (string url)
		{
		}

		public void EvaluateJS (string js)
		{
		}
    public void CallFromJS(string message)
    {
        // A message arriving before Init, or after Init(null), is dropped.
        if (callback != null)
        {
            callback(message);
        }
    }
}
