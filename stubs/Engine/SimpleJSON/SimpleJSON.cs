// Stand-in for SimpleJSON: JSON.Parse hands on to System.Text.Json; a node reads as a string, number,
// bool, array or object. A missing key or index gives a node that reads as ""/0/false.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonElement element;
		readonly bool exists;

		internal JSONNode(JsonElement element, bool exists)
		{
			this.element = element;
			this.exists = exists;
		}

		static readonly JSONNode Missing = new JSONNode(default, false);

		public JSONNode this[string key]
		{
			get
			{
				if (exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement child))
					return new JSONNode(child, true);
				return Missing;
			}
		}

		public JSONNode this[int index]
		{
			get
			{
				if (exists && element.ValueKind == JsonValueKind.Array && index >= 0 && index < element.GetArrayLength())
					return new JSONNode(element[index], true);
				return Missing;
			}
		}

		public int Count
		{
			get
			{
				if (!exists) return 0;
				if (element.ValueKind == JsonValueKind.Array) return element.GetArrayLength();
				if (element.ValueKind == JsonValueKind.Object) return element.GetPropertyCount();
				return 0;
			}
		}

		// The raw text of a string; the JSON text of a number, bool, array or object; "" when missing or null.
		public string Value
		{
			get
			{
				if (!exists) return "";
				switch (element.ValueKind)
				{
					case JsonValueKind.String: return element.GetString();
					case JsonValueKind.Null:
					case JsonValueKind.Undefined: return "";
					default: return element.GetRawText();
				}
			}
		}

		public double AsDouble
		{
			get
			{
				if (exists && element.ValueKind == JsonValueKind.Number) return element.GetDouble();
				double v;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
			}
		}

		public int AsInt { get { return (int)AsDouble; } }

		public float AsFloat { get { return (float)AsDouble; } }

		public bool AsBool
		{
			get
			{
				if (!exists) return false;
				switch (element.ValueKind)
				{
					case JsonValueKind.True: return true;
					case JsonValueKind.False: return false;
					case JsonValueKind.Number: return element.GetDouble() != 0.0;
				}
				bool b;
				return bool.TryParse(Value, out b) ? b : Value.Length > 0;
			}
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}

		public override string ToString()
		{
			return exists ? element.GetRawText() : "";
		}
	}

	public static class JSON
	{
		// Empty text gives null, as in SimpleJSON; malformed text throws.
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON)) return null;
			using (JsonDocument doc = JsonDocument.Parse(aJSON))
				return new JSONNode(doc.RootElement.Clone(), true);
		}
	}
}
