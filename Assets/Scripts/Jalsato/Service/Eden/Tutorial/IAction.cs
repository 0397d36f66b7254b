using System;

namespace Jalsato.Service.Eden.Tutorial
{
	/// <summary>
	/// チュートリアルのステップが持つアクション（Step.Init で Init、イベント毎に ShouldSkip、ステップの終わりに Dispose）
	/// </summary>
	public interface IAction : IDisposable
	{
		/// <summary>
		/// Called from Step.Init when the step begins; Dispose runs when the step ends.
		/// </summary>
		void Init();

		bool ShouldSkip(TutorialEvent e, object obj);
	}
}
