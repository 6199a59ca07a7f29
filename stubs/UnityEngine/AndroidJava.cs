// Stands in for UnityEngine.AndroidJavaObject and AndroidJavaClass: the Java bridge of a device with
// nothing installed; every call answers a default value (an object answers an empty Java object).
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public ReturnType Call<ReturnType>(string methodName, params object[] args) => Answer<ReturnType>();
		public FieldType Get<FieldType>(string fieldName) => Answer<FieldType>();
		public FieldType GetStatic<FieldType>(string fieldName) => Answer<FieldType>();

		static T Answer<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
