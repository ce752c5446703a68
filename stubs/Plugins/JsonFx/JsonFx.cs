// Stand-in for JsonFx.Json (JsonReader/JsonWriter), handing the work on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
	public static class JsonReader
	{
		public static T Deserialize<T>(string value) { return (T)Deserialize(value, typeof(T)); }

		public static object Deserialize(string value) { return Deserialize(value, typeof(object)); }

		public static object Deserialize(string value, Type type)
		{
			if (string.IsNullOrWhiteSpace(value))
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			return JsonConvert.DeserializeObject(value, type, JsonFxSettings.Reader);
		}
	}

	public static class JsonWriter
	{
		public static string Serialize(object value) { return JsonConvert.SerializeObject(value, JsonFxSettings.Writer); }
	}

	internal static class JsonFxSettings
	{
		// A null read into a member leaves it as it is, so a null for a number gives 0 instead of an error.
		public static readonly JsonSerializerSettings Reader = new JsonSerializerSettings {
			DateParseHandling = DateParseHandling.None,
			FloatParseHandling = FloatParseHandling.Double,
			MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			NullValueHandling = NullValueHandling.Ignore,
			Converters = { new UntypedConverter(), new ListConverter() }
		};

		public static readonly JsonSerializerSettings Writer = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore };
	}

	/// <summary>Reads lists and arrays; like JsonFx, an object read into one (the "{}" that stands for an empty collection) gives an empty one.</summary>
	internal class ListConverter : JsonConverter
	{
		public override bool CanWrite { get { return false; } }

		public override bool CanConvert(Type t) { return t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type t, object existing, JsonSerializer serializer)
		{
			JToken token = JToken.ReadFrom(reader);
			if (token.Type == JTokenType.Null) return null;
			Type item = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
			var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
			if (token is JArray)
				foreach (JToken x in (JArray)token) list.Add(x.ToObject(item, serializer));
			if (!t.IsArray) return list;
			Array arr = Array.CreateInstance(item, list.Count);
			list.CopyTo(arr, 0);
			return arr;
		}

		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer) { }
	}

	/// <summary>Reads untyped targets (object, Dictionary&lt;string, object&gt;) into the plain values JsonFx gives.</summary>
	internal class UntypedConverter : JsonConverter
	{
		public override bool CanWrite { get { return false; } }

		public override bool CanConvert(Type t)
		{
			return t == typeof(object) || t == typeof(Dictionary<string, object>) || t == typeof(IDictionary<string, object>);
		}

		public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type t, object existing, JsonSerializer serializer)
		{
			object v = ToPlain(JToken.ReadFrom(reader));
			return t == typeof(object) || v is Dictionary<string, object> ? v : null;
		}

		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer) { }

		static object ToPlain(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					var dict = new Dictionary<string, object>();
					foreach (var p in (JObject)token)
						dict[p.Key] = ToPlain(p.Value);
					return dict;
				case JTokenType.Array:
					return ToArray((JArray)token);
				case JTokenType.Integer:
					object n = ((JValue)token).Value;
					if (n is System.Numerics.BigInteger) return (double)(System.Numerics.BigInteger)n;
					long l = Convert.ToInt64(n);
					return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
				case JTokenType.Float:
					return Convert.ToDouble(((JValue)token).Value);
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return ((JValue)token).Value;
			}
		}

		// Like JsonFx, an array whose items all share one type becomes an array of that type
		// (int[], long[][], Dictionary<string, object>[]); mixed items give object[].
		static Array ToArray(JArray arr)
		{
			var items = new object[arr.Count];
			Type common = null;
			bool mixed = false;
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = ToPlain(arr[i]);
				if (items[i] == null) continue;
				Type t = items[i].GetType();
				if (common == null || common == t) common = t;
				else if ((common == typeof(int) && t == typeof(long)) || (common == typeof(long) && t == typeof(int))) common = typeof(long);
				else mixed = true;
			}
			bool nullInValue = common != null && common.IsValueType && Array.IndexOf(items, null) >= 0;
			if (common == null || mixed || nullInValue) return items;
			Array typed = Array.CreateInstance(common, items.Length);
			for (int i = 0; i < items.Length; i++)
				typed.SetValue(common == typeof(long) && items[i] is int ? (long)(int)items[i] : items[i], i);
			return typed;
		}
	}
}
