/*
 * Sets the game's quest notice flag when the step starts, and the step is built on
 * MenuSubQuestTop_Done. Dispose undoes nothing.
 */
namespace Jalsato.Service.Eden.Tutorial
{
	public class QuestLetter : CommandBase
	{
		public QuestLetter () : base(TutorialEvent.MenuSubQuestTop_Done)
		{
		}
		
		// char.cs の QuestCompleteEffect.cs が再生されたタイミングで、「!」アイコンが出るようにする。
		// その前にアイコンを出したいなら、何かに対応した新しいイベントを追加すること。
		public override void Init ()
		{
			Game.Current.IsQuestNotice = true;
		}
		
		public override void Dispose ()
		{
		}
	}
}
