/*
 * Keeps a single record under ROOT_KEY through a shared AnimalDatabaseConnector and exposes its
 * four DigitNum fields and three string fields as properties. Initializer must run first. It
 * stores the connector, fills sFields with the name-to-type table and registers the model with no
 * key field, after which Get hands out one cached instance. The property accessors and sFields use
 * the same string names, so renaming one without the other breaks lookups.
 */
using Jalsato.Ville;
using System.Collections.Generic;
using System;
using System.Collections;

namespace Jalsato.Service.Eden
{
	public class PresentationWindowMenuFriendFollowModel : Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		/// <summary>
		/// Filled by Get. Initializer clears it so that an instance fetched through an earlier
		/// connector is not handed out again.
		/// </summary>
		private static PresentationWindowMenuFriendFollowModel  sInstance;
		
		public PresentationWindowMenuFriendFollowModel()
		{
		}
		
		public static readonly string ROOT_KEY = "Presentation.WindowMenuFriendFollow";
		
		/// <summary>
		/// Keys, TableExists, NotifyAll and Truncate use sConnector without a null check, so they
		/// throw until this has run.
		/// </summary>
		public static void Initializer (AnimalDatabaseConnector pConnector)
		{
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>{
				// Presentation.WindowMenuFriendFollow
				{ "FollowMax", typeof(Jalsato.Ville.DigitNum) },
				{ "Follow", typeof(Jalsato.Ville.DigitNum) },
				{ "EmptyMessageText", typeof(string) },
				{ "CurrentPage", typeof(Jalsato.Ville.DigitNum) },
				{ "PrevButton", typeof(string) },
				{ "NextButton", typeof(string) },
				{ "TotalPage", typeof(Jalsato.Ville.DigitNum) },
			};
			// The key list holds only null, so records of this model have no key field, and Get
			// and Create take no key arguments.
			sConnector.RegisterModel<PresentationWindowMenuFriendFollowModel>(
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
		/// sInstance is left untouched here, so Get() with the default argument keeps returning
		/// this object until Get(false) or Initializer replaces the cache.
		/// </summary>
		public void Clear (bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists {
			get { return sConnector.TableExists<PresentationWindowMenuFriendFollowModel>(); }
		}
		
		public static void NotifyAll ()
		{
			sConnector.NotifyAll<PresentationWindowMenuFriendFollowModel>();
		}
		
		public static void Truncate (bool pNotify)
		{
			sConnector.Truncate<PresentationWindowMenuFriendFollowModel>(pNotify);
		}
		
		protected override DatabaseConnector DBConnector {
			get { return sConnector; }
		}

		public override Dictionary<string, Type> Fields {
			get { return sFields; }
		}


		// Presentation.WindowMenuFriendFollow.FollowMax
		public Jalsato.Ville.DigitNum FollowMax {
			get { return getData<Jalsato.Ville.DigitNum>("FollowMax"); }
			set { setData("FollowMax", value); }
		}
		// Presentation.WindowMenuFriendFollow.Follow
		public Jalsato.Ville.DigitNum Follow {
			get { return getData<Jalsato.Ville.DigitNum>("Follow"); }
			set { setData("Follow", value); }
		}
		// Presentation.WindowMenuFriendFollow.EmptyMessageText
		public string EmptyMessageText {
			get { return getData<string>("EmptyMessageText"); }
			set { setData("EmptyMessageText", value); }
		}
		// Presentation.WindowMenuFriendFollow.CurrentPage
		public Jalsato.Ville.DigitNum CurrentPage {
			get { return getData<Jalsato.Ville.DigitNum>("CurrentPage"); }
			set { setData("CurrentPage", value); }
		}
		// Presentation.WindowMenuFriendFollow.PrevButton
		public string PrevButton {
			get { return getData<string>("PrevButton"); }
			set { setData("PrevButton", value); }
		}
		// Presentation.WindowMenuFriendFollow.NextButton
		public string NextButton {
			get { return getData<string>("NextButton"); }
			set { setData("NextButton", value); }
		}
		// Presentation.WindowMenuFriendFollow.TotalPage
		public Jalsato.Ville.DigitNum TotalPage {
			get { return getData<Jalsato.Ville.DigitNum>("TotalPage"); }
			set { setData("TotalPage", value); }
		}
		
		/// <summary>
		/// With true, the connector is asked only while the cache is empty. With false, it is asked
		/// on every call and its answer overwrites the cache. Without a connector the cache is null
		/// too, so null is returned.
		/// </summary>
		public static PresentationWindowMenuFriendFollowModel Get (bool pCreateIfNotExisting = true)
		{
			if (sConnector != null) {
				if (sInstance == null || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<PresentationWindowMenuFriendFollowModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}
		
		public static PresentationWindowMenuFriendFollowModel Create ()
		{
			if (sConnector == null) return null;
			return sConnector.Create<PresentationWindowMenuFriendFollowModel>();
		}
	}
}
