/*
 * Keeps one record under ROOT_KEY through a shared AnimalDatabaseConnector and exposes its three
 * DigitNum fields and three string fields as properties. Initializer stores the connector, builds
 * the field table and registers the model without a key. After that, Get returns one cached
 * instance that callers share. Each property reads or writes through getData and setData using a
 * name that must also appear in sFields.
 */
using Jalsato.Ville;
using System.Collections.Generic;
using System;
using System.Collections;

namespace Jalsato.Service.Eden
{
	public class PresentationWindowMenuFriendFollowerModel : Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		/// <summary>
		/// Set by Get and reset to null by Initializer, so re-initialising never leaves an object
		/// from the previous connector in the cache.
		/// </summary>
		private static PresentationWindowMenuFriendFollowerModel  sInstance;
		
		public PresentationWindowMenuFriendFollowerModel()
		{
		}
		
		public static readonly string ROOT_KEY = "Presentation.WindowMenuFriendFollower";
		
		/// <summary>
		/// Must precede the static members. Keys, TableExists, NotifyAll and Truncate use
		/// sConnector without checking it for null.
		/// </summary>
		public static void Initializer (AnimalDatabaseConnector pConnector)
		{
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>{
				// Presentation.WindowMenuFriendFollower
				{ "Follower", typeof(Jalsato.Ville.DigitNum) },
				{ "EmptyMessageText", typeof(string) },
				{ "CurrentPage", typeof(Jalsato.Ville.DigitNum) },
				{ "PrevButton", typeof(string) },
				{ "NextButton", typeof(string) },
				{ "TotalPage", typeof(Jalsato.Ville.DigitNum) },
			};
			// A lone null in place of key names registers the model without a primary key, which
			// is why Get and Create take no key.
			sConnector.RegisterModel<PresentationWindowMenuFriendFollowerModel>(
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
		/// The cached sInstance survives this removal. Call Get(false) afterwards to make the cache
		/// reflect the connector again.
		/// </summary>
		public void Clear (bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists {
			get { return sConnector.TableExists<PresentationWindowMenuFriendFollowerModel>(); }
		}
		
		public static void NotifyAll ()
		{
			sConnector.NotifyAll<PresentationWindowMenuFriendFollowerModel>();
		}
		
		public static void Truncate (bool pNotify)
		{
			sConnector.Truncate<PresentationWindowMenuFriendFollowerModel>(pNotify);
		}
		
		protected override DatabaseConnector DBConnector {
			get { return sConnector; }
		}

		public override Dictionary<string, Type> Fields {
			get { return sFields; }
		}


		// Presentation.WindowMenuFriendFollower.Follower
		public Jalsato.Ville.DigitNum Follower {
			get { return getData<Jalsato.Ville.DigitNum>("Follower"); }
			set { setData("Follower", value); }
		}
		// Presentation.WindowMenuFriendFollower.EmptyMessageText
		public string EmptyMessageText {
			get { return getData<string>("EmptyMessageText"); }
			set { setData("EmptyMessageText", value); }
		}
		// Presentation.WindowMenuFriendFollower.CurrentPage
		public Jalsato.Ville.DigitNum CurrentPage {
			get { return getData<Jalsato.Ville.DigitNum>("CurrentPage"); }
			set { setData("CurrentPage", value); }
		}
		// Presentation.WindowMenuFriendFollower.PrevButton
		public string PrevButton {
			get { return getData<string>("PrevButton"); }
			set { setData("PrevButton", value); }
		}
		// Presentation.WindowMenuFriendFollower.NextButton
		public string NextButton {
			get { return getData<string>("NextButton"); }
			set { setData("NextButton", value); }
		}
		// Presentation.WindowMenuFriendFollower.TotalPage
		public Jalsato.Ville.DigitNum TotalPage {
			get { return getData<Jalsato.Ville.DigitNum>("TotalPage"); }
			set { setData("TotalPage", value); }
		}
		
		/// <summary>
		/// The cache is bypassed only when it is empty or when false is passed. Get(false) always
		/// asks the connector and stores its answer. Before Initializer, null is returned.
		/// </summary>
		public static PresentationWindowMenuFriendFollowerModel Get (bool pCreateIfNotExisting = true)
		{
			if (sConnector != null) {
				if (sInstance == null || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<PresentationWindowMenuFriendFollowerModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}
		
		public static PresentationWindowMenuFriendFollowerModel Create ()
		{
			if (sConnector == null) return null;
			return sConnector.Create<PresentationWindowMenuFriendFollowerModel>();
		}
	}
}
