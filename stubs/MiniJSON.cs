// Stand-in for the MiniJSON plug-in: Json.Deserialize, with the parsing handed on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// Objects come back as IDictionary with string keys (a missing key reads as null), arrays as
		/// IList, whole numbers as long, other numbers as double; text that does not parse gives null.
		/// </summary>
		public static object Deserialize(string json)
		{
			try
			{
				using(JsonDocument document = JsonDocument.Parse(json))
				{
					return Convert(document.RootElement);
				}
			}
			catch(JsonException)
			{
				return null;
			}
		}

		static object Convert(JsonElement element)
		{
			switch(element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> members = new Dictionary<string, object>();
					foreach(JsonProperty member in element.EnumerateObject())
					{
						members[member.Name] = Convert(member.Value);
					}
					return members;
				case JsonValueKind.Array:
					List<object> items = new List<object>();
					foreach(JsonElement item in element.EnumerateArray())
					{
						items.Add(Convert(item));
					}
					return items;
				case JsonValueKind.Number:
					long whole;
					return element.TryGetInt64(out whole) ? (object)whole : element.GetDouble();
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
