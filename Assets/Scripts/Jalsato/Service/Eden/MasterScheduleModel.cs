/*
 * Reads the daily schedule master table, keyed by Id, where each row has a StartAt time-of-day
 * string and a DurationTime in seconds. Initializer must run first to set the static connector and
 * the column-type map used by every other member. StartTime places StartAt on today's date, taken
 * from TimeModule. RestTime adds DurationTime to that start and subtracts the current time, giving
 * what is left of the window.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using Jalsato;
	using Jalsato.Ville;
	using System.Linq;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class MasterScheduleModel : Jalsato.Ville.Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		
		public static readonly string ROOT_KEY = "Master.Schedule";
	
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			// StartAt is kept as text and parsed later by StartTime; Id and DurationTime are ints.
			sFields = new Dictionary<string, Type>() {
				{ "Id", typeof(int) },
				{ "StartAt", typeof(string) },
				{ "DurationTime", typeof(int) },
			};
			
			sConnector.RegisterModel<MasterScheduleModel>(
				"Master.Schedule",
				"Id"
			);
		}
		
		public override string RootIdentifier
		{
			get { return "Master.Schedule"; }
		}
		
		public override string[] PrimaryIdentifier
		{
			get {
				return new[] {
					"Id",
				};
			}
		}
		
		public static ICollection Keys
		{
			get {
				return sConnector.GetKeys(ROOT_KEY);
			}
		}
		
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists
		{
			get { return sConnector.TableExists<MasterScheduleModel>(); }
		}
		
		public static void NotifyAll()
		{
			sConnector.NotifyAll<MasterScheduleModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<MasterScheduleModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}
		
		public override Dictionary<string, Type> Fields
		{
			get { return sFields; }
		}
		
		/// <summary>
		/// Id カラムの値を取得
		/// Primary
		/// Readonly
		/// </summary>
		/// <returns>Id に格納する int の値</returns>
		public int Id {
			get { return getData<int>("Id"); }
		}
		
		public static List<int> GetAllId()
		{
			return sConnector.GetAll<int>(typeof(MasterScheduleModel), "Id");
		}
		
		/// <summary>
		/// StartAt カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>StartAt に格納する string の値</returns>
		public string StartAt {
			get { return getData<string>("StartAt"); }
		}
		
		/// <summary>
		/// DurationTime カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>DurationTime に格納する int の値</returns>
		public int DurationTime {
			get { return getData<int>("DurationTime"); }
		}

		public static MasterScheduleModel Get(int pId)
		{
			if (sConnector == null) {
				return null;
			}
			return sConnector.Get<MasterScheduleModel>(new object[] { pId }, false);
		}

		public static int Count
		{
			get {
				return sConnector.Count<MasterScheduleModel>();
			}
		}

		public static bool IsEmpty
		{
			get {
				return sConnector.IsEmpty<MasterScheduleModel>();
			}
		}

		public static IEnumerable<MasterScheduleModel> Find()
		{
			var ie = sConnector.Find<MasterScheduleModel>();
			return ie;
		}

		public static MasterScheduleModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true)
		{
			if (sConnector == null) {
				return null;
			}
			return sConnector.ElementAt<MasterScheduleModel>(pIndex, pOrderByAttr, pAscending);
		}

		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField=null, object pConditionValue=null)
		{
			if (sConnector == null) {
				return 0;
			}
			return sConnector.UpdateAll<MasterScheduleModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}

		/// <summary>
		/// Splits StartAt on ':' and uses the first three parts as hour, minute and second on the
		/// current day, so "09:30:00" gives 09:30:00 today. With fewer than three parts this throws
		/// IndexOutOfRangeException. A non-numeric part throws FormatException, and an hour above
		/// 23 throws ArgumentOutOfRangeException.
		/// </summary>
		public DateTime StartTime()
		{
			// Only the year, month and day of the current time are used; the clock time comes
			// entirely from StartAt.
			DateTime currentTime = new TimeModule().GetCurrentTime();
			string[] time = StartAt.Split(':');
			return new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, int.Parse(time[0]), int.Parse(time[1]), int.Parse(time[2]));
		}

		/// <summary>
		/// Example: a start of 09:00:00, a DurationTime of 3600 and a current time of 09:15:00 give
		/// 45 minutes. The result turns negative once the window has ended, and before the start it
		/// is larger than DurationTime.
		/// </summary>
		public TimeSpan RestTime()
		{
			DateTime now = new TimeModule().GetCurrentTime();
			DateTime fromTime = StartTime();
			DateTime toTime = fromTime.AddSeconds((double)DurationTime);
			return toTime - now;
		}
	}
}
