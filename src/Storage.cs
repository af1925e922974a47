using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>
/// Saves IStorable objects as files of typed values under Application.persistentDataPath + directory.
/// </summary>
public static class Storage
{
	/// <summary>
	/// Directory below Application.persistentDataPath where Save and Load put their files.
	/// </summary>
	public static string directory = "/";

	static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	/// <summary>
	/// Runs the operation; an error is logged and the directory is restored afterwards.
	/// </summary>
	public static void Execute(StorageOperation operation)
	{
		string dir = directory;
		try {
			operation.Execute();
		} catch (Exception e) {
			Debug.LogError("Storage operation " + operation.GetType().Name + " failed: " + e);
		} finally {
			directory = dir;
		}
	}

	/// <summary>
	/// Writes the object's storageData to its file.
	/// </summary>
	public static void Save(IStorable storable)
	{
		if (storable == null) {
			return;
		}
		string path = GetPath(storable);
		JsonNode data = Encode(storable.storageData);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, data.ToJsonString(jsonOptions));
	}

	/// <summary>
	/// Gives the saved data to the storageData setter; without a file (or with a broken one) the
	/// object takes its storageDataDefaults.
	/// </summary>
	public static void Load(IStorable storable)
	{
		if (storable == null) {
			return;
		}
		string path = GetPath(storable);
		Hashtable data = null;
		if (File.Exists(path)) {
			try {
				data = Decode(JsonNode.Parse(File.ReadAllText(path))) as Hashtable;
			} catch (Exception e) {
				Debug.LogWarning("Unreadable save file " + path + ": " + e.Message);
			}
		}
		if (data == null) {
			// Reading the defaults resets the object; an empty table has nothing more to set.
			data = storable.storageDataDefaults;
			if (data.Count == 0) {
				return;
			}
		}
		storable.storageData = data;
	}

	static string GetPath(IStorable storable)
	{
		string dir = directory.Replace('\\', '/').Trim('/');
		return Path.Combine(Application.persistentDataPath, dir, storable.storageID + ".json");
	}

	// Every value is a [tag, value] pair so it comes back with its own type.
	static JsonNode Encode(object value)
	{
		if (value == null) {
			return new JsonArray("null");
		}
		Type type = value.GetType();
		if (value is Hashtable) {
			Hashtable hashtable = (Hashtable) value;
			List<string> keys = new List<string>();
			foreach (object key in hashtable.Keys) {
				keys.Add(key.ToString());
			}
			// Sorted, so the same data always gives the same file.
			keys.Sort(StringComparer.Ordinal);
			JsonObject table = new JsonObject();
			foreach (string key in keys) {
				table[key] = Encode(hashtable[key]);
			}
			return new JsonArray("table", table);
		}
		if (type.IsArray) {
			JsonArray items = new JsonArray();
			foreach (object item in (Array) value) {
				items.Add(Encode(item));
			}
			return new JsonArray("array", TypeName(type.GetElementType()), items);
		}
		if (type.IsEnum) {
			return new JsonArray("enum", TypeName(type), value.ToString());
		}
		switch (Type.GetTypeCode(type)) {
			case TypeCode.Boolean: return new JsonArray("bool", (bool) value);
			case TypeCode.Int32: return new JsonArray("int", (int) value);
			case TypeCode.Int64: return new JsonArray("long", (long) value);
			case TypeCode.Single: return new JsonArray("float", ((float) value).ToString("R", CultureInfo.InvariantCulture));
			case TypeCode.Double: return new JsonArray("double", ((double) value).ToString("R", CultureInfo.InvariantCulture));
			case TypeCode.String: return new JsonArray("string", (string) value);
		}
		Debug.LogWarning("Storage saves a " + type + " as its text");
		return new JsonArray("string", value.ToString());
	}

	static object Decode(JsonNode node)
	{
		JsonArray pair = node.AsArray();
		string tag = pair[0].GetValue<string>();
		switch (tag) {
			case "null": return null;
			case "bool": return pair[1].GetValue<bool>();
			case "int": return pair[1].GetValue<int>();
			case "long": return pair[1].GetValue<long>();
			case "float": return float.Parse(pair[1].GetValue<string>(), CultureInfo.InvariantCulture);
			case "double": return double.Parse(pair[1].GetValue<string>(), CultureInfo.InvariantCulture);
			case "string": return pair[1].GetValue<string>();
			case "enum": return Enum.Parse(FindType(pair[1].GetValue<string>()), pair[2].GetValue<string>());
			case "table":
				Hashtable table = new Hashtable();
				foreach (var entry in pair[1].AsObject()) {
					table[entry.Key] = Decode(entry.Value);
				}
				return table;
			case "array":
				JsonArray items = pair[2].AsArray();
				Array array = Array.CreateInstance(FindType(pair[1].GetValue<string>()), items.Count);
				for (int i = 0; i < items.Count; i++) {
					array.SetValue(Decode(items[i]), i);
				}
				return array;
		}
		throw new FormatException("Unknown value tag " + tag);
	}

	static string TypeName(Type type)
	{
		return type.FullName + ", " + type.Assembly.GetName().Name;
	}

	static Type FindType(string name)
	{
		Type type = Type.GetType(name);
		if (type == null) {
			throw new FormatException("Unknown type " + name);
		}
		return type;
	}
}
