// Stands in for the store key classes that Unity IAP's obfuscator generates into a project
// (UnityEngine.Purchasing.Security.GooglePlayTangle and AppleTangle). They hold no keys.
namespace UnityEngine.Purchasing.Security
{
	public class GooglePlayTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	public class AppleTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}
}
