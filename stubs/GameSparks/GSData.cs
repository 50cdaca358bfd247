// Stand-in for the GameSparks SDK's data classes (GameSparks.Core.GSData / GSRequestData): a thin
// wrapper over a Dictionary<string, object>. Nested objects are GSData (or plain dictionaries),
// lists are List<object>, whole numbers long, other numbers double.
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
		public GSData(IDictionary<string, object> data) { _data = new Dictionary<string, object>(data); }

		public IDictionary<string, object> BaseData { get { return _data; } }
		public string JSON { get { return GSJson.Write(this); } }
		public override string ToString() { return JSON; }

		public bool ContainsKey(string name) { return _data.ContainsKey(name); }

		public object Get(string name)
		{
			object value;
			return _data.TryGetValue(name, out value) ? value : null;
		}

		public string GetString(string name) { return Get(name) as string; }

		public long? GetNumber(string name)
		{
			object v = Get(name);
			return v is long || v is int || v is double || v is float ? Convert.ToInt64(v, CultureInfo.InvariantCulture) : null;
		}

		public int? GetInt(string name) { return (int?)GetNumber(name); }

		public bool? GetBoolean(string name) { return Get(name) as bool?; }

		public GSData GetObject(string name)
		{
			object o = Get(name);
			return o is IDictionary<string, object> d ? new GSData(d) : o as GSData;
		}

		public List<GSData> GetObjectList(string name)
		{
			List<object> list = Get(name) as List<object>;
			return list == null ? null : list.ConvertAll(o => o is IDictionary<string, object> d ? new GSData(d) : o as GSData);
		}
	}

	public class GSRequestData : GSData
	{
		public GSRequestData() { }
		public GSRequestData(IDictionary<string, object> data) : base(data) { }

		public GSRequestData Add(string paramName, object value) { _data[paramName] = value; return this; }
		public GSRequestData AddString(string paramName, string value) { return Add(paramName, value); }
		public GSRequestData AddNumber(string paramName, long value) { return Add(paramName, value); }
		public GSRequestData AddObject(string paramName, GSData value) { return Add(paramName, value); }
	}

	// JSON in and out for the stand-in (System.Text.Json underneath).
	public static class GSJson
	{
		// Objects become GSData, arrays List<object>, whole numbers long, other numbers double.
		public static object From(string json) { object o = Read(json); return (o is GSData) ? ((GSData)o).BaseData : o; } // the real SDK's reader, used by UIController (added by ui; owner: sdk)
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
			if (v is IDictionary<string, object> d)
			{
				sb.Append('{');
				foreach (KeyValuePair<string, object> kv in d)
				{
					if (sb[sb.Length - 1] != '{') sb.Append(',');
					sb.Append(JsonSerializer.Serialize(kv.Key)).Append(':');
					Write(sb, kv.Value);
				}
				sb.Append('}');
			}
			else if (v is IList list)
			{
				sb.Append('[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0) sb.Append(',');
					Write(sb, list[i]);
				}
				sb.Append(']');
			}
			else sb.Append(JsonSerializer.Serialize(v));
		}
	}
}
