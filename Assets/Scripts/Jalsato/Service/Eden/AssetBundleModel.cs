/*
 * Holds one global record with two int counters, TotalCount and CurrentCount, read and written by
 * name through getData/setData. Initializer must run before any other member: it clears the cached
 * record, stores the connector, builds the field map and registers the model with a single null
 * key entry. Get fetches the record through the connector and caches it in sInstance. Create
 * always builds a record and leaves the cache as it is.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Jalsato.Ville;
namespace Jalsato.Service.Eden
{
	public class AssetBundleModel : Model
	{
	#region ------------------ static ------------------
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		private static AssetBundleModel sInstance;

		public static readonly string ROOT_KEY = "AssetBundle";
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// The cache is cleared so Get does not hand back a record from a connector supplied
			// earlier.
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>
			{
				{"TotalCount", typeof(int)},
				{"CurrentCount", typeof(int)},
			};

			// The key array holds one null element, so records are fetched without key values.
			sConnector.RegisterModel<AssetBundleModel>(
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
			get { return sConnector.GetKeys(AssetBundleModel.ROOT_KEY); }
		}
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}
		public static bool TableExists
		{
			get { return sConnector.TableExists<AssetBundleModel>(); }
		}
		public static void NotifyAll()
		{
			sConnector.NotifyAll<AssetBundleModel>();
		}
		public static void Truncate(bool pNotify)
		{
			// Truncate empties the table through the connector but does not clear sInstance.
			sConnector.Truncate<AssetBundleModel>(pNotify);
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
		#region attr {'comment': '', 'type': 'int', 'name': 'TotalCount'}
		/// <summary>
		/// Nothing here ties the two counters together; neither property checks CurrentCount
		/// against TotalCount.
		/// </summary>
		public int TotalCount
		{
			get { return (int)getData<int>("TotalCount"); }
			set { setData("TotalCount", value); }
		}
		#endregion

		#region attr {'comment': '', 'type': 'int', 'name': 'CurrentCount'}
		public int CurrentCount
		{
			get { return (int)getData<int>("CurrentCount"); }
			set { setData("CurrentCount", value); }
		}
		#endregion
	#endregion
	#region ------------------ static methods ------------------
		public static AssetBundleModel Get(bool pCreateIfNotExisting = true)
		{
			if (sConnector != null) {
				// With the default argument, the first successful fetch is reused afterwards.
				// Passing false re-queries the connector and replaces the cache with the result.
				if (sInstance == null || pCreateIfNotExisting == false) {
					sInstance = sConnector.Get<AssetBundleModel>(pCreateIfNotExisting) as AssetBundleModel;
				}
			}
			return sInstance;
		}
		public static AssetBundleModel Create()
		{
			if (sConnector == null) {
				return null;
			}
			// Returns null before Initializer has supplied a connector.
			return sConnector.Create<AssetBundleModel>() as AssetBundleModel;
		}
	#endregion
	}
}
