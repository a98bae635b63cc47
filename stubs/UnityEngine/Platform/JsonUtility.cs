// Stand-in for UnityEngine.JsonUtility (Unity engine, not rebuilt): Unity's serialization rules (fields from
// SerializedFields), written and read with System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine {
	/// <summary>
	/// Nested arrays and lists are written and read here, while Unity's serializer leaves out a
	/// field that holds a list of lists.
	/// </summary>
	public static class JsonUtility {
		const int MaxDepth = 10;

		public static string ToJson(object obj) => ToJson(obj, false);
		public static string ToJson(object obj, bool prettyPrint) {
			if (obj == null) return "";
			var type = obj.GetType();
			if (!IsComposite(type)) return "{}";
			using var ms = new MemoryStream();
			using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				WriteObject(w, obj, type, 0);
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		public static object FromJson(string json, Type type) {
			if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
			var obj = SerializedFields.New(type);
			FromJsonOverwrite(json, obj);
			return obj;
		}
		public static void FromJsonOverwrite(string json, object objectToOverwrite) {
			if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
			if (string.IsNullOrEmpty(json)) return;
			JsonDocument doc;
			try { doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }); }
			catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
			using (doc) {
				if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
				ReadObject(doc.RootElement, objectToOverwrite, objectToOverwrite.GetType());
			}
		}

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
		static bool IsComposite(Type t) => !t.IsPrimitive && !t.IsEnum && t != typeof(string) && ElementType(t) == null;

		// writing
		static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth) {
			w.WriteStartObject();
			if (depth <= MaxDepth)
				foreach (var f in SerializedFields.Fields(type, true)) {
					w.WritePropertyName(f.Name);
					WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
				}
			w.WriteEndObject();
		}
		static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth) {
			if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
			else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
			else if (t == typeof(float)) w.WriteRawValue(Number((float)v, ((float)v).ToString("R", CultureInfo.InvariantCulture)));
			else if (t == typeof(double)) w.WriteRawValue(Number((double)v, ((double)v).ToString("R", CultureInfo.InvariantCulture)));
			else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
			else if (t.IsPrimitive || t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
			else if (typeof(Object).IsAssignableFrom(t)) {
				w.WriteStartObject();
				w.WriteNumber("instanceID", v is Object o && o != null ? o.GetInstanceID() : 0);
				w.WriteEndObject();
			} else if (ElementType(t) is Type e) {
				w.WriteStartArray();
				if (v != null) foreach (var item in (IEnumerable)v) WriteValue(w, item, e, depth);
				w.WriteEndArray();
			} else WriteObject(w, v ?? SerializedFields.New(t), t, depth);
		}
		static string Number(double d, string s) {
			if (double.IsNaN(d) || double.IsInfinity(d)) return "\"" + s + "\"";
			return s.IndexOfAny(new[] { '.', 'E', 'e' }) < 0 ? s + ".0" : s;
		}

		// reading: fields the JSON does not name keep their values
		static void ReadObject(JsonElement e, object target, Type type) {
			foreach (var f in SerializedFields.Fields(type, true))
				if (e.TryGetProperty(f.Name, out var v) && Read(v, f.FieldType, f.GetValue(target), out var value))
					f.SetValue(target, value);
		}
		static bool Read(JsonElement v, Type t, object current, out object value) {
			value = null;
			var kind = v.ValueKind;
			if (t == typeof(string)) {
				if (kind != JsonValueKind.String) return false;
				value = v.GetString();
			} else if (t == typeof(bool)) {
				if (kind != JsonValueKind.True && kind != JsonValueKind.False) return false;
				value = kind == JsonValueKind.True;
			} else if (t == typeof(float) || t == typeof(double)) {
				double d;
				if (kind == JsonValueKind.Number) d = v.GetDouble();
				else if (kind != JsonValueKind.String || !double.TryParse(v.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return false;
				value = t == typeof(float) ? (object)(float)d : d;
			} else if (t.IsPrimitive || t.IsEnum) {
				if (kind != JsonValueKind.Number) return false;
				try {
					object n = v.TryGetInt64(out long l) ? l : v.TryGetUInt64(out ulong u) ? u : (object)(long)v.GetDouble();
					value = t.IsEnum ? Enum.ToObject(t, n) : Convert.ChangeType(n, t, CultureInfo.InvariantCulture);
				} catch (OverflowException) { return false; }
			} else if (typeof(Object).IsAssignableFrom(t)) {
				if (kind != JsonValueKind.Object) return false;
			} else if (ElementType(t) is Type et) {
				if (kind != JsonValueKind.Array) return false;
				var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
				foreach (var item in v.EnumerateArray())
					list.Add(Read(item, et, null, out var x) ? x : et.IsValueType ? Activator.CreateInstance(et) : null);
				if (t.IsArray) { var arr = Array.CreateInstance(et, list.Count); list.CopyTo(arr, 0); value = arr; } else value = list;
			} else {
				if (kind != JsonValueKind.Object) return false;
				value = current ?? SerializedFields.New(t);
				ReadObject(v, value, t);
			}
			return true;
		}
	}
}
