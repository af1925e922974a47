using System;
using System.Collections;
using System.IO;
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

	/// <summary>
	/// Runs the operation.
	/// </summary>
	public static void Execute(StorageOperation operation)
	{
		operation.Execute();
	}

	/// <summary>
	/// Writes the object's storageData to its file.
	/// </summary>
	public static void Save(IStorable storable)
	{
		string path = GetPath(storable);
		JsonNode data = Encode(storable.storageData);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, data.ToJsonString());
	}

	/// <summary>
	/// Gives the saved data to the storageData setter; without a file the object takes its
	/// storageDataDefaults.
	/// </summary>
	public static void Load(IStorable storable)
	{
		string path = GetPath(storable);
		if (File.Exists(path)) {
			storable.storageData = (Hashtable) Decode(JsonNode.Parse(File.ReadAllText(path)));
			return;
		}
		// Reading the defaults resets the object; an empty table has nothing more to set.
		Hashtable data = storable.storageDataDefaults;
		if (data.Count > 0) {
			storable.storageData = data;
		}
	}

	static string GetPath(IStorable storable)
	{
		return Path.Combine(Application.persistentDataPath, directory.Trim('/'), storable.storageID + ".json");
	}

	// Every value is a [tag, value] pair so it comes back with its own type.
	static JsonNode Encode(object value)
	{
		Type type = value.GetType();
		if (value is Hashtable) {
			JsonObject table = new JsonObject();
			foreach (DictionaryEntry entry in (Hashtable) value) {
				table[entry.Key.ToString()] = Encode(entry.Value);
			}
			return new JsonArray("table", table);
		}
		if (type.IsEnum) {
			return new JsonArray(type.FullName + ", " + type.Assembly.GetName().Name, value.ToString());
		}
		switch (Type.GetTypeCode(type)) {
			case TypeCode.Boolean: return new JsonArray("bool", (bool) value);
			case TypeCode.Int32: return new JsonArray("int", (int) value);
			case TypeCode.Single: return new JsonArray("float", (float) value);
			case TypeCode.String: return new JsonArray("string", (string) value);
		}
		throw new NotSupportedException("Storage cannot save a " + type);
	}

	static object Decode(JsonNode node)
	{
		JsonNode value = node[1];
		switch (node[0].GetValue<string>()) {
			case "bool": return value.GetValue<bool>();
			case "int": return value.GetValue<int>();
			case "float": return value.GetValue<float>();
			case "string": return value.GetValue<string>();
			case "table":
				Hashtable table = new Hashtable();
				foreach (var entry in value.AsObject()) {
					table[entry.Key] = Decode(entry.Value);
				}
				return table;
		}
		// Any other tag names an enum type.
		return Enum.Parse(Type.GetType(node[0].GetValue<string>(), true), value.GetValue<string>());
	}
}
