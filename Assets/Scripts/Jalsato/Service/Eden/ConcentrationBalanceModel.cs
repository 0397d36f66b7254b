/*
 * Holds one global record with a single int balance value, ContinueGem, stored through a static
 * AnimalDatabaseConnector. Initializer must run before any other member, which reach the connector
 * through sConnector. It clears the cached record, stores the connector, builds the field map and
 * registers the model with a single null key entry. Get caches the fetched record in sInstance.
 * The other static members forward straight to the connector.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Jalsato.Ville;
namespace Jalsato.Service.Eden
{
	public class ConcentrationBalanceModel : Model
	{
	#region ------------------ static ------------------
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		private static ConcentrationBalanceModel sInstance;

		public static readonly string ROOT_KEY = "ConcentrationBalance";
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// Clearing the cache forces the next Get to read through the connector that was just
			// supplied.
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>
			{
				{"ContinueGem", typeof(int)},
			};

			// Like the other single-record models in this namespace, this one registers a key
			// array of length one whose element is null.
			sConnector.RegisterModel<ConcentrationBalanceModel>(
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
			get { return sConnector.GetKeys(ConcentrationBalanceModel.ROOT_KEY); }
		}
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}
		public static bool TableExists
		{
			get { return sConnector.TableExists<ConcentrationBalanceModel>(); }
		}
		public static void NotifyAll()
		{
			sConnector.NotifyAll<ConcentrationBalanceModel>();
		}
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<ConcentrationBalanceModel>(pNotify);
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
		#region attr {'comment': '', 'type': 'int', 'name': 'ContinueGem'}
		/// <summary>
		/// Read and written by the name "ContinueGem", which must match the key in sFields.
		/// </summary>
		public int ContinueGem
		{
			get { return (int)getData<int>("ContinueGem"); }
			set { setData("ContinueGem", value); }
		}
		#endregion
	#endregion
	#region ------------------ static methods ------------------
		public static ConcentrationBalanceModel Get(bool pCreateIfNotExisting = true)
		{
			if (sConnector != null) {
				// A true argument reuses any cached record. False always asks the connector again
				// and stores its result, even a null one, in the cache.
				if (sInstance == null || pCreateIfNotExisting == false) {
					sInstance = sConnector.Get<ConcentrationBalanceModel>(pCreateIfNotExisting) as ConcentrationBalanceModel;
				}
			}
			return sInstance;
		}
		public static ConcentrationBalanceModel Create()
		{
			if (sConnector == null) {
				return null;
			}
			// The created record is returned without being stored in sInstance.
			return sConnector.Create<ConcentrationBalanceModel>() as ConcentrationBalanceModel;
		}
	#endregion
	}
}
