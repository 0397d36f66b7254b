using UnityEngine;

namespace Jalsato.Service.Eden.MiniGame
{
	/// <summary>
	/// ミニゲーム本体の基底クラス
	/// </summary>
	public abstract class MiniGameMain
	{
		/// <summary>
		/// ゲーム終了しているか確認
		/// </summary>
		/// <returns>ゲーム終了しているならtrue</returns>
		public abstract bool IsGameOver();

		/// <summary>
		/// ゲームのスコアを取得
		/// </summary>
		/// <returns>ゲームのスコア</returns>
		public abstract int Score();

		/// <summary>
		/// ゲームの成功を設定
		/// </summary>
		public abstract void SetSuccess();

		/// <summary>
		/// ゲームの失敗を設定
		/// </summary>
		public abstract void SetFailed();

		/// <summary>
		/// ゲームの継続を設定
		/// </summary>
		public abstract void SetContinue();

		/// <summary>
		/// ゲームの放棄を設定
		/// </summary>
		public abstract void SetGiveup();

		/// <summary>
		/// ゲーム終了を設定
		/// </summary>
		public abstract void Finish();

		/// <summary>
		/// 表示更新
		/// </summary>
		public abstract void Update();
	}
}
