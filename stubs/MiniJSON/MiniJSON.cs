// A small replacement of the MiniJSON library, written for this project from its callers: it hands
// the parsing on to Newtonsoft.Json and answers in MiniJSON's types.
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class MiniJSON
{
    // Objects come back as Hashtable, arrays as ArrayList, numbers as double; text that is not
    // JSON gives null.
    public static object JsonDecode(string json)
    {
        try { return Convert(JToken.Parse(json)); }
        catch (JsonException) { return null; }
    }

    static object Convert(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                Hashtable table = new Hashtable();
                foreach (JProperty p in ((JObject)token).Properties()) table[p.Name] = Convert(p.Value);
                return table;
            case JTokenType.Array:
                ArrayList list = new ArrayList();
                foreach (JToken item in (JArray)token) list.Add(Convert(item));
                return list;
            case JTokenType.Integer:
            case JTokenType.Float:
                return token.Value<double>();
            case JTokenType.Null:
                return null;
            default:
                return ((JValue)token).Value;
        }
    }
}
