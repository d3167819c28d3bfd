// Stand-in for the Noah reward-ad SDK: no ads are served on this host (no banner, no offer wall,
// no reward points); every call is recorded in Noah.Calls.
using System.Collections.Generic;
using UnityEngine;

namespace NoahUnity
{
    public class Noah
    {
        public enum BannerSize { MEDIUM, WIDE_LOGO, WIDE_WANNAPANG }
        public enum Orientation { CommercialTransactionLaw }
        public enum ResultState
        {
            OnSuccess, OnError, OnSuspend, OnBannerLookUrl, OnBannerZero, OnRecover, OnRunUpdate,
            OnStatusUnexpected, OnBannerDisplayFinish
        }

        public static readonly Noah Instance = new Noah();
        public static List<string> Calls = new List<string>();

        public static ResultState ConvertResultState(int result)
        {
            return (ResultState)result;
        }

        public void SetDebugMode(bool debug) { Calls.Add("SetDebugMode"); }
        public void Connect(string consumerKey, string secretKey, string actionId) { Calls.Add("Connect"); }
        public void Suspend() { Calls.Add("Suspend"); }
        public void Resume() { Calls.Add("Resume"); }
        public void Close() { Calls.Add("Close"); }
        public void SetGUID(string guid) { Calls.Add("SetGUID " + guid); }
        public void ShowBannerView(BannerSize size, float x, int y) { Calls.Add("ShowBannerView " + size); }
        public void CloseBanner() { Calls.Add("CloseBanner"); }
        public Vector2 GetBannerSize(BannerSize size) { return Vector2.zero; }
        public bool GetBannerFlag() { return false; }
        public bool GetOfferFlag() { return false; }
        public int GetRewardNum() { return 0; }
        public void UsePoint(int points) { Calls.Add("UsePoint " + points); }
        public void Offer(string user, Orientation orientation) { Calls.Add("Offer " + user); }
    }

    // The SDK's callback receiver contract; the stand-in never calls back.
    public interface NoahHandlerInterface
    {
    }

    public static class NoahAndroid
    {
        public static void Toast(string message) { Noah.Calls.Add("Toast " + message); }
    }

    public static class NoahiOS
    {
        public static void Alert(string title, string message) { Noah.Calls.Add("Alert " + title); }
    }
}
