/*
 * Estimates when the next minigame heart recovers, using stored user status and the balance
 * interval, and computes it once at construction. GetRestTime then measures the seconds left from
 * the current time and never returns a negative value.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using Jalsato.Ville;

	public class MinigameHeartConfirmModule
	{
		/// <summary>
		/// ハートの総数
		/// </summary>
		public const int TOTAL_HEART = 5;
		
		/// <summary>
		/// ハートの最終回復時間Datetime
		/// </summary>
		private DateTime initialTime;
		
		/// <summary>
		/// ハートの回復時間（Interval）
		/// </summary>
		private int recoveryTime;
		
		/// <summary>
		/// 回復担当として心の保持数
		/// </summary>		
		private int heartCount;
		
		/// <summary>
		/// ハートの残り時間
		/// </summary>
		private int initialRestTime;
		
		/// <summary>
		/// 実際のnextハート回復時間 Datetime
		/// </summary>		
		private DateTime heartGetDatetime;
		
		public MinigameHeartConfirmModule ()
		{
			initialTime = UserStatusModel.Get (true).HeartCheckDateTime;
			recoveryTime = MinigameBalanceModel.Get (true).RecoveryHeartInterval;
			heartCount = UserStatusModel.Get (true).HeartCount;
			initialRestTime = UserStatusModel.Get (true).HeartRemainstime;
			
			// Subtracts one interval for each missing heart beyond the next one. For example, rest
			// 1000 s, 3 hearts and interval 300 give 1000 - (5 - 4) * 300 = 700, so the next heart
			// comes 700 s after HeartCheckDateTime.
			int limitTime = initialRestTime - (TOTAL_HEART - (heartCount + 1)) * recoveryTime; 
			heartGetDatetime = initialTime.AddSeconds (limitTime); 
		}
		
		/// <summary>
		/// ハートの回復まで残り時間
		/// </summary>
		/// <returns>ハートの回復までの残り時間 or 0</returns>
		public int GetRestTime ()
		{
			// 現在時刻から次にハートが回復する時刻までにあとどれだけの時間が必要かを計算
			var currentTime = (new TimeModule ()).GetCurrentTime ();

			// Fractional seconds are truncated, and once the target time has passed the result is
			// 0.
			if (heartGetDatetime > currentTime) {
				return (int)(heartGetDatetime - currentTime).TotalSeconds; 
			}
			int result = 0;
			
			return result;
		}
	}
}
