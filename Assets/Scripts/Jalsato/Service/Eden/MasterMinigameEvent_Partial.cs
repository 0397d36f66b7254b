/*
 * Adds time handling to the event record. The two stored text timestamps are parsed into DateTime
 * values, the banner hide time is derived from the close time, and open state and time left are
 * measured against TimeModule's current time.
 */
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// MasterMinigameEvent
	/// </summary>
	public partial class MasterMinigameEventModel : Model
	{
		/// <summary>
		/// 終了後もイベントのバナーを出しておく日数
		/// </summary>
		private const int HIDDEN_DAYS = 1;

		/// <summary>
		/// <para>イベントの開始時間。不正な形式の場合、0でのDateTime</para>
		/// </summary>
		public DateTime OpenedTime
		{
			get { return getDateTime(OpenedAt); }
		}

		/// <summary>
		/// <para>イベントの終了時間。不正な形式の場合、0でのDateTime</para>
		/// </summary>
		public DateTime ClosedTime
		{
			get { return getDateTime(ClosedAt); }
		}

		/// <summary>
		/// <para>イベントのバナーを消す時間(終了時間からHIDDEN_DAYS後)</para>
		/// </summary>
		public DateTime HiddenTime
		{
			// One day after ClosedTime; an unparsable close time gives one day past new
			// DateTime(0).
			get { return ClosedTime.AddDays(HIDDEN_DAYS); }
		}

		/// <summary>
		/// <para>イベントが開催中かを判定します.</para>
		/// </summary>
		public bool IsOpen()
		{
			DateTime now = new TimeModule().GetCurrentTime();
			// Both bounds are inclusive, so the event counts as open at exactly OpenedTime and at
			// exactly ClosedTime.
			return (DateTime.Compare(now, OpenedTime) >= 0 && DateTime.Compare(now, ClosedTime) <= 0);
		}

		/// <summary>
		/// <para>イベント終了までの残り時間</para>
		/// </summary>
		public TimeSpan RestTime()
		{
			// Goes negative once the close time has passed.
			return ClosedTime - new TimeModule().GetCurrentTime();
		}

		private DateTime getDateTime(string time)
		{
			try {
				// Dashes become slashes so dash-separated and slash-separated dates both match the
				// single pattern below.
				string str = time.Replace("-", "/");
				return DateTime.ParseExact(str, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
			} catch (FormatException) {
				return new DateTime(0);
			}
		}
	}
}
