// Stand-in for Jalsato.Dashboard, the platform's community dashboard (called on Android and iOS builds only): there is no
// dashboard here, so nothing opens.
using System.Collections;

namespace Jalsato
{
	public static class Dashboard
	{
		public static void Launch(Hashtable param)
		{
		}
	}
}
