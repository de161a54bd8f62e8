// Stand-in for the FastJson serializer: hands on to Newtonsoft.Json.
using Newtonsoft.Json;

public static class FastJson
{
    public static string Serialize(object obj) { return JsonConvert.SerializeObject(obj); }
    public static T Deserialize<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
}
