// Stand-in for Google Play Games: Activate only; sign-in goes through the Social stand-in of the engine.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;

		static PlayGamesPlatform instance;

		public static PlayGamesPlatform Activate()
		{
			if (instance == null)
			{
				instance = new PlayGamesPlatform();
			}
			return instance;
		}
	}
}
