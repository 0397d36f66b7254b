namespace Jalsato.Service.Eden
{
	/**
	 * 島移動画面を開いた場所（Window.Menu.Island に int で渡される）
	 */
	public enum IslandMovePlace
	{
		EDEN_GARDEN = 1,			// 自分の庭
		MY_GARDEN = EDEN_GARDEN,	// 自分の庭（Game から）
		NEIGHBOR_GARDEN = 2,		// 近所の庭
	}
}
