// Stands in for the Facebook SDK's result interfaces (Facebook.Unity.IResult and the login, share,
// invite and graph results), with one plain result class that answers them all.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IResult
	{
		bool Cancelled { get; }
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult { }
	public interface IAppInviteResult : IResult { }
	public interface IGraphResult : IResult { }

	public interface IShareResult : IResult
	{
		string PostId { get; }
	}

	internal class Result : ILoginResult, IShareResult, IAppInviteResult, IGraphResult
	{
		internal Result(bool cancelled, string error)
		{
			Cancelled = cancelled;
			Error = error;
			ResultDictionary = new Dictionary<string, object>();
			if (cancelled)
			{
				ResultDictionary["cancelled"] = true;
			}
		}

		public bool Cancelled { get; private set; }
		public string Error { get; private set; }
		public IDictionary<string, object> ResultDictionary { get; private set; }
		public string PostId { get { return null; } }
	}
}
