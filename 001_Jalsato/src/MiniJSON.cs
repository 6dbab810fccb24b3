using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Jalsato
{
	/// <summary>
	/// JSON text to and from Hashtable (objects), ArrayList (arrays), string, double (numbers),
	/// bool and null; the parsing and writing are done by System.Text.Json.
	/// </summary>
	public class MiniJSON
	{
		/// <summary>
		/// Decodes JSON text; null when the text is not valid JSON.
		/// </summary>
		public static object JsonDecode(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return toObject(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		/// <summary>
		/// Encodes a value; null when it holds something that JSON cannot carry.
		/// </summary>
		public static string JsonEncode(object json)
		{
			MemoryStream stream = new MemoryStream();
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
			{
				if (!write(writer, json))
				{
					return null;
				}
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		private static object toObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					table[p.Name] = toObject(p.Value);
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray())
				{
					list.Add(toObject(item));
				}
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			}
			return null;
		}

		private static bool write(Utf8JsonWriter writer, object value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
			}
			else if (value is string || value is char)
			{
				writer.WriteStringValue(value.ToString());
			}
			else if (value is bool)
			{
				writer.WriteBooleanValue((bool)value);
			}
			else if (value is IDictionary)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					writer.WritePropertyName(entry.Key.ToString());
					if (!write(writer, entry.Value))
					{
						return false;
					}
				}
				writer.WriteEndObject();
			}
			else if (value is IEnumerable)
			{
				writer.WriteStartArray();
				foreach (object item in (IEnumerable)value)
				{
					if (!write(writer, item))
					{
						return false;
					}
				}
				writer.WriteEndArray();
			}
			else if (value is IConvertible)
			{
				writer.WriteNumberValue(Convert.ToDouble(value));
			}
			else
			{
				return false;
			}
			return true;
		}
	}
}
