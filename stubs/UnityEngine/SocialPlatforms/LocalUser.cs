// Stands in for UnityEngine.SocialPlatforms.ILocalUser and IAchievement, with the local player who
// signs in at once (there is no account service here).
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }
	}

	internal class LocalUser : ILocalUser
	{
		public bool authenticated { get; internal set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}
}
