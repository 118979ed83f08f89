// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: no account until a sign-in is asked for, then a local user; achievement progress is printed and kept.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
	}

	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		string id { get; }
	}

	internal class LocalUser : ILocalUser
	{
		bool authenticated;
		public string id { get { return authenticated ? "local-" + SystemInfo.deviceUniqueIdentifier.Substring(0, 8) : "0"; } }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("Social.localUser.Authenticate " + id);
			if (callback != null)
			{
				callback(true);
			}
		}
	}

	internal class Achievement : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		private static ILocalUser user = new LocalUser();
		private static readonly Dictionary<string, IAchievement> reported = new Dictionary<string, IAchievement>();

		public static ILocalUser localUser { get { return user; } }

		[RuntimeInitializeOnLoadMethod]
		static void StartFresh()
		{
			reported.Clear();
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Social.ReportProgress " + achievementID + " " + progress);
			reported[achievementID] = new Achievement { id = achievementID, percentCompleted = progress };
			if (callback != null)
			{
				callback(true);
			}
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			IAchievement[] list = new IAchievement[reported.Count];
			reported.Values.CopyTo(list, 0);
			callback(list);
		}

		public static void ShowAchievementsUI()
		{
			// Nothing is shown here; Unity opens the platform's achievements screen.
			Debug.Log("Social.ShowAchievementsUI");
		}
	}
}
