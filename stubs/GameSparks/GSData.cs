// Stand-in for the GameSparks SDK's data classes (GameSparks.Core.GSData / GSRequestData): a thin
// wrapper over a Dictionary<string, object>. Nested objects are GSData (or plain dictionaries),
// lists are List<object> (or typed lists), whole numbers long, other numbers double.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace GameSparks.Core
{
	public class GSData
	{
		protected readonly Dictionary<string, object> _data;

		public GSData() { _data = new Dictionary<string, object>(); }
		public GSData(IDictionary<string, object> data)
		{
			_data = data == null ? new Dictionary<string, object>() : new Dictionary<string, object>(data);
		}

		public IDictionary<string, object> BaseData { get { return _data; } }
		public string JSON { get { return GSJson.Write(this); } }
		public override string ToString() { return JSON; }

		public bool ContainsKey(string name) { return _data.ContainsKey(name); }

		public object Get(string name)
		{
			object value;
			return name != null && _data.TryGetValue(name, out value) ? value : null;
		}

		public string GetString(string name) { object v = Get(name); return v as string; }

		public long? GetNumber(string name)
		{
			object v = Get(name);
			if (v == null || v is bool || v is string) return null;
			try { return Convert.ToInt64(v, CultureInfo.InvariantCulture); } catch (Exception) { return null; }
		}

		public int? GetInt(string name)
		{
			long? n = GetNumber(name);
			return n.HasValue ? (int?)(int)n.Value : null;
		}

		public float? GetFloat(string name)
		{
			double? d = GetDouble(name);
			return d.HasValue ? (float?)(float)d.Value : null;
		}

		public double? GetDouble(string name)
		{
			object v = Get(name);
			if (v == null || v is bool || v is string) return null;
			try { return Convert.ToDouble(v, CultureInfo.InvariantCulture); } catch (Exception) { return null; }
		}

		public bool? GetBoolean(string name) { object v = Get(name); return v is bool ? (bool?)(bool)v : null; }

		public GSData GetObject(string name) { return AsData(Get(name)); }

		public DateTime? GetDate(string name)
		{
			DateTime d;
			string s = GetString(name);
			return s != null && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out d) ? (DateTime?)d : null;
		}

		public List<GSData> GetObjectList(string name)
		{
			IEnumerable list = Get(name) as IEnumerable;
			if (list == null || list is string) return null;
			List<GSData> result = new List<GSData>();
			foreach (object o in list) result.Add(AsData(o));
			return result;
		}

		public List<string> GetStringList(string name)
		{
			IEnumerable list = Get(name) as IEnumerable;
			if (list == null || list is string) return null;
			List<string> result = new List<string>();
			foreach (object o in list) result.Add(o == null ? null : Convert.ToString(o, CultureInfo.InvariantCulture));
			return result;
		}

		public List<long> GetNumberList(string name)
		{
			IEnumerable list = Get(name) as IEnumerable;
			if (list == null || list is string) return null;
			List<long> result = new List<long>();
			foreach (object o in list) result.Add(Convert.ToInt64(o, CultureInfo.InvariantCulture));
			return result;
		}

		internal static GSData AsData(object o)
		{
			if (o is GSData) return (GSData)o;
			if (o is IDictionary<string, object>) return new GSData((IDictionary<string, object>)o);
			return null;
		}
	}

	public class GSRequestData : GSData
	{
		public GSRequestData() { }
		public GSRequestData(IDictionary<string, object> data) : base(data) { }
		public GSRequestData(GSData data) : base(data == null ? null : data.BaseData) { }

		public GSRequestData Add(string paramName, object value) { _data[paramName] = value; return this; }
		public GSRequestData AddString(string paramName, string value) { return Add(paramName, value); }
		public GSRequestData AddNumber(string paramName, long value) { return Add(paramName, value); }
		public GSRequestData AddNumber(string paramName, double value) { return Add(paramName, value); }
		public GSRequestData AddBoolean(string paramName, bool value) { return Add(paramName, value); }
		public GSRequestData AddDate(string paramName, DateTime value) { return Add(paramName, value.ToString("o", CultureInfo.InvariantCulture)); }
		public GSRequestData AddObject(string paramName, GSData value) { return Add(paramName, value); }
		public GSRequestData AddObjectList(string paramName, List<GSData> value) { return Add(paramName, value); }
		public GSRequestData AddStringList(string paramName, List<string> value) { return Add(paramName, value); }
		public GSRequestData AddNumberList(string paramName, List<long> value) { return Add(paramName, value); }
		public GSRequestData AddNumberList(string paramName, List<double> value) { return Add(paramName, value); }
		public GSRequestData AddNumberList(string paramName, List<int> value) { return Add(paramName, value); }
	}

	// JSON in and out for the stand-in (System.Text.Json underneath).
	public static class GSJson
	{
		// Objects become GSData, arrays List<object>, whole numbers long, other numbers double.
		public static object Read(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
				return Convert(doc.RootElement);
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					GSData data = new GSData();
					foreach (JsonProperty p in e.EnumerateObject()) data.BaseData[p.Name] = Convert(p.Value);
					return data;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long l;
					return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Write(object value)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, value);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object v)
		{
			if (v is GSData) v = ((GSData)v).BaseData;
			if (v == null) sb.Append("null");
			else if (v is string) sb.Append(JsonSerializer.Serialize((string)v));
			else if (v is bool) sb.Append((bool)v ? "true" : "false");
			else if (v is IDictionary<string, object>)
			{
				sb.Append('{');
				bool first = true;
				foreach (KeyValuePair<string, object> kv in (IDictionary<string, object>)v)
				{
					if (!first) sb.Append(',');
					first = false;
					sb.Append(JsonSerializer.Serialize(kv.Key)).Append(':');
					Write(sb, kv.Value);
				}
				sb.Append('}');
			}
			else if (v is IEnumerable)
			{
				sb.Append('[');
				bool first = true;
				foreach (object o in (IEnumerable)v)
				{
					if (!first) sb.Append(',');
					first = false;
					Write(sb, o);
				}
				sb.Append(']');
			}
			else if (v is double || v is float) sb.Append(System.Convert.ToDouble(v).ToString("R", CultureInfo.InvariantCulture));
			else if (v is IConvertible && !(v is char)) sb.Append(System.Convert.ToString(v, CultureInfo.InvariantCulture));
			else sb.Append(JsonSerializer.Serialize(v.ToString()));
		}
	}
}
