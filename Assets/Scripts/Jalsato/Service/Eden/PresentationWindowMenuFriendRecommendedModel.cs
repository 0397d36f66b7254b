/*
 * Keeps one record under ROOT_KEY through a shared AnimalDatabaseConnector and exposes its two
 * DigitNum fields and three string fields as properties. Initializer sets the connector, builds
 * the name-to-type table and registers the model with no key, and only then do the static members
 * work. Get caches the instance it obtains, and each property accesses its value through getData
 * or setData by a name that must match sFields.
 */
using Jalsato.Ville;
using System.Collections.Generic;
using System;
using System.Collections;

namespace Jalsato.Service.Eden
{
	public class PresentationWindowMenuFriendRecommendedModel : Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		/// <summary>
		/// Filled by Get and cleared by Initializer, so a new connector starts with an empty cache.
		/// </summary>
		private static PresentationWindowMenuFriendRecommendedModel  sInstance;
		
		public PresentationWindowMenuFriendRecommendedModel()
		{
		}
		
		public static readonly string ROOT_KEY = "Presentation.WindowMenuFriendRecommended";
		
		/// <summary>
		/// Must run before Keys, TableExists, NotifyAll or Truncate, which use sConnector without a
		/// null check.
		/// </summary>
		public static void Initializer (AnimalDatabaseConnector pConnector)
		{
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>{
				// Presentation.WindowMenuFriendRecommended
				{ "EmptyMessageText", typeof(string) },
				{ "CurrentPage", typeof(Jalsato.Ville.DigitNum) },
				{ "PrevButton", typeof(string) },
				{ "NextButton", typeof(string) },
				{ "TotalPage", typeof(Jalsato.Ville.DigitNum) },
			};
			// Registering only a null key entry means there is no key field, so Get and Create
			// take no key.
			sConnector.RegisterModel<PresentationWindowMenuFriendRecommendedModel>(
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
		/// The removed object stays in sInstance, so Get() keeps returning it until Get(false) or
		/// Initializer refreshes the cache.
		/// </summary>
		public void Clear (bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists {
			get { return sConnector.TableExists<PresentationWindowMenuFriendRecommendedModel>(); }
		}
		
		public static void NotifyAll ()
		{
			sConnector.NotifyAll<PresentationWindowMenuFriendRecommendedModel>();
		}
		
		public static void Truncate (bool pNotify)
		{
			sConnector.Truncate<PresentationWindowMenuFriendRecommendedModel>(pNotify);
		}
		
		protected override DatabaseConnector DBConnector {
			get { return sConnector; }
		}

		public override Dictionary<string, Type> Fields {
			get { return sFields; }
		}


		// Presentation.WindowMenuFriendRecommended.EmptyMessageText
		public string EmptyMessageText {
			get { return getData<string>("EmptyMessageText"); }
			set { setData("EmptyMessageText", value); }
		}
		// Presentation.WindowMenuFriendRecommended.CurrentPage
		public Jalsato.Ville.DigitNum CurrentPage {
			get { return getData<Jalsato.Ville.DigitNum>("CurrentPage"); }
			set { setData("CurrentPage", value); }
		}
		// Presentation.WindowMenuFriendRecommended.PrevButton
		public string PrevButton {
			get { return getData<string>("PrevButton"); }
			set { setData("PrevButton", value); }
		}
		// Presentation.WindowMenuFriendRecommended.NextButton
		public string NextButton {
			get { return getData<string>("NextButton"); }
			set { setData("NextButton", value); }
		}
		// Presentation.WindowMenuFriendRecommended.TotalPage
		public Jalsato.Ville.DigitNum TotalPage {
			get { return getData<Jalsato.Ville.DigitNum>("TotalPage"); }
			set { setData("TotalPage", value); }
		}
		
		/// <summary>
		/// The connector is queried when the cache is empty or when false is passed, and its result
		/// is cached. Otherwise the cached object is returned. Before Initializer, the result is
		/// null.
		/// </summary>
		public static PresentationWindowMenuFriendRecommendedModel Get (bool pCreateIfNotExisting = true)
		{
			if (sConnector != null) {
				if (sInstance == null || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<PresentationWindowMenuFriendRecommendedModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}
		
		public static PresentationWindowMenuFriendRecommendedModel Create ()
		{
			if (sConnector == null) return null;
			return sConnector.Create<PresentationWindowMenuFriendRecommendedModel>();
		}
	}
}
