using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// MasterMinigame
	/// </summary>
	public partial class MasterMinigameModel : Model
	{
		/// <summary>
		/// ゲームの遊び方(GameTypeの値)
		/// </summary>
		public enum GAMETYPE
		{
			HARVEST = 1,
			/// <summary>
			/// Implicitly 2. Members follow the stored GameType numbers, so insert new members only
			/// after this one or give them explicit values.
			/// </summary>
			DROP
		}
	}
}
