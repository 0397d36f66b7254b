// Stand-in for Jalsato.InviteDialog, the platform's friend-invite dialog. There are no platform friends here: the dialog
// opens and closes at once with no one invited; the bodies of the dialogs opened are kept in Shown.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato
{
	public static class InviteDialog
	{
		public static readonly List<string> Shown = new List<string>();

		public static void Show(Hashtable param, Action<string> onOpened, Action<string> onClosed)
		{
			Shown.Add((string)param["body"]);
			if (onOpened != null) {
				onOpened(string.Empty);
			}
			if (onClosed != null) {
				onClosed("{\"callback\":\"close\",\"data\":{\"recipient_user_ids\":[]}}");
			}
		}
	}
}
