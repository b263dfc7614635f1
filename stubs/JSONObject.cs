// Small working replacement for the JSONObject library, over System.Text.Json: an object's keys,
// its fields and a string's value.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
	public List<string> keys = new List<string>();
	public string str;

	private readonly Dictionary<string, JSONObject> _fields = new Dictionary<string, JSONObject>();

	/// <summary>
	/// The depth and strictness arguments are taken as the library takes them; parsing is
	/// System.Text.Json's.
	/// </summary>
	public JSONObject(string json, int maxDepth, bool storeExcessLevels, bool strict) : this(JsonDocument.Parse(json).RootElement)
	{
	}

	private JSONObject(JsonElement element)
	{
		if (element.ValueKind == JsonValueKind.Object)
		{
			foreach (JsonProperty property in element.EnumerateObject())
			{
				keys.Add(property.Name);
				_fields[property.Name] = new JSONObject(property.Value);
			}
		}
		else if (element.ValueKind == JsonValueKind.String)
		{
			str = element.GetString();
		}
	}

	public JSONObject GetField(string name)
	{
		JSONObject field;
		return _fields.TryGetValue(name, out field) ? field : null;
	}
}
