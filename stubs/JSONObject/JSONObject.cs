// Stand-in for the JSONObject plug-in (a JSON tree): parsing is handed to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
	/// <summary>The value of a string node, null for other nodes.</summary>
	public string str;
	/// <summary>The value of a number node, 0 for other nodes.</summary>
	public float f;

	readonly JsonElement element;
	readonly List<string> keys = new List<string>();
	readonly List<JSONObject> list = new List<JSONObject>();

	/// <summary>Parses str; strict=false also accepts comments and trailing commas.</summary>
	public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
		: this(Parse(str, strict))
	{
	}

	JSONObject(JsonElement element)
	{
		this.element = element;
		switch (element.ValueKind)
		{
			case JsonValueKind.String:
				str = element.GetString();
				break;
			case JsonValueKind.Number:
				f = (float)element.GetDouble();
				break;
			case JsonValueKind.Object:
				foreach (JsonProperty field in element.EnumerateObject())
				{
					keys.Add(field.Name);
					list.Add(new JSONObject(field.Value));
				}
				break;
			case JsonValueKind.Array:
				foreach (JsonElement item in element.EnumerateArray())
					list.Add(new JSONObject(item));
				break;
		}
	}

	static JsonElement Parse(string text, bool strict)
	{
		JsonDocumentOptions options = new JsonDocumentOptions();
		if (!strict)
		{
			options.AllowTrailingCommas = true;
			options.CommentHandling = JsonCommentHandling.Skip;
		}
		using (JsonDocument doc = JsonDocument.Parse(text, options))
			return doc.RootElement.Clone();
	}

	/// <summary>Object fields or array items.</summary>
	public int Count { get { return list.Count; } }

	/// <summary>Array item, or object field in the order written.</summary>
	public JSONObject this[int index] { get { return list[index]; } }

	/// <summary>The object field of that name, null when missing.</summary>
	public JSONObject GetField(string name)
	{
		int index = keys.IndexOf(name);
		return index < 0 ? null : list[index];
	}

	/// <summary>Compact JSON: a number prints as written, a string quoted.</summary>
	public override string ToString()
	{
		return JsonSerializer.Serialize(element);
	}
}
