/*
 * Keeps a server clock. SetServerTime stores the server's seconds since 1970 as text and marks the
 * realtime at receipt. Update turns the realtime elapsed since then into CurrentTime and copies
 * the values into static fields under a lock. GetServerTime rebuilds the present server time from
 * those fields. Until Update has run, or when no model exists, GetServerTime returns null and
 * GetCurrentTime falls back to UTC now.
 */
using UnityEngine;
using System;
using Jalsato.Ville;
using Jalsato.Ville.Configuration;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
	public class TimeModule
	{
		// server時間と数秒ずれることがあるのでその調整
		private const double SERVER_OFFSET_TIME_SECOND = -0.5;
		
		// timeの取得と更新で用いるlock
		private static object timeLock = new object ();
		private const string FORMAT = "yyyy/MM/dd HH:mm:ss";
		
		private static string time;
		private static float currentTime;
		private static System.DateTime lastUpdate;

		public void SetServerTime (JsonData data)
		{
			if (null == data) {
				return;
			}
			
			// 秒
			double time = Convert.ToDouble (data.ToString ());

			ServerTimeModel model = ServerTimeModel.Get (true);

			// FORMAT has no fractional seconds, so 100.8 seconds is stored as 1970/01/01 00:01:40.
			model.Time = getBaseTime().AddSeconds (time).ToString (FORMAT);
			// 一時的に keep しておく時刻
			model.TempTime = UnityEngine.Time.realtimeSinceStartup;
			// 現在の時刻
			model.CurrentTime = 0f;
			model.Save (isNotify: false);
		}
		
		public void Update ()
		{
			// Cleared first so that a missing model leaves GetServerTime returning null.
			time = null;
			
			ServerTimeModel model = ServerTimeModel.Get (true);
			if (null == model) {
				return;
			}

			// 現在の時刻を秒で加算
			model.CurrentTime = UnityEngine.Time.realtimeSinceStartup - model.TempTime;
			model.Save (isNotify: false);

			// ロック処理
			lock (timeLock) {
				time = model.Time;
				currentTime = model.CurrentTime;
				lastUpdate = System.DateTime.Now;
			}
		}
		
		public System.DateTime GetCurrentTime ()
		{
			System.DateTime? serverTime = GetServerTime ();
			
			return serverTime != null ? serverTime.Value : System.DateTime.UtcNow;
		}
		
		public System.DateTime? GetServerTime ()
		{
			if (null == time) {
				return null;
			}

			lock (timeLock) {
				System.DateTime dt = System.DateTime.ParseExact (time, FORMAT, null);
				// Example: the server sent 100 s and Update ran 3 s later, so Time is 00:01:40 and
				// currentTime is 3. Called 0.2 s after Update, dt becomes 00:01:40.2 and then
				// 00:01:39.7, giving 99.7 + 3 = 102.7 s past 1970.
				dt += System.DateTime.Now - lastUpdate;

				// あのタイミングの時刻との差分を算出
				System.DateTime baseTime =  this.getBaseTime();
				dt = dt.AddSeconds(SERVER_OFFSET_TIME_SECOND);
				System.TimeSpan ts = dt - baseTime;

				// 差分＋取得から現在までの時間に
				double totalSeconds = ts.TotalSeconds + Convert.ToDouble(currentTime);
				// ベースになる時間から起算する
				
				return this.getBaseTime().AddSeconds(totalSeconds);
			}
		}

		public System.DateTime getBaseTime()
		{
			return new System.DateTime (1970, 1, 1, 0, 0, 0, 0);
		}

		public string GetCurrentTimeInString ()
		{
			System.DateTime currentTime = GetCurrentTime ();
			
			return currentTime.ToString (FORMAT);
		}
	}
}
