/*
 * Holds one global record with a single float balance setting, GemThrowingCoefficient, stored
 * through a static AnimalDatabaseConnector. Initializer must run before any other member, since
 * the others reach the connector through sConnector. It resets the cached record, stores the
 * connector, builds the name-to-type map and registers the model under ROOT_KEY. Get then fetches
 * the record once and keeps it in sInstance for later calls.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Jalsato.Ville;
namespace Jalsato.Service.Eden
{
	public class AnimalHuntBalanceModel : Model
	{
	#region ------------------ static ------------------
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		private static AnimalHuntBalanceModel sInstance;
		public static readonly string ROOT_KEY = "AnimalHuntBalance";
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// Dropping the cached record here makes the next Get ask the newly supplied connector
			// instead of returning a record loaded through an earlier one.
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>
			{
				{"GemThrowingCoefficient", typeof(float)},
			};

			// The key array has one element, and that element is null.
			sConnector.RegisterModel<AnimalHuntBalanceModel>(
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
		/// <summary>
		/// Keys, Clear, TableExists, NotifyAll and Truncate all use sConnector without a null
		/// check, so Initializer has to have run first.
		/// </summary>
		public static ICollection Keys
		{
			get { return sConnector.GetKeys(AnimalHuntBalanceModel.ROOT_KEY); }
		}
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}
		public static bool TableExists
		{
			get { return sConnector.TableExists<AnimalHuntBalanceModel>(); }
		}
		public static void NotifyAll()
		{
			sConnector.NotifyAll<AnimalHuntBalanceModel>();
		}
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<AnimalHuntBalanceModel>(pNotify);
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
		#region attr {'comment': '', 'type': 'float', u'relation': '', 'name': 'GemThrowingCoefficient'}
		public float GemThrowingCoefficient
		{
			// The string passed to getData and setData has to match the key registered in sFields
			// for this attribute.
			get { return (float)getData<float>("GemThrowingCoefficient"); }
			set { setData("GemThrowingCoefficient", value); }
		}
		#endregion
	#endregion
	#region ------------------ static methods ------------------
		public static AnimalHuntBalanceModel Get(bool pCreateIfNotExisting = true)
		{
			if (sConnector != null) {
				// When pCreateIfNotExisting is true, the cached record is reused once it is set.
				// Passing false always queries the connector again and overwrites the cache with
				// the result. Before Initializer runs, both statics are null and Get returns null.
				if (sInstance == null || pCreateIfNotExisting == false) {
					sInstance = sConnector.Get<AnimalHuntBalanceModel>(pCreateIfNotExisting) as AnimalHuntBalanceModel;
				}
			}
			return sInstance;
		}
		public static AnimalHuntBalanceModel Create()
		{
			if (sConnector == null) {
				return null;
			}
			// Create goes straight to the connector and does not update sInstance, so a later
			// Get(true) can still return the older cached record.
			return sConnector.Create<AnimalHuntBalanceModel>() as AnimalHuntBalanceModel;
		}
	#endregion
	}
}
