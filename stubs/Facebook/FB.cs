// Stands in for Facebook.Unity.FB (and FB.Mobile) of the Facebook SDK: Init marks the SDK initialised
// and calls back; app events go to standard output; with no account here, sign-in, share and invite
// dialogs answer "cancelled" and graph requests answer an error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET }

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		/// <summary>
		/// onHideUnity and authResponse are ignored here, and onInitComplete runs before Init
		/// returns; the SDK calls it back once its platform side has initialised.
		/// </summary>
		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			onInitComplete?.Invoke();
		}

		public static void ActivateApp()
		{
			LogAppEvent("fb_mobile_activate_app");
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			string value = valueToSum.HasValue ? " " + valueToSum.Value.ToString(CultureInfo.InvariantCulture) : "";
			string args = parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))) + "}";
			Console.WriteLine("[analytics] " + logEvent + value + args);
		}

		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
		{
			Dictionary<string, object> args = new Dictionary<string, object>(parameters ?? new Dictionary<string, object>());
			args["fb_currency"] = currency ?? "USD";
			LogAppEvent("fb_mobile_purchase", logPurchase, args);
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			callback?.Invoke(new Result(true, null));
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			callback?.Invoke(new Result(true, null));
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			callback?.Invoke(new Result(false, "no Facebook account on this machine"));
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				callback?.Invoke(new Result(true, null));
			}
		}
	}
}
