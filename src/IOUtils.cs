/*
 * Saves and loads objects as binary files in the application's persistent data folder, keyed by
 * file name. load uses SaveDataBinder to refuse any type outside this assembly or mscorlib's
 * generic collections. It returns null for a missing or unreadable file, which callers treat as a
 * cue to create fresh data.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using UnityEngine;
using System;
using System.IO;

public static class IOUtils
{

	private sealed class SaveDataBinder : SerializationBinder
	{
		/// <summary>
		/// Returning null lets the formatter resolve an allowed type as usual; the check before it
		/// does the filtering.
		/// </summary>
		public override Type BindToType (string assemblyName, string typeName)
		{
			string asmName = new AssemblyName (assemblyName).Name;
			bool isOwnType = asmName == typeof(IOUtils).Assembly.GetName ().Name;
			bool isCollection = asmName == "mscorlib" && typeName.StartsWith ("System.Collections.Generic.");
			if (!isOwnType && !isCollection)
				throw new SerializationException ("Unexpected type in save file: " + typeName);
			return null;
		}
	}

	public static object load (string _fileName)
	{
		object obj = null;

		string filename = Application.persistentDataPath + "/" + _fileName;

		if (File.Exists (filename)) {
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SaveDataBinder ();
			FileStream file = File.Open (filename, FileMode.Open);
			try{
				obj = bf.Deserialize (file);
			}
			catch(System.Exception){
				file.Close();
				return null;
			}

			file.Close ();
		}

		return obj;
	}

	public static void save (string _fileName, object _dataToSerialize)
	{

		BinaryFormatter bf = new BinaryFormatter ();
		string filename = Application.persistentDataPath + "/" + _fileName;
		FileStream file = File.Open (filename, FileMode.OpenOrCreate);
		// Serialize throws for objects not marked Serializable; the finally block still closes the
		// file.
		try {
			bf.Serialize (file, _dataToSerialize);
		} finally {
			file.Close ();
		}

	}

	public static void deleteFile (string _filename)
	{
		File.Delete (Application.persistentDataPath + "/" + _filename);
	}

}
