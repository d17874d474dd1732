// Stand-in for OnePF's JSON (the OpenIAB plug-in's small JSON object), parsed here with
// System.Text.Json. An object's members go into fields: a nested object as a JSON, an array as a
// List<object>, a number as a double, a string, a bool or null.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace OnePF
{
	public class JSON
	{
		public Dictionary<string, object> fields = new Dictionary<string, object>();

		private JSON()
		{
		}

		public JSON(string s)
		{
			using (JsonDocument document = JsonDocument.Parse(s))
				fields = ((JSON)Value(document.RootElement)).fields;
		}

		/// <summary>The named member as a JSON; an empty one when it is missing.</summary>
		public JSON ToJSON(string name)
		{
			return fields.ContainsKey(name) ? (JSON)fields[name] : new JSON();
		}

		/// <summary>The named member as an int; 0 when it is missing.</summary>
		public int ToInt(string name)
		{
			return fields.ContainsKey(name) ? Convert.ToInt32(fields[name]) : 0;
		}

		/// <summary>The named member as text; an empty string when it is missing.</summary>
		public string ToString(string name)
		{
			return fields.ContainsKey(name) ? Convert.ToString(fields[name]) : "";
		}

		static object Value(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					JSON json = new JSON();
					foreach (JsonProperty property in element.EnumerateObject())
						json.fields[property.Name] = Value(property.Value);
					return json;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
						list.Add(Value(item));
					return list;
				case JsonValueKind.Number:
					return element.GetDouble();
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
