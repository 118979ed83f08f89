/*
 * Connects the game to the Facebook SDK and tracks social rewards through keys stored in
 * PlayerData. Login, friend invites and the friends check run through SDK callbacks; invited
 * friend IDs are kept in fbFriends, and each one later found among the player's friends pays
 * coins. Liking the page and following on Twitter set a wait key when the link is opened, and
 * CheckIfLiked and CheckIfFollowed report a pending, not yet rewarded action from those keys.
 * Resuming the app starts the friends check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BitStrap;
using Inutil;
using UnityEngine;
using Facebook.Unity;


public class SocialManager : Singleton<SocialManager>
{
    public const string FB_CONNECTED_KEY = "FB_CONNECTED";
    public const string FB_LIKED_KEY = "FB_LIKED";
    public const string FB_LIKED_WAIT_KEY = "FB_LIKED_WAIT";

    public const string TW_FOLLOW_KEY = "TW_FOLLOW";
    public const string TW_FOLLOW_WAIT_KEY = "TW_FOLLOW_WAIT";

    public const string PP_FB_PAGE_ID    = "YOUR_FACEBOOK_PAGE_ID";
    public const string PP_FB_PAGE_URL   = "https://www.facebook.com/examplegamestudio/";
    public const string PP_TW_HANDLE_ID  = "ExampleGameStudio";
    public const string PP_TW_HANDLE_URL = "https://www.twitter.com/ExampleGameStudio";
    public const string PP_MO_WEBSITE = "http://www.studio.example/";
    public const string PP_MO_FEEDBACK_TARGET = "feedback@studio.example";
    public const string PP_MO_FEEDBACK_SUBJECT = "Feedback for TalnoRa";
    public const string PP_MO_FEEDBACK_BODY = "";

    /// <summary>
    /// Reward sizes for connecting, liking and following; the friends check instead pays 10 coins
    /// per friend found.
    /// </summary>
    public const int FB_CONNECT_REWARD = 1000;
    public const int FB_LIKED_REWARD = 200;
    public const int TW_FOLLOW_REWARD = 1000;

    /// <summary>
    /// Held only between TryFBLogin and a successful AuthCallback, which triggers it and then
    /// clears it.
    /// </summary>
    private Action loginCallback;

    private bool leftApp;

    Coroutine fbOpen;

    Coroutine twOpen;

	private void Awake()
    {

        // Only the object the singleton resolves to initializes; any other copy destroys itself,
        // and nothing happens when no instance resolves.
        if(Singleton<SocialManager>.Instance != null)
        {
            if(Singleton<SocialManager>.Instance == this)
            {
                Initialize();
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

	}


    private void Initialize()
    {
        // The SDK is initialized only once; a later Awake with the SDK ready only signals an app
        // activation.
        if(FB.IsInitialized == false)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
    }


	private void InitCallback()
	{
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
	}

    //facebook log in
    public void TryFBLogin(Action callback)
    {

        // The callback is stored only when a login actually starts, so a call made while logged in
        // or before init never invokes it.
        if(FB.IsInitialized && FB.IsLoggedIn == false)
        {
            loginCallback = callback;

            FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends"}, AuthCallback);
        }
    }

	private void AuthCallback(ILoginResult result)
	{
        if (FB.IsLoggedIn)
        {

            // AccessToken class will have session details
            var aToken = AccessToken.CurrentAccessToken;
            // Print current access token's User ID
            Debug.Log(aToken.UserId);
            // Print current access token's granted permissions
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }
            // Requests gender and birthday, but UserDataCallback uses only gender.
            FB.API("me?fields=gender,birthday", HttpMethod.GET, UserDataCallback);

            // The login callback fires as soon as login succeeds, without waiting for the user
            // data request above.
            Callback.Trigger(loginCallback);
            loginCallback = null;
        }
        else
        {
            Debug.Log("User cancelled login");
        }
	}

    void UserDataCallback(IGraphResult result)
	{
        Debug.Log("RESULT :" + result);

        // A failed request has no dictionary, so the gender is set only when the answer carries
        // that field.
        if (result.ResultDictionary != null && result.ResultDictionary.ContainsKey("gender"))
        {
            AnalyticsManager.SetGender(result.ResultDictionary["gender"]);

        }
    }

    public void TryInviteFriends(Action<IAppRequestResult> callback)
    {
        if (FB.IsLoggedIn)
        {
            string message = "Come mix potions with me!";
            List<object> filters = new List<object>() { "app_non_users" };

            FB.AppRequest(message, null, filters, null, null, null, "Invite Friends for FB", (IAppRequestResult result) =>
            {
                Debug.Log(result.RawResult);

                // Only recipients not already listed are added, so inviting the same friend twice
                // stores one ID.
                if (result.To != null)
                {
                    foreach (string friendId in result.To)
                    {
                        if (!PlayerData.Instance.fbFriends.Contains(friendId))
                        {
                            Debug.Log("ADDING : " + friendId + " TO WAIT");
                            PlayerData.Instance.fbFriends.Add(friendId);
                        }
                    }
                }

                if (callback != null)
                {
                    callback(result);
                }
            });
        }
    }

    /// <summary>
    /// Opens the page, waits one frame, then clears fbOpen so another open can start; until then
    /// TryLikePage won't start a second one.
    /// </summary>
    IEnumerator OpenFacebookPage()
    {
        Application.OpenURL(PP_FB_PAGE_URL);
        yield return null;
        fbOpen = null;
    }

    public void TryLikePage()
    {
        if(PlayerData.Instance.LevelForKey(SocialManager.FB_LIKED_KEY) == 0)
        {
            // The wait key records that the player was sent to the page; CheckIfLiked reads it
            // while FB_LIKED_KEY is still 0.
            PlayerData.Instance.SetKeyValue(SocialManager.FB_LIKED_WAIT_KEY, 1);

            if (fbOpen == null)
            {
                fbOpen = StartCoroutine(OpenFacebookPage());
            }
        }
    }
    /// <summary>
    /// True only when the player is logged in, not yet rewarded for liking, and was sent to the
    /// page earlier.
    /// </summary>
    public static bool CheckIfLiked()
    {
        if (FB.IsInitialized && FB.IsLoggedIn && PlayerData.Instance.LevelForKey(SocialManager.FB_LIKED_KEY) == 0 && PlayerData.Instance.LevelForKey(SocialManager.FB_LIKED_WAIT_KEY) > 0)
        {
            return true;
        }

        return false;
    }

    IEnumerator OpenTwitter()
    {
        Application.OpenURL(PP_TW_HANDLE_URL);
        yield return null;
        twOpen = null;
    }

    public void TryTwitterFollow()
    {
        if(PlayerData.Instance.LevelForKey(SocialManager.TW_FOLLOW_KEY) <= 0)
        {
            PlayerData.Instance.SetKeyValue(SocialManager.TW_FOLLOW_WAIT_KEY, 1);

            if (twOpen == null)
            {
                twOpen = StartCoroutine(OpenTwitter());
            }

            // Also tries the Twitter app link alongside the web page opened by the coroutine.
            Application.OpenURL("twitter:///user?screen_name=ExampleGameStudio");
        }
    }

    /// <summary>
    /// Same test as CheckIfLiked, but with no login condition.
    /// </summary>
    public static bool CheckIfFollowed()
    {
        if (PlayerData.Instance.LevelForKey(SocialManager.TW_FOLLOW_KEY) <= 0 && PlayerData.Instance.LevelForKey(SocialManager.TW_FOLLOW_WAIT_KEY) > 0)
        {
            return true;
        }

        return false;
    }


    public void CheckIfFriendsLiked()
    {
        if (FB.IsInitialized && FB.IsLoggedIn && PlayerData.Instance.fbFriends.Count > 0)
        {
            FB.API("me/friends", HttpMethod.GET, (IGraphResult result) =>
            {
                Debug.Log("RESULT");

                // The graph answer is {"data": [{"id", "name"}, ...]}; a failed request has no dictionary.
                List<object> friends = result.ResultDictionary != null && result.ResultDictionary.ContainsKey("data") ? result.ResultDictionary["data"] as List<object> : null;
                if(friends != null && friends.Count > 0)
                {
                    int friendsFound = 0; 
                    foreach(object friend in friends)
                    {
                        string id = (string)((Dictionary<string, object>)friend)["id"];

                        // Each match is removed so a friend pays out only once: three stored IDs
                        // found gives 10 * 3 = 30 coins, and the next check finds none of them.
                        if (PlayerData.Instance.fbFriends.Contains(id))
                        {
                            PlayerData.Instance.fbFriends.Remove(id);
                            friendsFound++;
                        }
                    }

                    if (friendsFound > 0)
                    {
                        int reward = 10 * friendsFound;

                        PlayerData.Instance.EarnCoins(reward);
                        Singleton<EventManager>.Instance.TriggerEvent(new RefreshCurrencyEvent());
                        // The currency refresh and the full save happen only when at least one
                        // friend was found.
                        PlayerManager.Instance.Save();
                    }


                }
            });
        }
    }

	private void OnApplicationPause(bool pauseStatus)
	{
        if (pauseStatus)
        {
            leftApp = true;
        }
        else
        {
            leftApp = false;
            // Every return to the app checks whether invited friends now appear among the player's
            // friends.
            CheckIfFriendsLiked();
        }
	}




    //END FACEBOOK RELATED STUFF


    private void OnInitComplete()
    {

        string log = string.Format(
            "OnInitCompleteCalled IsLoggedIn='{0}'" +
            " IsInitialized='{1}'",
            FB.IsLoggedIn,
            FB.IsInitialized);
        Debug.Log(log);
    }

    private void OnHideUnity(bool isGameShown)
    {
    }



}

/// <summary>
/// Immutable key and boolean pair: both are set in the constructor and exposed read-only.
/// </summary>
public class FacebookBoolKeyPair
{
    private string _key;
    private bool _value;
    public string key
    {
        get { return _key; }
    }

    public bool value
    {
        get { return _value; }
    }

    public FacebookBoolKeyPair(string key, bool value)
    {
        _key = key;
        _value = value;
    }
}

/// <summary>
/// Same read-only pairing for a string value.
/// </summary>
public class FacebookStringKeyPair
{
    private string _key;
    private string _value;
    public string key
    {
        get { return _key; }
    }

    public string value
    {
        get { return _value; }
    }

    public FacebookStringKeyPair(string key, string value)
    {
        _key = key;
        _value = value;
    }
}
