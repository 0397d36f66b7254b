/*
 * Holds the single record for the current hunt: ten attributes covering the hunt id, animal, plant
 * instance, remains, escape flag, status, incentive and bonus values. Each attribute is read and
 * written by name through getData/setData, against the type map that Initializer registers. Get
 * caches the fetched record in sInstance. Truncate both empties the table and drops that cache, so
 * the next Get(true) goes back to the connector. IsContinuedPlay decides whether a stored hunt
 * exists by looking only at HuntId.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Jalsato.Ville;
namespace Jalsato.Service.Eden
{
	public class AnimalHuntModel : Model
	{
	#region ------------------ static ------------------
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		private static AnimalHuntModel sInstance;

		public static readonly string ROOT_KEY = "AnimalHunt";
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// Resetting the cache ensures no record from a previous connector survives
			// re-initialisation.
			sInstance = null;
			sConnector = pConnector;
			// These names are the storage keys used by the property accessors below. IsEscaping is
			// stored as an int, not a bool.
			sFields = new Dictionary<string, Type>
			{
				{"HuntId", typeof(string)},
				{"AnimalMasterId", typeof(int)},
				{"PlantInstanceId", typeof(long)},
				{"RequiredRemains", typeof(int)},
				{"IsEscaping", typeof(int)},
				{"HuntStatus", typeof(int)},
				{"IncentivePoint", typeof(int)},
				{"IncentiveName", typeof(string)},
				{"BonusHearts", typeof(int)},
				{"PlantGimmickPropertyMasterId", typeof(int)},
			};

			// The model has no key attributes: the array holds one null element, and Get and
			// Create take no key values.
			sConnector.RegisterModel<AnimalHuntModel>(
				ROOT_KEY,
				// No primary-key attributes
				new string[1]);
		}
	#endregion
	#region ------------------ abstract ------------------
		public override string RootIdentifier
		{
			get { return ROOT_KEY; }
		}
	#endregion
		public static ICollection Keys
		{
			get { return sConnector.GetKeys(AnimalHuntModel.ROOT_KEY); }
		}
		/// <summary>
		/// Removes this record through the connector, passing pNotify through unchanged.
		/// </summary>
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}
		public static bool TableExists
		{
			get { return sConnector.TableExists<AnimalHuntModel>(); }
		}
		public static void NotifyAll()
		{
			sConnector.NotifyAll<AnimalHuntModel>();
		}
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<AnimalHuntModel>(pNotify);
			// Without this reset, Get(true) would keep returning the record that Truncate has just
			// removed.
			sInstance = null;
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
		#region attr {'comment': '', 'type': 'string', u'relation': '', 'name': 'HuntId'}
		/// <summary>
		/// IsContinuedPlay tests this attribute against null, so setting it to null marks the hunt
		/// as not continued.
		/// </summary>
		public string HuntId
		{
			get { return (string)getData<string>("HuntId"); }
			set { setData("HuntId", value); }
		}
		#endregion

		#region attr {'comment': '', 'type': 'int', u'relation': '', 'name': 'AnimalMasterId'}
		public int AnimalMasterId
		{
			get { return (int)getData<int>("AnimalMasterId"); }
			set { setData("AnimalMasterId", value); }
		}
		#endregion

		#region attr {'comment': '', 'type': 'long', u'relation': '', 'name': 'PlantInstanceId'}
		public long PlantInstanceId
		{
			get { return (long)getData<long>("PlantInstanceId"); }
			set { setData("PlantInstanceId", value); }
		}
		#endregion

		#region attr {'comment': '', 'type': 'int', u'relation': '', 'name': 'RequiredRemains'}
		public int RequiredRemains
		{
			get { return (int)getData<int>("RequiredRemains"); }
			set { setData("RequiredRemains", value); }
		}
		#endregion

		#region attr {'comment': '', 'type': 'int', u'relation': '', 'name': 'IsEscaping'}
		/// <summary>
		/// Callers compare this as an int; nothing in this class limits it to 0 and 1.
		/// </summary>
		public int IsEscaping
		{
			get { return (int)getData<int>("IsEscaping"); }
			set { setData("IsEscaping", value); }
		}
		#endregion

		#region attr {'comment': '', 'type': 'int', u'relation': '', 'name': 'HuntStatus'}
		public int HuntStatus
		{
			get { return (int)getData<int>("HuntStatus"); }
			set { setData("HuntStatus", value); }
		}
		#endregion

		#region attr {'comment': '', 'type': 'int', u'relation': '', 'name': 'IncentivePoint'}
		public int IncentivePoint
		{
			get { return (int)getData<int>("IncentivePoint"); }
			set { setData("IncentivePoint", value); }
		}
		#endregion

		#region attr {'comment': '', 'type': 'string', u'relation': '', 'name': 'IncentiveName'}
		public string IncentiveName
		{
			get { return (string)getData<string>("IncentiveName"); }
			set { setData("IncentiveName", value); }
		}
		#endregion

		#region attr {'comment': '', 'type': 'int', u'relation': '', 'name': 'BonusHearts'}
		public int BonusHearts
		{
			get { return (int)getData<int>("BonusHearts"); }
			set { setData("BonusHearts", value); }
		}
		#endregion

		#region attr {'comment': '', 'type': 'int', u'relation': '', 'name': 'PlantGimmickPropertyMasterId'}
		public int PlantGimmickPropertyMasterId
		{
			get { return (int)getData<int>("PlantGimmickPropertyMasterId"); }
			set { setData("PlantGimmickPropertyMasterId", value); }
		}
		#endregion
	#endregion
	#region ------------------ static methods ------------------
		public static AnimalHuntModel Get(bool pCreateIfNotExisting = true)
		{
			if (sConnector != null) {
				// A false argument forces a fresh connector lookup and replaces the cache even
				// when a record is already cached.
				if (sInstance == null || pCreateIfNotExisting == false) {
					sInstance = sConnector.Get<AnimalHuntModel>(pCreateIfNotExisting) as AnimalHuntModel;
				}
			}
			return sInstance;
		}
		public static AnimalHuntModel Create()
		{
			if (sConnector == null) {
				return null;
			}
			// The new record is not placed in sInstance.
			return sConnector.Create<AnimalHuntModel>() as AnimalHuntModel;
		}
	#endregion
		public bool IsContinuedPlay()
		{
			// Only HuntId is checked. HuntStatus and the other attributes play no part in the
			// result.
			return HuntId != null;
		}
	}
}
