// Stand-in for MiniJSON.Json: Deserialize hands the text to System.Text.Json and returns
// Dictionary<string, object>, List<object>, long (integers), double (other numbers), string,
// bool and null, as MiniJSON does. Text that is not JSON gives null.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
					return Value(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Value(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					var dictionary = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
						dictionary[property.Name] = Value(property.Value);
					return dictionary;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
						list.Add(Value(item));
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long integer;
					if (element.TryGetInt64(out integer))
						return integer;
					return element.GetDouble();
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
