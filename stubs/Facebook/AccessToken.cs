// Stands in for Facebook.Unity.AccessToken: the token of the signed-in account, null while nobody is
// signed in (always, since no account is available here).
using System.Collections.Generic;

namespace Facebook.Unity
{
	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public IEnumerable<string> Permissions { get; }
	}
}
