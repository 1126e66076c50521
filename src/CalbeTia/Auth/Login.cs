using CalbeTia.Security;

namespace CalbeTia.Auth
{
	/// <summary>
	/// ログイン認証
	/// </summary>
	public class Login
	{
		/// <summary>
		/// Request key for login and data link: the lowercase SHA-256 hex of the platform type,
		/// the salt and the unix time written one after another, e.g. "1" + salt + "1700000000".
		/// The server rebuilds it from the type and t sent with the request.
		/// </summary>
		public static string makeHashRequestKey(int type, string key, long unixTime)
		{
			return Hash.getSha256(type.ToString() + key + unixTime.ToString());
		}
	}
}
