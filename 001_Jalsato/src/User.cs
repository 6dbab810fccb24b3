using System;
using System.Collections;

namespace Jalsato
{
	/// <summary>
	/// A platform user, as the native side describes it in JSON: {"id": "...", "grade": n}.
	/// </summary>
	public class User
	{
		/// <summary>
		/// The platform grade. The game names it in two ways; each pair is one value.
		/// </summary>
		public enum UserGrade
		{
			None = 0,
			Unverified = 1,
			Verified = 2,
			Attested = 3,
			UNKNOWN = None,
			SANDBOX = Unverified,
			COMMON = Verified,
			GRADE_3 = Attested,
		}

		public string id;
		public UserGrade userGrade;

		/// <summary>
		/// Null when the text is not a user.
		/// </summary>
		public static User Deserialize(string json)
		{
			Hashtable hash = MiniJSON.JsonDecode(json) as Hashtable;
			if (hash == null || !(hash["id"] is string))
			{
				return null;
			}
			User user = new User();
			user.id = (string)hash["id"];
			if (hash["grade"] is double)
			{
				user.userGrade = (UserGrade)(int)(double)hash["grade"];
			}
			return user;
		}
	}
}
