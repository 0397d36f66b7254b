/*
 * Invite flow that shows the dialog with the InvitePack route type.
 */
namespace Jalsato.Service.Eden
{
	/**
	 * 招待パックの流れ: 招待パック経由で招待画面を表示する
	 */
	public class InvitePack : Invite
	{
		public InvitePack () : base (Logger.Trace.Invite.RouteType.InvitePack)
		{
		}
	}
}
