// Stand-in for the game's single-file Twitter OAuth 1.0 helper: HMAC-SHA1 request signatures
// (RFC 5849) and the Authorization header, computed for real. CreateOAuthSignature takes a fresh
// nonce and timestamp and leaves them in the static fields the callers read afterwards.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public static class TwitterHelper
{
    public static string oauth_consumer_key;
    public static string oauth_nonce;
    public static string oauth_signature_method = "HMAC-SHA1";
    public static string oauth_timestamp;
    public static string oauth_token;
    public static string oauth_version = "1.0";

    private static string tokenSecret;
    private static string consumerSecret;

    public static void Init(string accessToken, string accessTokenSecret, string consumerKey, string consumerSecretKey)
    {
        oauth_token = accessToken;
        tokenSecret = accessTokenSecret;
        oauth_consumer_key = consumerKey;
        consumerSecret = consumerSecretKey;
    }

    public static string CreateOAuthSignature(string url, string method, Dictionary<string, string> query)
    {
        oauth_nonce = Guid.NewGuid().ToString("N");
        oauth_timestamp = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();

        SortedDictionary<string, string> parameters = new SortedDictionary<string, string>(StringComparer.Ordinal);
        Dictionary<string, string> all = new Dictionary<string, string> {
            { "oauth_consumer_key", oauth_consumer_key }, { "oauth_nonce", oauth_nonce },
            { "oauth_signature_method", oauth_signature_method }, { "oauth_timestamp", oauth_timestamp },
            { "oauth_token", oauth_token }, { "oauth_version", oauth_version } };
        if (query != null)
            foreach (KeyValuePair<string, string> q in query)
                all[q.Key] = q.Value;
        foreach (KeyValuePair<string, string> p in all)
            parameters[Uri.EscapeDataString(p.Key)] = Uri.EscapeDataString(p.Value);

        string paramString = string.Join("&", parameters.Select(p => p.Key + "=" + p.Value));
        string baseString = method.ToUpperInvariant() + "&" + Uri.EscapeDataString(url) + "&" + Uri.EscapeDataString(paramString);
        string key = Uri.EscapeDataString(consumerSecret ?? "") + "&" + Uri.EscapeDataString(tokenSecret ?? "");
        using (HMACSHA1 hmac = new HMACSHA1(Encoding.ASCII.GetBytes(key)))
            return Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
    }

    public static string CreateOAuthorizationHeader(string signature, string timestamp)
    {
        string[][] fields = {
            new[] { "oauth_consumer_key", oauth_consumer_key }, new[] { "oauth_nonce", oauth_nonce },
            new[] { "oauth_signature", signature }, new[] { "oauth_signature_method", oauth_signature_method },
            new[] { "oauth_timestamp", timestamp }, new[] { "oauth_token", oauth_token },
            new[] { "oauth_version", oauth_version } };
        return "OAuth " + string.Join(", ", fields.Select(f => f[0] + "=\"" + Uri.EscapeDataString(f[1]) + "\""));
    }
}
