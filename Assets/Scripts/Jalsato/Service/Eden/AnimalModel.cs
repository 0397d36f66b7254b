using System;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// 動物(サーバのhunt_status)
	/// </summary>
	public class AnimalModel
	{
		/// <summary>
		/// 狩りの結果(intのまま比べる)
		/// </summary>
		public static class Status
		{
			/// <summary>
			/// Compared as a raw int with the server's hunt_status value.
			/// </summary>
			public const int HUNT_SUCCESS = 3;
		}
	}
}
