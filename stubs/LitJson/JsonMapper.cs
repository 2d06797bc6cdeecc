// Stand-in for LitJson (not served by NuGet): the two calls the game makes, handed on to
// Newtonsoft.Json. Public fields map to JSON keys; nulls are kept.
using Newtonsoft.Json;

namespace LitJson
{
	public static class JsonMapper
	{
		public static string ToJson(object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}

		public static T ToObject<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}
	}
}
