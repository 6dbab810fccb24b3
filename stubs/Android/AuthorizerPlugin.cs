// Stand-in for the SDK's Java class net.jalsato.asdk.unity.AuthorizerPlugin: the platform's
// sign-in, with a local user held in memory (nobody is signed in at start).
namespace net.jalsato.asdk.unity
{
	public class AuthorizerPlugin
	{
		private static readonly AuthorizerPlugin _instance = new AuthorizerPlugin();

		/// <summary>
		/// The signed-in user as the SDK describes it in JSON, or null.
		/// </summary>
		internal static string _localUser;

		public static AuthorizerPlugin getInstance()
		{
			return _instance;
		}

		public bool isAuthorized()
		{
			return _localUser != null;
		}
	}
}
