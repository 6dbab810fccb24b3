// Stand-in for the SDK's Java class net.jalsato.asdk.unity.AuthorizerPlugin: the platform's
// sign-in, with a local user held in memory (nobody is signed in at start). Signing in signs in the
// device's one local user with the grade asked for; the sign-in page opens and closes at once, and
// the answer reaches the receiver on a later frame ("guid:json" on OnSuccess or OnFailure).
using System.Text.Json;
using com.unity3d.player;

namespace net.jalsato.asdk.unity
{
	public class AuthorizerPlugin
	{
		private static readonly AuthorizerPlugin _instance = new AuthorizerPlugin();

		// The id of the device's local user.
		private const string LocalUserId = "1000001";

		// Grades a user can have (1 to 3; 0 is no grade).
		private const int HighestGrade = 3;

		/// <summary>
		/// The signed-in user as the SDK describes it in JSON, or null.
		/// </summary>
		internal static string _localUser;

		private static int _grade;

		public static AuthorizerPlugin getInstance()
		{
			return _instance;
		}

		public bool isAuthorized()
		{
			return _localUser != null;
		}

		/// <summary>
		/// The stand-in platform is the production one, not the sandbox.
		/// </summary>
		public bool isSandbox()
		{
			return false;
		}

		/// <summary>
		/// Signs the local user in with the grade asked for; answers the user.
		/// </summary>
		public void directLogin(string receiverName, string guid, int grade)
		{
			int generation = UnityPlayer.listen();
			showSignInPage();
			if (grade < 1 || grade > HighestGrade)
			{
				UnityPlayer.send(generation, receiverName, "OnFailure", guid + ":" + JsonSerializer.Serialize("no such grade: " + grade), 2);
				return;
			}
			signIn(grade);
			UnityPlayer.send(generation, receiverName, "OnSuccess", guid + ":" + _localUser, 2);
		}

		/// <summary>
		/// Signs the user out; answers true.
		/// </summary>
		public void directLogout(string receiverName, string guid)
		{
			int generation = UnityPlayer.listen();
			if (_localUser == null)
			{
				UnityPlayer.send(generation, receiverName, "OnFailure", guid + ":" + JsonSerializer.Serialize("not signed in"), 1);
				return;
			}
			signOut();
			UnityPlayer.send(generation, receiverName, "OnSuccess", guid + ":true", 1);
		}

		/// <summary>
		/// Signs the user out through the platform's page, which signs the local user in again with
		/// the same grade; answers that user.
		/// </summary>
		public void logout(string receiverName, string guid)
		{
			int generation = UnityPlayer.listen();
			if (_localUser == null)
			{
				UnityPlayer.send(generation, receiverName, "OnFailure", guid + ":" + JsonSerializer.Serialize("not signed in"), 1);
				return;
			}
			int grade = _grade;
			signOut();
			showSignInPage();
			signIn(grade);
			UnityPlayer.send(generation, receiverName, "OnSuccess", guid + ":" + _localUser, 2);
		}

		/// <summary>
		/// Raises the signed-in user's grade to the one asked for (a higher grade is kept); answers
		/// the user's JSON as a string.
		/// </summary>
		public void upgrade(string receiverName, string guid, int grade)
		{
			int generation = UnityPlayer.listen();
			if (_localUser == null || grade < 1 || grade > HighestGrade)
			{
				string why = _localUser == null ? "not signed in" : "no such grade: " + grade;
				UnityPlayer.send(generation, receiverName, "OnFailure", guid + ":" + JsonSerializer.Serialize(why), 1);
				return;
			}
			showSignInPage();
			if (grade > _grade)
			{
				signIn(grade);
			}
			UnityPlayer.send(generation, receiverName, "OnSuccess", guid + ":" + JsonSerializer.Serialize(_localUser), 2);
		}

		/// <summary>
		/// Stand-in entry point: nobody signed in, as after a new install.
		/// </summary>
		public static void reset()
		{
			_localUser = null;
			_grade = 0;
		}

		private static void signIn(int grade)
		{
			_grade = grade;
			_localUser = "{\"id\":\"" + LocalUserId + "\",\"grade\":" + grade + "}";
			TaskEventListenerPlugin.fire(TaskEventListenerPlugin.EventLocalUserUpdated, TaskEventListenerPlugin.ViewAuthorizationDialog, 2);
		}

		private static void signOut()
		{
			_localUser = null;
			_grade = 0;
			TaskEventListenerPlugin.fire(TaskEventListenerPlugin.EventLocalUserUpdated, TaskEventListenerPlugin.ViewAuthorizationDialog, 1);
		}

		// The sign-in page opens on the next frame and closes on the one after.
		private static void showSignInPage()
		{
			TaskEventListenerPlugin.fire(TaskEventListenerPlugin.EventOpen, TaskEventListenerPlugin.ViewAuthorizationDialog, 1);
			TaskEventListenerPlugin.fire(TaskEventListenerPlugin.EventClosed, TaskEventListenerPlugin.ViewAuthorizationDialog, 2);
		}
	}
}
