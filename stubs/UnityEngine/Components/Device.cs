// Stand-in for UnityEngine.Screen, SystemInfo, Handheld and WWW.EscapeURL: a fixed 1280x720 landscape device.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			// Lowercase hex SHA-1 of the machine name, not Unity's device id; it repeats on each
			// run on one host.
			get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
		}

		public static string deviceModel { get { return "Headless"; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}

	public enum FullScreenMovieControlMode
	{
		Hidden
	}

	public enum FullScreenMovieScalingMode
	{
		AspectFit
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie " + path);
			return true;
		}
	}

	public class WWW
	{
		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s).Replace("%20", "+");
		}
	}
}
