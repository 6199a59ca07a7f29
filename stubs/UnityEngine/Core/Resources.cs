// Stands in for Unity's engine core: Resources.Load of a JSON file under Resources/ beside the program, filled into
// the object's public and [SerializeField] fields as JsonUtility.FromJsonOverwrite does; the files hold only strings,
// lists and objects.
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
				return json.GetString();
			if (type.IsGenericType)
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in json.EnumerateArray())
					list.Add(Read(type.GetGenericArguments()[0], item));
				return list;
			}
			object obj = RuntimeHelpers.GetUninitializedObject(type);
			Fill(obj, json);
			return obj;
		}
	}
}
