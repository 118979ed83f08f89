/*
 * Toggles a Facebook session from one button and, after a Facebook login, signs the player into
 * PlayFab with the Facebook token. DidPressFacebookLogin either starts the Facebook login, whose
 * AuthCallback passes the current access token on to PlayFab, or logs out at once. The button
 * label is refreshed after each step. The PlayFab outcome is only written to the log.
 */
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using TalnoRa.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FacebookFrame : ScalingFrame
{
    public Text facebookButtonText;

    private void Start()
    {
        UpdateButtonText();
    }

    /// <summary>
    /// The label is read from FB.IsLoggedIn, so this must be called again after every change of
    /// login state.
    /// </summary>
    public void UpdateButtonText()
    {
        if (!FB.IsLoggedIn)
        {
            facebookButtonText.text = "Log into Facebook";
        }
        else
        {
            facebookButtonText.text = "Sign out of Facebook";
        }
    }
    public void DidPressFacebookLogin()
    {
        if (!FB.IsLoggedIn)
        {
            var perms = new List<string>() { "public_profile", "email", "user_friends" };
            FB.LogInWithReadPermissions(perms, AuthCallback);
        }
        else
        {
            FB.LogOut();
            UpdateButtonText();
        }


    }
    
    private void AuthCallback(ILoginResult result)
    {
        // CurrentAccessToken is null when the login was cancelled or failed. In that case the
        // label is still refreshed, but PlayFab is not contacted.
        var aToken = AccessToken.CurrentAccessToken;
        UpdateButtonText();

        if (aToken == null)
        {
            return;
        }

        // CreateAccount true makes PlayFab open a new account the first time this Facebook user
        // signs in, instead of returning an error.
        PlayFabClientAPI.LoginWithFacebook(new LoginWithFacebookRequest()
        {
            TitleId = PlayFabSettings.TitleId,
            AccessToken = aToken.TokenString,
            CreateAccount = true
        },
       OnLoginResult,
       OnLoginError
        );
    }

    public void OnLoginResult(LoginResult result)
    {
        Debug.Log("PLAYFAB --- Your facebook login is valid");

        Debug.Log("PLAYFAB ID for facebook: " + result.PlayFabId);

    }

    public void OnLoginError(PlayFabError error)
    {

        Debug.Log("PLAYFAB --- Your facebook login is invalid " + error.ErrorMessage);
    }

}
