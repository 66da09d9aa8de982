// Stand-in for LitJson: JsonMapper.ToObject and JsonData (indexer, casts, ToString), handing on to System.Text.Json.
// As in LitJson, a cast to a type the value does not hold throws, and bad JSON throws JsonException.
using System;
using System.Text.Json;

namespace LitJson
{
	public class JsonException : Exception
	{
		public JsonException(string message, Exception inner) : base(message, inner) { }
	}

	public class JsonData
	{
		readonly JsonElement m_element;

		internal JsonData(JsonElement element) { m_element = element; }

		/// <summary>The member of an object; a missing one throws, as LitJson's dictionary lookup does.</summary>
		public JsonData this[string prop_name]
		{
			get
			{
				if (m_element.ValueKind != JsonValueKind.Object) { throw new InvalidOperationException("Instance of JsonData is not a dictionary"); }
				JsonElement e;
				if (!m_element.TryGetProperty(prop_name, out e)) { throw new System.Collections.Generic.KeyNotFoundException(prop_name); }
				return new JsonData(e);
			}
		}

		public static explicit operator string(JsonData data)
		{
			// A null JsonData gives null here. LitJson reads the instance's type first and so
			// throws on null.
			if (data == null) { return null; }
			if (data.m_element.ValueKind != JsonValueKind.String) { throw new InvalidCastException("Instance of JsonData doesn't hold a string"); }
			return data.m_element.GetString();
		}

		public static explicit operator int(JsonData data)
		{
			int i;
			if (data.m_element.ValueKind != JsonValueKind.Number || !data.m_element.TryGetInt32(out i)) { throw new InvalidCastException("Instance of JsonData doesn't hold an int"); }
			return i;
		}

		public override string ToString()
		{
			return m_element.ValueKind == JsonValueKind.String ? m_element.GetString() : m_element.GetRawText();
		}
	}

	public static class JsonMapper
	{
		public static JsonData ToObject(string json)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return new JsonData(doc.RootElement.Clone());
				}
			}
			catch (System.Text.Json.JsonException e)
			{
				throw new JsonException("Invalid JSON: " + e.Message, e);
			}
		}
	}
}
