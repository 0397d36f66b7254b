/*
 * Each _FROM_START value is its plain counterpart plus 6; for example, BEFORE_PLAYING_STAGE2 is 4
 * and BEFORE_PLAYING_STAGE2_FROM_START is 10.
 */
namespace Jalsato.Service.Eden
{
	/**
	 * Popup.Help.Minigame に渡すチュートリアルの種類（値は MinigameModel.Tutorial.TUTORIAL_n の n）
	 * 1-6 はゲストの時にその段階のページから、7-12(_FROM_START) はヘルプボタンから1ページ目を開く
	 */
	public enum MinigameTutorialSetting
	{
		BEFORE_FIRST_PLAY = 1,
		BEFORE_PLAYING_STAGE1 = 2,
		AFTER_CLEAR_STAGE1 = 3,
		BEFORE_PLAYING_STAGE2 = 4,
		AFTER_CLEAR_STAGE2 = 5,
		BEFORE_PLAYING_STAGE3 = 6,
		BEFORE_FIRST_PLAY_FROM_START = 7,
		BEFORE_PLAYING_STAGE1_FROM_START = 8,
		AFTER_CLEAR_STAGE1_FROM_START = 9,
		BEFORE_PLAYING_STAGE2_FROM_START = 10,
		AFTER_CLEAR_STAGE2_FROM_START = 11,
		BEFORE_PLAYING_STAGE3_FROM_START = 12,
	}
}
