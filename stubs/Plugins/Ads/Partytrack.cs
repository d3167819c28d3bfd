// Stand-in for the Party Track install/payment tracker: nothing is sent; each call is recorded in
// Partytrack.Calls.
using System.Collections.Generic;

public static class Partytrack
{
    public static List<string> Calls = new List<string>();

    public static void start(int appId, string appKey)
    {
        Calls.Add("start " + appId);
    }

    public static void sendPayment(string productId, int quantity, string currency, float price)
    {
        Calls.Add(string.Format("sendPayment {0} {1} {2} {3}", productId, quantity, currency, price));
    }
}
