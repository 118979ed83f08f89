// Stand-in for PlayFab.ClientModels: the login requests and result the game fills and reads.
namespace PlayFab.ClientModels
{
	public class LoginWithAndroidDeviceIDRequest
	{
		public string TitleId;
		public string AndroidDeviceId;
		public string OS;
		public string AndroidDevice;
		public bool? CreateAccount;
	}

	public class LoginWithFacebookRequest
	{
		public string TitleId;
		public string AccessToken;
		public bool? CreateAccount;
	}

	public class LoginResult
	{
		public string PlayFabId;
	}
}
