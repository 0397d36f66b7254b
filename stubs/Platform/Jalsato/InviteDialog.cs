// Stand-in for Jalsato.InviteDialog, the platform's friend-invite dialog. There are no platform friends here: the dialog
// opens and closes at once with no one invited.
using System;
using System.Collections;

namespace Jalsato
{
	public static class InviteDialog
	{
		public static void Show(Hashtable param, Action<string> onOpened, Action<string> onClosed)
		{
			if (onOpened != null) {
				onOpened(string.Empty);
			}
			if (onClosed != null) {
				onClosed("{\"callback\":\"close\",\"data\":{\"recipient_user_ids\":[]}}");
			}
		}
	}
}
