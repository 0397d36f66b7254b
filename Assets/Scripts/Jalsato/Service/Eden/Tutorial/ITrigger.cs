namespace Jalsato.Service.Eden.Tutorial
{
	/// <summary>
	/// ステップを次へ進めるトリガー（Event が true を返すとステップが進む）
	/// </summary>
	public interface ITrigger
	{
		void SetTrigger(bool enable);

		/// <summary>
		/// Returning true advances the tutorial to the next step.
		/// </summary>
		bool Event(TutorialEvent e, object obj);
	}
}
