/*
 * Keeps a second table with the same movement attributes as AnimalMoveModel, under its own root
 * key, as a holding area for live movement records. SaveUserModel copies each live record into a
 * temporary row and then removes the live row. LoadUserModel copies temporary rows back, updates
 * the matching PresentationAnimalModel, and then empties the temporary table. The neighbour-garden
 * load resets the state to Idle and the start time to DateTime.MinValue instead of restoring them.
 * The class declares its own static connector, field map and members, hiding those of
 * AnimalMoveModel, so its Initializer has to be called separately.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Jalsato.Ville;


namespace Jalsato.Service.Eden
{
	public class AnimalMoveTempModel : AnimalMoveModel
	{
	#region ------------------ static ------------------
		/// <summary>
		/// This field hides AnimalMoveModel's connector. Members declared here use this one, while
		/// inherited members that are not redeclared use the base class's.
		/// </summary>
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;

		public static readonly string ROOT_KEY = "AnimalMoveTemp";
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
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

			// Registers this type under "AnimalMoveTemp", so its rows are stored apart from the
			// live "AnimalMove" rows even though the key attribute is the same.
			sConnector.RegisterModel<AnimalMoveTempModel>(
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
				return new string[]
				{
					"Id",
				};
			}
		}
	#endregion
		public static ICollection Keys
		{
			get { return sConnector.GetKeys(AnimalMoveTempModel.ROOT_KEY); }
		}
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}
		public static bool TableExists
		{
			get { return sConnector.TableExists<AnimalMoveTempModel>(); }
		}
		public static void NotifyAll()
		{
			sConnector.NotifyAll<AnimalMoveTempModel>();
		}
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<AnimalMoveTempModel>(pNotify);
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
		/// <summary>
		/// The properties from here down hide the base-class properties of the same name and read
		/// and write the same attribute names.
		/// </summary>
		public long Id
		{
			get { return (long)getData<long>("Id"); }
			set { setData("Id", value); }
		}
		#endregion
		/// <summary>
		/// Inside this class, unqualified GetAllId calls resolve to this method, which returns
		/// temporary-table ids rather than live ones.
		/// </summary>
		public static List<long> GetAllId()
		{
			return sConnector.GetAll<long>(typeof(AnimalMoveTempModel), "Id");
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
		public static AnimalMoveTempModel Get(long pId, bool pCreateIfNotExisting = true)
		{
			if (sConnector == null) {
				return null;
			}
			return sConnector.Get<AnimalMoveTempModel>(new object[] { pId }, pCreateIfNotExisting) as AnimalMoveTempModel;
		}
		public static AnimalMoveTempModel Create(long pId)
		{
			if (sConnector == null) {
				return null;
			}
			return sConnector.Create<AnimalMoveTempModel>(new object[] { pId }) as AnimalMoveTempModel;
		}
		public static int Count
		{
			get { return sConnector.Count<AnimalMoveTempModel>(); }
		}
		public static bool IsEmpty
		{
			get { return sConnector.IsEmpty<AnimalMoveTempModel>(); }
		}
		public static IEnumerable<AnimalMoveTempModel> Find()
		{
			var Result = sConnector.Find<AnimalMoveTempModel>();
			return Result;
		}
		public static AnimalMoveTempModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if (sConnector == null) {
				return null;
			}
			return sConnector.ElementAt<AnimalMoveTempModel>(
				pIndex, pOrderByAttr, pAscending) as AnimalMoveTempModel;
		}
		public static int UpdateAll(
			string pUpdateField, object pUpdateValue,
			string pConditionField = null, object pConditionValue = null)
		{
			if (sConnector == null) {
				return 0;
			}
			return sConnector.UpdateAll<AnimalMoveTempModel>(
				pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	#endregion

		/// <summary>
		/// If no live record exists for the id, nothing happens. Otherwise, a temporary row is
		/// fetched or created, and Id, State, From, To, StartTime, Speed and Rate are copied into
		/// it. Width, Height and IsBlocked are not carried over. The temporary row is saved before
		/// the live row is removed, so the data is already stored when the live copy goes.
		/// </summary>
		public static void SaveUserModel(long id)
		{
			var animalMove = AnimalMoveModel.Get(id, false);
			if (animalMove == null)
				return;

			// Passing true creates the temporary row when none exists, so animalMoveTemp is
			// assumed non-null below.
			var animalMoveTemp = AnimalMoveTempModel.Get(id, true);
			animalMoveTemp.Id = animalMove.Id;
			animalMoveTemp.State = animalMove.State;
			animalMoveTemp.From = animalMove.From;
			animalMoveTemp.To = animalMove.To;
			animalMoveTemp.StartTime = animalMove.StartTime;
			animalMoveTemp.Speed = animalMove.Speed;
			animalMoveTemp.Rate = animalMove.Rate;
			animalMoveTemp.Save(false);

			// no complated, pending
			// just remove, time passed pending should cause immediately move when it activate back again
			animalMove.Remove(true);
		}

		/// <summary>
		/// Reverses SaveUserModel for one id, restoring the same seven attributes into a live
		/// record that is fetched or created. If a presentation record exists, it is moved to the
		/// From cell and given the saved state. When no temporary row exists, nothing is changed.
		/// </summary>
		public static void LoadUserModel(long id)
		{
			var animalMoveTemp = AnimalMoveTempModel.Get(id, false);
			if (animalMoveTemp == null)
				return;

			var animalMove = AnimalMoveModel.Get(id, true);
			animalMove.Id = animalMoveTemp.Id;
			animalMove.State = animalMoveTemp.State;
			animalMove.From = animalMoveTemp.From;
			animalMove.To = animalMoveTemp.To;
			animalMove.StartTime = animalMoveTemp.StartTime;
			animalMove.Speed = animalMoveTemp.Speed;
			animalMove.Rate = animalMoveTemp.Rate;
			animalMove.Save(true);

			var presentationAnimal = PresentationAnimalModel.Get(animalMoveTemp.Id, false);
			if (presentationAnimal == null)
				return;
			// The animal is placed at From, the cell where its saved move started, not at To.
			presentationAnimal.Position = animalMoveTemp.From.ToPosition();
			presentationAnimal.State = animalMoveTemp.State;
			presentationAnimal.Save(true);
		}

		/// <summary>
		/// Like LoadUserModel(long), except that the live record gets StateIdle and a StartTime of
		/// DateTime.MinValue instead of the saved values. From, To, Speed and Rate are still
		/// copied.
		/// </summary>
		public static void LoadUserModelFromNeighborGarden(long id)
		{
			var animalMoveTemp = AnimalMoveTempModel.Get(id, false);
			if (animalMoveTemp == null)
				return;

			var animalMove = AnimalMoveModel.Get(id, true);
			animalMove.Id = animalMoveTemp.Id;
			animalMove.State = AnimalMoveModel.StateIdle;
			animalMove.From = animalMoveTemp.From;
			animalMove.To = animalMoveTemp.To;
			animalMove.StartTime = System.DateTime.MinValue;
			animalMove.Speed = animalMoveTemp.Speed;
			animalMove.Rate = animalMoveTemp.Rate;
			animalMove.Save(true);

			var presentationAnimal = PresentationAnimalModel.Get(animalMoveTemp.Id, false);
			if (presentationAnimal == null)
				return;
			presentationAnimal.Position = animalMoveTemp.From.ToPosition();
			// This sets the presentation state from the temporary row, not the Idle value just
			// written to the live record.
			presentationAnimal.State = animalMoveTemp.State;
			presentationAnimal.Save(true);
		}

		/// <summary>
		/// Runs SaveUserModel(long) for every live id, leaving the live table without the moved
		/// records.
		/// </summary>
		public static void SaveUserModel()
		{
			var ids = AnimalMoveModel.GetAllId();
			foreach (long id in ids) {
				SaveUserModel(id);
			}
		}

		/// <summary>
		/// Restores every temporary row, using the neighbour-garden variant when FromNeighborGarden
		/// is true. It then empties the temporary table so the same rows cannot be applied again.
		/// </summary>
		public static void LoadUserModel(bool FromNeighborGarden = false)
		{
			var ids = GetAllId();
			foreach (long id in ids) {
				if (FromNeighborGarden) {
					LoadUserModelFromNeighborGarden(id);
				}
				else {
					LoadUserModel(id);
				}
			}
			// This resolves to AnimalMoveTempModel.Truncate, so only the temporary table is
			// emptied, without notification.
			Truncate(/*pNotify*/false);
		}
	}
}
