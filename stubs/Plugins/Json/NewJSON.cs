// Stand-in for the small JSON decoder the ad SDK's sample handler uses (NewJSON.JsonDecode):
// parses JSON (through System.Text.Json) into Hashtable / ArrayList / double / string / bool / null.
using System.Collections;
using System.Text.Json;

public static class NewJSON
{
    // Returns null when the text is not JSON.
    public static object JsonDecode(string json)
    {
        if (string.IsNullOrEmpty(json))
            return null;
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return Convert(doc.RootElement);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static object Convert(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject())
                    table[p.Name] = Convert(p.Value);
                return table;
            case JsonValueKind.Array:
                ArrayList array = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray())
                    array.Add(Convert(item));
                return array;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }
}
