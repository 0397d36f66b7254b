// Stand-ins for the platform SDK's Ggeeplugin façade (Platform, User, Authorizer): its local user is the one local player
// of Jalsato.Platform; login signs that player in at once; there is no account migration, so its dialogs show nothing.

namespace Ggeeplugin
{
	public class User
	{
		public readonly string id;

		internal User(string pId)
		{
			id = pId;
		}
	}

	public static class Platform
	{
		public static User GetLocalUser()
		{
			return new User(Jalsato.Platform.GetLocalUser().id);
		}

		public static void ShowMigrationInputDialog()
		{
		}

		public static void ShowMigrationShowDialog()
		{
		}
	}

	public static class Authorizer
	{
		public static void Login()
		{
			GLog.d("Ggeeplugin.Authorizer#Login: " + Jalsato.Platform.GetLocalUser().id);
		}
	}
}
