using PlayFab;
using PlayFab.ClientModels;

using Inutil;
using UnityEngine;
using Facebook;
using Facebook.Unity;
using Lanretor.AssetLocation;

public class PlayfabManager : Inutil.Singleton<PlayfabManager>
{
	private AccessToken userAccessToken;
	public string playfabId;

	void Awake ()
	{
		if (Instance != null) {
			if (Instance == this) {
				Initialize ();
			} else {
				// On this case, there is another instance is existed.
				Destroy (gameObject);
			}
		}
	}

	void Initialize ()
	{
		if (!FB.IsInitialized) {
			// Initialize the Facebook SDK
			FB.Init(InitCallback, OnHideUnity);
		} else {
			// Already initialized, signal an app activation App Event
			FB.ActivateApp();
			TryFacebookLogin();
		}
	}

	private void InitCallback ()
	{
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp();
			// Continue with Facebook SDK
			TryFacebookLogin();
		} else {
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}
	
	private void OnHideUnity (bool isGameShown) {
	}
	
	void TryFacebookLogin ()
	{
		if (FB.IsLoggedIn) {
			userAccessToken = AccessToken.CurrentAccessToken;
			PlayfabLoginWithFacebook();
		}
	}
	
	private void AuthCallback (ILoginResult result)
	{
		if (FB.IsLoggedIn) {
			// AccessToken class will have session details
			userAccessToken = AccessToken.CurrentAccessToken;
			// Print current access token's User ID
			Debug.Log(userAccessToken.UserId);
			// Print current access token's granted permissions
			foreach (string perm in userAccessToken.Permissions) {
				Debug.Log(perm);
			}
		} else {
			Debug.Log("User cancelled login");
		}
	}

	void Start ()
	{
		PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";
		#if UNITY_ANDROID
		Debug.Log("PLAYFAB --- Device login start");
		PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest { 
			TitleId = PlayFabSettings.TitleId, 
			AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
			OS = SystemInfo.operatingSystem, 
			AndroidDevice = SystemInfo.deviceModel, 
			CreateAccount = true}, OnLoginResult, OnLoginError);
		#endif
	}

	public void OnLoginResult(LoginResult result)
	{
		Debug.Log("PLAYFAB --- Your login is valid");
		Debug.Log("PLAYFAB ID for device: " + result.PlayFabId);
		playfabId = result.PlayFabId;
	}
	
	public void OnLoginError(PlayFabError error)
	{
		Debug.Log("PLAYFAB --- Your login is invalid " + error.ErrorMessage);
	}

	public void PlayfabLoginWithFacebook()
	{
		Debug.Log("PLAYFAB --- Facebook login start");
		PlayFabClientAPI.LoginWithFacebook(new LoginWithFacebookRequest() { 
			TitleId = PlayFabSettings.TitleId, 
			AccessToken = userAccessToken.TokenString,
			CreateAccount = true
		},OnLoginResult, OnLoginError);
	}
}
