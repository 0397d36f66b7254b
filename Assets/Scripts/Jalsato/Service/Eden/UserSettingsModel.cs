using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// ゲーム内設定情報.
	/// </summary>
	public class UserSettingsModel
	{
		#region types

		/// <summary>
		/// Setting状態.
		/// </summary>
		public enum SETTING
		{
			/// <summary>
			/// The explicit values keep OFF and ON at 0 and 1 when cast to int.
			/// </summary>
			OFF = 0,
			ON  = 1
		}

		#endregion

		#region static method

		/// <summary>
		/// BGM.
		/// </summary>
		public static readonly string BgmKey = "bgm";

		/// <summary>
		/// SE.
		/// </summary>
		public static readonly string SeKey = "se";
		#endregion
	}
}
