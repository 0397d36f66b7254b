// Stand-in for Jalsato.Authorizer, the platform SDK's authorization. The session hash of the local player is the lowercase
// hex SHA-1 of its id, which the game's server stand-in checks on login. There is one local player, so a logout to switch
// account is refused and the session stays.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Jalsato
{
	public static class Authorizer
	{
		public static string GetSessionHash()
		{
			using (SHA1 tSha1 = SHA1.Create()) {
				byte[] tHash = tSha1.ComputeHash(Encoding.UTF8.GetBytes(Platform.GetLocalUser().id));
				return BitConverter.ToString(tHash).Replace("-", string.Empty).ToLowerInvariant();
			}
		}

		public static void DirectLogout(Action<bool> onLogout, Action<string> onFailure)
		{
			if (onFailure != null) {
				onFailure("logout is not supported: there is one local player");
			}
		}
	}
}
