// Stand-in for Jalsato.Authenticate.User, the user the platform's sign-in hands to its success callback; the game only
// names the type.

namespace Jalsato.Authenticate
{
	public class User
	{
	}
}
