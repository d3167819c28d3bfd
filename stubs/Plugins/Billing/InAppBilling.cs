// Stand-in for the Android in-app billing bridge. Setup succeeds; a purchase is refused: Buy answers
// the purchase callback with "Failure" (the plug-in's word for a cancelled or failed purchase)
// unless a test sets StandInSettings.BillingPays, in which case it answers with a purchase receipt
// {"signedData":"{...orderId, productId...}","signature":...}.
using System;

public class InAppBilling
{
    public static readonly InAppBilling instance = new InAppBilling();

    public static Action ShopEvent;
    public static Action<string> OnIabSetupFinishCallBack;
    public static Action<string> OnIabPurchaseFinishCallBack;
    public static Action<string> OnIabPurchaseMissingFinishedCallBack;
    public static Action<string> OnConsumeFinishedCallBack;

    private int orders;

    public void StartBillingService(string publicKey, string packageName)
    {
        if (OnIabSetupFinishCallBack != null)
            OnIabSetupFinishCallBack("{\"result\":\"success\"}");
    }

    public void Buy(string productId, string payload)
    {
        string answer = "Failure";
        if (StandInSettings.BillingPays)
        {
            VK.JSONObject signedData = VK.JSONObject.obj;
            signedData.AddField("orderId", "standin-order-" + (++orders));
            signedData.AddField("productId", productId);
            signedData.AddField("developerPayload", payload);
            VK.JSONObject receipt = VK.JSONObject.obj;
            receipt.AddField("signedData", signedData.print());
            receipt.AddField("signature", "standin");
            answer = receipt.print();
        }
        if (OnIabPurchaseFinishCallBack != null)
            OnIabPurchaseFinishCallBack(answer);
    }

    public void ConsumeFinish(string purchaseInfo)
    {
        if (OnConsumeFinishedCallBack != null)
            OnConsumeFinishedCallBack("consumed");
    }
}
