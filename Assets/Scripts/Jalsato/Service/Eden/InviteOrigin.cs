/*
 * Where an invite was opened; Invite logs it when showing the dialog.
 */
namespace Jalsato.Service.Eden
{
	/**
	 * 招待を開いた場所
	 */
	public enum InviteOrigin
	{
		Tutorial,
		Banner,
		Friend,
	}
}
