/*
 * Stores one movement record per animal, keyed by a long Id. Each record holds a state code, start
 * and target grid cells, an optional walk area, a start time, speed, rate and a blocked flag.
 * Unlike the single-record models, it registers Id as its primary key, and Get and Create take
 * that id. The static helpers list ids, count rows, fetch a row by sorted index and bulk-update a
 * field, all through the connector. ToString renders a record with its state code turned into a
 * name.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Jalsato.Ville;
namespace Jalsato.Service.Eden
{
	public class AnimalMoveModel : Model
	{
		/// <summary>
		/// These codes are stored in the int State attribute, and stateString maps them to names
		/// for ToString.
		/// </summary>
		public const int StateIdle = 0;
		public const int StateWaiting = 1;
		public const int StateThinking = 2;
		public const int StateStaying = 3;
		public const int StateFinding = 4;
		public const int StateMoving = 5;
		public const int StatePaused = 6;

	#region ------------------ static ------------------
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;

		public static readonly string ROOT_KEY = "AnimalMove";
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			// The keys here must match the strings used in each property's getData/setData call.
			sFields = new Dictionary<string, Type>
			{
				{"Id", typeof(long)},
				{"State", typeof(int)},
				{"From", typeof(Eden.GridPosition)},
				{"To", typeof(Eden.GridPosition)},
				{"Width", typeof(int)},
				{"Height", typeof(int)},
				{"StartTime", typeof(DateTime)},
				{"Speed", typeof(TimeSpan)},
				{"Rate", typeof(int)},
				{"IsBlocked", typeof(bool)},
			};

			// Id is the only key attribute. Get and Create pass their key values in an object
			// array that follows this list.
			sConnector.RegisterModel<AnimalMoveModel>(
				ROOT_KEY,
				// List of primary-key attributes
				new string[]
				{
					"Id",
				});
		}
	#endregion
	#region ------------------ abstract ------------------
		public override string RootIdentifier
		{
			get { return ROOT_KEY; }
		}
	#endregion
	#region ------------------ abstract ------------------
		public override string[] PrimaryIdentifier
		{
			get
			{
				// A new array is built on each call, so a caller that changes the returned array
				// does not alter later results.
				return new string[]
				{
					"Id",
				};
			}
		}
	#endregion
		public static ICollection Keys
		{
			get { return sConnector.GetKeys(AnimalMoveModel.ROOT_KEY); }
		}
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}
		public static bool TableExists
		{
			get { return sConnector.TableExists<AnimalMoveModel>(); }
		}
		public static void NotifyAll()
		{
			sConnector.NotifyAll<AnimalMoveModel>();
		}
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<AnimalMoveModel>(pNotify);
		}
	#region ------------------ abstract ------------------
		protected override DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}
	#endregion
		/// <summary>Get dictionary of attribute names and their data types</summary>
		public override Dictionary<string, Type> Fields
		{
			get { return sFields; }
		}

	#region ------------------ attributes ------------------
		#region attr {'comment': '', 'type': 'long', 'name': 'Id'}
		public long Id
		{
			get { return (long)getData<long>("Id"); }
			set { setData("Id", value); }
		}
		#endregion
		/// <summary>
		/// Returns the Id of every AnimalMoveModel row. AnimalMoveTempModel.SaveUserModel walks
		/// this list to move each record into the temporary table.
		/// </summary>
		public static List<long> GetAllId()
		{
			return sConnector.GetAll<long>(typeof(AnimalMoveModel), "Id");
		}
		#region attr {'comment': '', 'type': 'int', 'name': 'State'}
		public int State
		{
			get { return (int)getData<int>("State"); }
			set { setData("State", value); }
		}
		#endregion

		#region attr {'comment': '', 'type': 'struct Eden.GridPosition', 'name': 'From'}
		public Eden.GridPosition From
		{
			get { return (Eden.GridPosition)getData<Eden.GridPosition>("From"); }
			set { setData("From", value); }
		}
		#endregion

		#region attr {'comment': '', 'type': 'struct Eden.GridPosition', 'name': 'To'}
		public Eden.GridPosition To
		{
			get { return (Eden.GridPosition)getData<Eden.GridPosition>("To"); }
			set { setData("To", value); }
		}
		#endregion

		#region attr {'comment': '障害物用仮歩行範囲 w, 通常は0', 'type': 'int', 'name': 'Width'}
		public int Width
		{
			get { return (int)getData<int>("Width"); }
			set { setData("Width", value); }
		}
		#endregion

		#region attr {'comment': '障害物用仮歩行範囲 h, 通常は0', 'type': 'int', 'name': 'Height'}
		public int Height
		{
			get { return (int)getData<int>("Height"); }
			set { setData("Height", value); }
		}
		#endregion

		#region attr {'comment': '', 'type': 'DateTime', 'name': 'StartTime'}
		public System.DateTime StartTime
		{
			get { return (System.DateTime)getData<System.DateTime>("StartTime"); }
			set { setData("StartTime", value); }
		}
		#endregion

		#region attr {'comment': '', 'type': 'TimeStpan', 'name': 'Speed'}
		public System.TimeSpan Speed
		{
			get { return (System.TimeSpan)getData<System.TimeSpan>("Speed"); }
			set { setData("Speed", value); }
		}
		#endregion

		#region attr {'comment': '', 'type': 'int', 'name': 'Rate'}
		public int Rate
		{
			get { return (int)getData<int>("Rate"); }
			set { setData("Rate", value); }
		}
		#endregion

		#region attr {'comment': '', 'type': 'bool', 'name': 'IsBlocked'}
		public bool IsBlocked
		{
			get { return (bool)getData<bool>("IsBlocked"); }
			set { setData("IsBlocked", value); }
		}
		#endregion
	#endregion
	#region ------------------ static methods ------------------
		/// <summary>
		/// Each call asks the connector again, since nothing is cached. The method returns null
		/// before Initializer has supplied a connector.
		/// </summary>
		public static AnimalMoveModel Get(long pId, bool pCreateIfNotExisting = true)
		{
			if (sConnector == null) {
				return null;
			}
			return sConnector.Get<AnimalMoveModel>(new object[] { pId }, pCreateIfNotExisting) as AnimalMoveModel;
		}
		public static AnimalMoveModel Create(long pId)
		{
			if (sConnector == null) {
				return null;
			}
			// The id is passed as the only primary-key value, matching the single name registered
			// in Initializer.
			return sConnector.Create<AnimalMoveModel>(new object[] { pId }) as AnimalMoveModel;
		}
		/// <summary>
		/// Count, IsEmpty and Find use sConnector without a null check, unlike Get and Create.
		/// </summary>
		public static int Count
		{
			get { return sConnector.Count<AnimalMoveModel>(); }
		}
		public static bool IsEmpty
		{
			get { return sConnector.IsEmpty<AnimalMoveModel>(); }
		}
		public static IEnumerable<AnimalMoveModel> Find()
		{
			var Result = sConnector.Find<AnimalMoveModel>();
			return Result;
		}
		/// <summary>
		/// A null pOrderByAttr leaves the ordering to the connector. Otherwise, rows are ordered by
		/// the named attribute before pIndex is applied.
		/// </summary>
		public static AnimalMoveModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if (sConnector == null) {
				return null;
			}
			return sConnector.ElementAt<AnimalMoveModel>(
				pIndex, pOrderByAttr, pAscending) as AnimalMoveModel;
		}
		/// <summary>
		/// Returns 0 when no connector is set. Otherwise, it returns the connector's int result for
		/// setting pUpdateField on the rows matching the optional condition.
		/// </summary>
		public static int UpdateAll(
			string pUpdateField, object pUpdateValue,
			string pConditionField = null, object pConditionValue = null)
		{
			if (sConnector == null) {
				return 0;
			}
			return sConnector.UpdateAll<AnimalMoveModel>(
				pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	#endregion
	#region ------------------  ------------------
		/// <summary>
		/// Maps a state code to a readable name, and any code without a case to "UNKNOWN". For
		/// example, 5 gives "Moving" and 7 gives "UNKNOWN".
		/// </summary>
		string stateString(int state)
		{
			switch (state) {
			case StateIdle:
				return "Idle";
			case StateThinking:
				return "Thinking";
			case StateStaying:
				return "Staying";
			case StateFinding:
				return "Finding";
			case StateMoving:
				return "Moving";
			case StatePaused:
				return "Paused";
			default:
				return "UNKNOWN";
			}
		}
		/// <summary>
		/// Width, Height, StartTime and IsBlocked are left out of this text.
		/// </summary>
		public override string ToString ()
		{
			return string.Format("id={0}, state={1}, from={2}, to={3}, speed={4}, rate={5}",
			                     Id, stateString(State), From, To, Speed, Rate);
		}
	#endregion
	}
}
