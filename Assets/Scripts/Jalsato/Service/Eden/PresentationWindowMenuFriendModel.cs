/*
 * Keeps one record under ROOT_KEY through a shared AnimalDatabaseConnector and exposes its five
 * string fields and one bool field as properties. Initializer has to run first to set the
 * connector, build the name-to-type table and register the model with no key field. Get then
 * serves a cached single instance, and the static helpers forward table-wide operations to the
 * connector.
 */
using Jalsato.Ville;
using System.Collections.Generic;
using System;
using System.Collections;

namespace Jalsato.Service.Eden
{
	public class PresentationWindowMenuFriendModel : Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		/// <summary>
		/// Holds the object returned by the last connector lookup in Get. It is cleared whenever
		/// Initializer runs.
		/// </summary>
		private static PresentationWindowMenuFriendModel  sInstance;
		
		public PresentationWindowMenuFriendModel()
		{
		}
		
		public static readonly string ROOT_KEY = "Presentation.WindowMenuFriend";
		
		/// <summary>
		/// Keys, TableExists, NotifyAll and Truncate dereference sConnector directly and throw if
		/// this has not been called.
		/// </summary>
		public static void Initializer (AnimalDatabaseConnector pConnector)
		{
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>{
				// Presentation.WindowMenuFriend
				{ "FollowTab", typeof(string) },
				{ "FollowerNewIcon", typeof(bool) },
				{ "FollowerTab", typeof(string) },
				{ "InviteButton", typeof(string) },
				{ "NeighborButton", typeof(string) },
				{ "RecommendedTab", typeof(string) },
			};
			// No key fields are registered, only a null entry, so every Get and Create call refers
			// to the one record of this model.
			sConnector.RegisterModel<PresentationWindowMenuFriendModel>(
				ROOT_KEY,
				new string[]
				{
					null,
				}
			);
		}
		
		public override string RootIdentifier {
			get { return ROOT_KEY; }
		}
		
		public static ICollection Keys {
			get { return sConnector.GetKeys(ROOT_KEY); }
		}
		
		/// <summary>
		/// Removing through the connector does not clear sInstance, so Get() may still return this
		/// object afterwards.
		/// </summary>
		public void Clear (bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists {
			get { return sConnector.TableExists<PresentationWindowMenuFriendModel>(); }
		}
		
		public static void NotifyAll ()
		{
			sConnector.NotifyAll<PresentationWindowMenuFriendModel>();
		}
		
		public static void Truncate (bool pNotify)
		{
			sConnector.Truncate<PresentationWindowMenuFriendModel>(pNotify);
		}
		
		protected override DatabaseConnector DBConnector {
			get { return sConnector; }
		}

		public override Dictionary<string, Type> Fields {
			get { return sFields; }
		}


		// Presentation.WindowMenuFriend.FollowTab
		public string FollowTab {
			get { return getData<string>("FollowTab"); }
			set { setData("FollowTab", value); }
		}
		// Presentation.WindowMenuFriend.FollowerNewIcon
		public bool FollowerNewIcon {
			get { return getData<bool>("FollowerNewIcon"); }
			set { setData("FollowerNewIcon", value); }
		}
		// Presentation.WindowMenuFriend.FollowerTab
		public string FollowerTab {
			get { return getData<string>("FollowerTab"); }
			set { setData("FollowerTab", value); }
		}
		// Presentation.WindowMenuFriend.InviteButton
		public string InviteButton {
			get { return getData<string>("InviteButton"); }
			set { setData("InviteButton", value); }
		}
		// Presentation.WindowMenuFriend.NeighborButton
		public string NeighborButton {
			get { return getData<string>("NeighborButton"); }
			set { setData("NeighborButton", value); }
		}
		// Presentation.WindowMenuFriend.RecommendedTab
		public string RecommendedTab {
			get { return getData<string>("RecommendedTab"); }
			set { setData("RecommendedTab", value); }
		}
		
		/// <summary>
		/// With the default true, the connector is asked only the first time and the cached object
		/// is reused. Passing false always asks again and replaces the cache with the connector's
		/// result.
		/// </summary>
		public static PresentationWindowMenuFriendModel Get (bool pCreateIfNotExisting = true)
		{
			if (sConnector != null) {
				if (sInstance == null || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<PresentationWindowMenuFriendModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}
		
		public static PresentationWindowMenuFriendModel Create ()
		{
			if (sConnector == null) return null;
			return sConnector.Create<PresentationWindowMenuFriendModel>();
		}
	}
}
