// Stand-in for UnityEngine.JsonUtility (Unity is not available here), with Unity's rules: public fields and
// [SerializeField] fields of [Serializable] types, no properties, enums as numbers, objects made without calling a
// constructor, UnityEngine.Object references left out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static partial class JsonUtility
	{
		public static string ToJson(object obj) => ToJson(obj, false);
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			var ms = new MemoryStream();
			using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint })) writeObject(w, obj);
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			using var doc = JsonDocument.Parse(json);
			// A type derived from UnityEngine.Object is filled in like any other type here, unlike
			// Unity, which throws an ArgumentException when FromJson is asked for such a type.
			var o = RuntimeHelpers.GetUninitializedObject(type);
			readInto(doc.RootElement, o);
			return o;
		}

		static bool serializable(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || isList(t) || t.IsSerializable;
		static bool isList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		static Type elementOf(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

		static void writeObject(Utf8JsonWriter w, object obj)
		{
			w.WriteStartObject();
			foreach (var f in Cloner.SerializedFields(obj.GetType()))
			{
				// Fields that refer to a UnityEngine.Object are dropped from the output here,
				// whereas Unity writes each one as an object holding its instance id.
				if (typeof(Object).IsAssignableFrom(f.FieldType) || !serializable(f.FieldType)) continue;
				w.WritePropertyName(f.Name);
				writeValue(w, f.GetValue(obj), f.FieldType);
			}
			w.WriteEndObject();
		}

		static void writeValue(Utf8JsonWriter w, object v, Type t)
		{
			if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
			if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
			if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
			if (t == typeof(float)) { w.WriteNumberValue((float)v); return; }
			if (t == typeof(double)) { w.WriteNumberValue((double)v); return; }
			if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
			if (t.IsArray || isList(t))
			{
				w.WriteStartArray();
				if (v != null) foreach (var e in (IEnumerable)v) writeValue(w, e, elementOf(t));
				w.WriteEndArray();
				return;
			}
			writeObject(w, v ?? RuntimeHelpers.GetUninitializedObject(t));
		}

		static void readInto(JsonElement e, object o)
		{
			foreach (var f in Cloner.SerializedFields(o.GetType()))
				if (e.TryGetProperty(f.Name, out var v) && !typeof(Object).IsAssignableFrom(f.FieldType) && serializable(f.FieldType))
					f.SetValue(o, readValue(v, f.FieldType));
		}

		static object readValue(JsonElement v, Type t)
		{
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : "";
			if (t.IsEnum) return Enum.ToObject(t, v.GetInt64());
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t);
			if (t.IsArray || isList(t))
			{
				var items = new List<object>();
				if (v.ValueKind == JsonValueKind.Array) foreach (var x in v.EnumerateArray()) items.Add(readValue(x, elementOf(t)));
				if (t.IsArray)
				{
					var a = Array.CreateInstance(t.GetElementType(), items.Count);
					for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
					return a;
				}
				var l = (IList)Activator.CreateInstance(t);
				foreach (var x in items) l.Add(x);
				return l;
			}
			var o = RuntimeHelpers.GetUninitializedObject(t);
			if (v.ValueKind == JsonValueKind.Object) readInto(v, o);
			return o;
		}
	}
}
