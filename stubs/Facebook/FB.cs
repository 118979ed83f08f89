// Stand-in for the Facebook SDK (Facebook.Unity): a local user, logged in when asked; calls are printed and answered at once.
// A graph answer is an object, so ResultList stays null; me/friends gives {"data": [{"id", "name"}, ...]}.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET
	}

	public interface IResult
	{
		string RawResult { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IGraphResult : IResult
	{
		IList<object> ResultList { get; }
	}

	public interface IAppRequestResult : IResult
	{
		IEnumerable<string> To { get; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string UserId { get; internal set; }
		public string TokenString { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
	}

	public static class FB
	{
		const string LocalUserId = "local-user";

		static List<string> invitedFriends = new List<string>();

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			Debug.Log("FB.Init");
			IsInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		[RuntimeInitializeOnLoadMethod]
		static void StartFresh()
		{
			AccessToken.CurrentAccessToken = null;
		}

		public static void ActivateApp()
		{
			Debug.Log("FB.ActivateApp");
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			// Every requested permission is granted at once with no dialog, whereas the real SDK
			// lets the user cancel or decline.
			List<string> granted = permissions == null ? new List<string>() : permissions.ToList();
			Debug.Log("FB.LogInWithReadPermissions: " + string.Join(",", granted));
			AccessToken token = new AccessToken();
			token.UserId = LocalUserId;
			token.TokenString = "local-token-" + LocalUserId;
			token.Permissions = granted;
			AccessToken.CurrentAccessToken = token;
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["user_id"] = token.UserId;
			answer["access_token"] = token.TokenString;
			answer["permissions"] = granted;
			if (callback != null)
			{
				callback(new Result(answer) { AccessToken = token });
			}
		}

		public static void LogOut()
		{
			Debug.Log("FB.LogOut");
			AccessToken.CurrentAccessToken = null;
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			Debug.Log("FB.API: " + method + " " + query);
			// The query string is dropped and only me/friends and a logged-in me get data; other
			// paths get an empty object, not the Graph API's data or error.
			string path = query.TrimStart('/').Split('?')[0];
			Dictionary<string, object> answer = new Dictionary<string, object>();
			List<object> list = new List<object>();
			if (path == "me/friends")
			{
				foreach (string id in invitedFriends)
				{
					list.Add(new Dictionary<string, object> { { "id", id }, { "name", "Friend " + id } });
				}
				answer["data"] = list;
			}
			else if (path == "me" && IsLoggedIn)
			{
				answer["id"] = AccessToken.CurrentAccessToken.UserId;
			}
			if (callback != null)
			{
				callback(new Result(answer));
			}
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			Debug.Log("FB.AppRequest: " + message);
			// Without recipients a made-up friend id replaces the SDK's friend picker; filters,
			// excludeIds, maxRecipients, data and title are ignored.
			List<string> recipients = to != null ? to.ToList() : new List<string> { "local-friend-" + (invitedFriends.Count + 1) };
			foreach (string id in recipients)
			{
				if (!invitedFriends.Contains(id))
				{
					invitedFriends.Add(id);
				}
			}
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["request"] = "local-request-" + invitedFriends.Count;
			answer["to"] = recipients;
			if (callback != null)
			{
				callback(new Result(answer) { To = recipients });
			}
		}

		class Result : ILoginResult, IGraphResult, IAppRequestResult
		{
			public Result(Dictionary<string, object> answer)
			{
				ResultDictionary = answer;
				RawResult = JsonSerializer.Serialize(answer);
			}

			public string RawResult { get; set; }
			public IDictionary<string, object> ResultDictionary { get; set; }
			public AccessToken AccessToken { get; set; }
			public IList<object> ResultList { get; set; }
			public IEnumerable<string> To { get; set; }

			public override string ToString()
			{
				return RawResult;
			}
		}
	}
}
