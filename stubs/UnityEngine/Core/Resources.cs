// Stands in for Unity's engine core: Resources.Load of a JSON file under Resources/ beside the program, filled into
// the object's public and [SerializeField] fields as JsonUtility.FromJsonOverwrite does.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file))
				return null;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			{
				var result = (T)Activator.CreateInstance(typeof(T), true);
				Fill(result, doc.RootElement);
				result.name = Path.GetFileName(path);
				return result;
			}
		}

		static void Fill(object target, JsonElement json)
		{
			for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && json.TryGetProperty(f.Name, out JsonElement value))
						f.SetValue(target, Read(f.FieldType, value));
		}

		static object Read(Type type, JsonElement json)
		{
			if (type == typeof(string))
				return json.ValueKind == JsonValueKind.Null ? null : json.GetString();
			if (type == typeof(bool))
				return json.GetBoolean();
			if (type.IsEnum)
				return Enum.ToObject(type, json.GetInt32());
			if (type.IsPrimitive || type == typeof(decimal))
				return Convert.ChangeType(json.GetDouble(), type);
			Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
			if (element != null && json.ValueKind == JsonValueKind.Array)
			{
				var list = (IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(element));
				foreach (JsonElement item in json.EnumerateArray())
					list.Add(Read(element, item));
				if (!type.IsArray)
					return list;
				Array array = Array.CreateInstance(element, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			object obj = RuntimeHelpers.GetUninitializedObject(type);
			Fill(obj, json);
			return obj;
		}
	}
}
