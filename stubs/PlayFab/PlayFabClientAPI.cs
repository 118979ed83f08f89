// Stand-in for the PlayFab client SDK: logins answer at once with a PlayFab id made from the request; no network.
using System;
using System.Security.Cryptography;
using System.Text;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
	public static class PlayFabSettings
	{
		public static string TitleId;
	}

	public class PlayFabError
	{
		public string ErrorMessage;
	}

	public static class PlayFabClientAPI
	{
		public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Debug.Log("PlayFabClientAPI.LoginWithAndroidDeviceID: " + request.AndroidDeviceId);
			Answer(request.TitleId + "/android/" + request.AndroidDeviceId, resultCallback);
		}

		public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Debug.Log("PlayFabClientAPI.LoginWithFacebook: " + request.AccessToken);
			Answer(request.TitleId + "/facebook/" + request.AccessToken, resultCallback);
		}

		/// <summary>
		/// Never calls errorCallback, unlike PlayFab on failure; the id, 16 hex digits of the key's
		/// SHA-256, is stable per key.
		/// </summary>
		static void Answer(string key, Action<LoginResult> resultCallback)
		{
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(key));
			LoginResult result = new LoginResult();
			result.PlayFabId = Convert.ToHexString(hash, 0, 8);
			if (resultCallback != null)
			{
				resultCallback(result);
			}
		}
	}
}
