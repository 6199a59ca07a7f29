/*
 * Drives the settings panel: it cycles the game language and refreshes every translated text,
 * switches between logged-in and logged-out social states, and starts link sharing, app invites
 * and opening the page in the installed app or the browser. Language codes in langs and display
 * names in langsName are matched by index, so both lists must keep the same order and length.
 * Login asks for three read permissions and fetches the user's name only when public_profile was
 * granted.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using Facebook.Unity;

public class SettingsPanel : MonoBehaviour
{
	#region field

	[SerializeField] Button logInButton;
	[SerializeField] Button logOutButton;
	[SerializeField] Button shareButton;
	[SerializeField] Button inviteButton;
	[SerializeField] Text lang;
	[SerializeField] Text fbName;

	[SerializeField] RewardPanel rewardPanel;

	[SerializeField] Text appversion;

	FacebookTracking _fbTracking;

	#endregion

	#region function

	List<string> langs = new List<string> {"EN", "FR", "IT", "ES", "BR", "DE", "RU", "JP", "KR", "ZH", "ZHT"};
	List<string> langsName = new List<string> {"English","French","Italian","Spanish","Portuguese","German","Russian","Japanese","Korean","Simplified Chinese","Traditional Chinese"};
	int defaultReward = 1;

	// Use this for initialization
	void Start () 
	{
		// Shows the app version followed by the player group, so group 42 appends .42.
		appversion.text = Application.version + "." + PlayerStatistics.GetPlayerGroup();
	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	public void hide()
	{
		GetComponent<PanelAlpha>().hide(0);
	}

	public void show()
	{
		setUp ();
		GetComponent<PanelAlpha>().show(0);
	}

	/// <summary>
	/// Moves to the next code, wrapping from the last back to the first. A code not in the list
	/// gives index -1, which becomes 0.
	/// </summary>
	public void nextLang()
	{
		int index = langs.IndexOf (LevelData.lang);
		index++;
		index = (index < langs.Count) ? index : 0;

		LevelData.setLang (langs[index]);
		i18n.setLang(LevelData.lang);
		setUp ();
		refreshAllText ();
	}

	/// <summary>
	/// A code not in the list gives -1, then -2, which wraps to the last entry.
	/// </summary>
	public void previousLang()
	{
		int index = langs.IndexOf (LevelData.lang);
		index--;
		index = (index >= 0) ? index : langs.Count-1;

		LevelData.setLang (langs[index]);
		i18n.setLang(LevelData.lang);
		setUp ();
		refreshAllText ();
	}

	/// <summary>
	/// First refreshes the active translated texts. Then it refreshes everything under the
	/// UIPanel-tagged object, including inactive children, which FindObjectsOfType skips. Finally
	/// the invite button and the world menus update their own texts.
	/// </summary>
	public void refreshAllText()
	{
		UITextTranslation[] translations = GameObject.FindObjectsOfType<UITextTranslation> ();
		foreach(UITextTranslation translation in translations)
		{
			translation.refresh ();
		}

		GameObject go = GameObject.FindWithTag ("UIPanel");

		translations = go.GetComponentsInChildren<UITextTranslation>(true);
		foreach(UITextTranslation translation in translations)
		{
			translation.refresh ();
		}

		go.GetComponentInChildren<InvitButton> (true).refresh ();

		WorldMenu[] listWorld = GameObject.FindObjectsOfType<WorldMenu> ();
		foreach (WorldMenu worldMenu in listWorld) 
		{
			worldMenu.updateRemainingLevel ();
		}
	}

	public void setUp()
	{
		lang.text = langsName [langs.IndexOf (LevelData.lang)];
	}

	public void setUnloggedUI()
	{
		fbName.text = string.Empty;
		logInButton.gameObject.SetActive (true);
		logOutButton.gameObject.SetActive (false);
	}

	public void setLoggedUI()
	{
		logInButton.gameObject.SetActive (false);
		logOutButton.gameObject.SetActive (true);

	}

	public void facebookLogout()
	{
		// Logout is called only while logged in, but the UI is reset either way.
		if (FB.IsLoggedIn) 
		{
			FB.LogOut();
		}
		setUnloggedUI ();
	}

	public void shareApp()
	{
		// A cancelled share, or one with a non-empty error, is treated as failure. Otherwise
		// success is logged, with or without a post id.
		FacebookDelegate<IShareResult> callback = delegate(IShareResult result) {
			// Some platforms return the empty string instead of null.
			if (result.Cancelled || !string.IsNullOrEmpty (result.Error))
			{
				Debug.Log ("ShareLink Error: " + result.Error);
			} 
			else if (!string.IsNullOrEmpty (result.PostId)) 
			{
				// Print post identifier of the shared content
				Debug.Log(result.PostId);
			}
			else 
			{
				// Share succeeded without postID
				Debug.Log("ShareLink success!");
			}
		};

		FB.ShareLink(
			new System.Uri("http://www.puzzle-game.example"),
			string.Empty,
			string.Empty,
			null,
			callback)
		;
	}

	public void appInvit(bool _forLife = false)
	{
		FB.Mobile.AppInvite(
			new System.Uri("https://fb.me/APP_LINK_ID"), 
			new System.Uri("http://www.puzzle-game.example/assets/website_preview.png"), 
			delegate(IAppInviteResult result)
			{
				// Some platforms return the empty string instead of null.
				if (result.Cancelled || !string.IsNullOrEmpty (result.Error))
				{
					Debug.Log ("Invite Error: " + result.Error);
				} 
				else if (result.ResultDictionary["didComplete"].ToString() == "1") 
				{
					// User sent invites successfully
					Debug.Log("Invite success!");
				}
			}
		);
	}

	/// <summary>
	/// Scans the current access token's granted permissions for an exact match.
	/// </summary>
	public bool hasPermission(string _permission)
	{
		AccessToken token = AccessToken.CurrentAccessToken;
		foreach (string perm in token.Permissions)
		{
			if (perm == _permission)
			{
				return true;
			}
		}

		return false;
	}

	public void facebookLogin()
	{
		// Inside the callback, the login state decides the UI, and the name request is sent only
		// when public_profile was granted.
		LogInWithReadPermissions(delegate (ILoginResult loginResult) 
		{
			if (FB.IsLoggedIn) 
			{
				if (hasPermission ("public_profile"))
				{
					FB.API("me?fields=name", HttpMethod.GET, UserCallback);
				}

				setLoggedUI();
			}
			else 
			{
				Debug.Log ("User cancelled login");
			}

			Debug.Log ("log " + loginResult);
		});
	}

	public void UserCallback(IGraphResult result)
	{
		// Shows the name field from the graph reply requested in facebookLogin.
		if (result.ResultDictionary != null && result.ResultDictionary.ContainsKey ("name"))
		{
			fbName.text = result.ResultDictionary ["name"].ToString ();
		}
	}


	public void LogInWithReadPermissions(FacebookDelegate<ILoginResult> callback)
	{
		List<string> permissions = new List<string> ();
		permissions.Add ("public_profile");
		permissions.Add ("email");
		permissions.Add ("user_friends");

		FB.LogInWithReadPermissions (permissions, callback);
	}

	public void gotToFacebookPage()
	{
		string id = "FACEBOOK_PAGE_ID";

		// Opens the page through the native app scheme when that package is installed, and the web
		// address otherwise.
		bool facebookIsPresent = checkPackageAppIsPresent ("com.facebook.katana");

		if (facebookIsPresent) 
		{
			Application.OpenURL ("fb://page/" + id);
		}
		else 
		{
			id = "FACEBOOK_PAGE_NAME";
			Application.OpenURL ("https://www.facebook.com/" + id);
		}
	}

	/// <summary>
	/// Walks the installed package list from Android's package manager and returns true on the
	/// first exact package name match.
	/// </summary>
	private bool checkPackageAppIsPresent(string package)
	{
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages",0);
		int size = appList.Call<int>("size");
		for(int i = 0; i< size; i++)
		{
			AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get", i);
			string packageNew = appInfo.Get<string>("packageName");
			if (packageNew.CompareTo(package) == 0) 
			{
				return true;
			}
		}

		return false;
	}

	#endregion
}
