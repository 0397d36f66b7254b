/*
 * Single-record state for an evolution screen, stored in a shared AnimalDatabaseConnector without
 * an Id field. Initializer clears the cached instance, stores the connector, maps twenty-four
 * field names to types and registers the class under ROOT_KEY. Most fields come in numbered sets
 * of three, each read and written by name through getData/setData. Get caches the record in a
 * static field so that repeated calls skip the connector, while Create, Clear and Truncate leave
 * that cache alone. Keys, Clear, TableExists, NotifyAll and Truncate need Initializer to have run.
 */
using Jalsato.Ville;
using System.Collections.Generic;
using System.Collections;
using System;

namespace Jalsato.Service.Eden
{
	public class PresentationMenuMainAnimalEvolutionModel : Model
	{
		private static AnimalDatabaseConnector sConnector = null;

		private static Dictionary<string, Type> sFields = null;

		/// <summary>
		/// Cache used by Get. Initializer resets it to null, so an instance obtained from an
		/// earlier connector is not returned after re-initialization.
		/// </summary>
		private static PresentationMenuMainAnimalEvolutionModel sInstance = null;

		public static readonly string ROOT_KEY = "Presentation.MenuMainAnimalEvolution";

		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// The cache is cleared before the connector is replaced, so the next Get(true) queries
			// the new connector.
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>();
			sFields.Add("EvolutionButton", typeof(string));
			sFields.Add("MessageText1", typeof(string));
			sFields.Add("MessageText2", typeof(string));
			sFields.Add("MessageText3", typeof(string));
			sFields.Add("Locked1", typeof(bool));
			sFields.Add("Locked2", typeof(bool));
			sFields.Add("Locked3", typeof(bool));
			sFields.Add("Mc", typeof(string));
			sFields.Add("Price", typeof(int));
			sFields.Add("RarityStar1", typeof(bool));
			sFields.Add("RarityStar2", typeof(bool));
			sFields.Add("RarityStar3", typeof(bool));
			sFields.Add("ResultAnimalName1", typeof(string));
			sFields.Add("ResultAnimalName2", typeof(string));
			sFields.Add("ResultAnimalName3", typeof(string));
			sFields.Add("ResultRarity1", typeof(int));
			sFields.Add("ResultRarity2", typeof(int));
			sFields.Add("ResultRarity3", typeof(int));
			sFields.Add("ResultStamp1", typeof(bool));
			sFields.Add("ResultStamp2", typeof(bool));
			sFields.Add("ResultStamp3", typeof(bool));
			sFields.Add("ResultThumbnail1", typeof(UIAnimalData));
			sFields.Add("ResultThumbnail2", typeof(UIAnimalData));
			sFields.Add("ResultThumbnail3", typeof(UIAnimalData));

			// Passes a one-element array whose single entry is null, where the keyed models pass
			// {"Id"}; this class also does not override PrimaryIdentifier.
			sConnector.RegisterModel<PresentationMenuMainAnimalEvolutionModel>(ROOT_KEY, new string[1]);
		}

		public override string RootIdentifier
		{
			get {
				return ROOT_KEY;
			}
		}

		/// <summary>
		/// Keys is looked up by the ROOT_KEY string, while the other helpers use the generic type.
		/// </summary>
		public static ICollection Keys
		{
			get {
				return sConnector.GetKeys(ROOT_KEY);
			}
		}

		/// <summary>
		/// Removes the stored record but leaves sInstance set, so a following Get(true) still
		/// returns this object; Get(false) re-reads from the connector.
		/// </summary>
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists
		{
			get {
				return sConnector.TableExists<PresentationMenuMainAnimalEvolutionModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMenuMainAnimalEvolutionModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMenuMainAnimalEvolutionModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector
		{
			get {
				return sConnector;
			}
		}

		/// <summary>
		/// Every instance returns the same static dictionary, so adding to it affects all of them.
		/// </summary>
		public override Dictionary<string, Type> Fields
		{
			get {
				return sFields;
			}
		}

		public string EvolutionButton
		{
			get {
				return getData<string>("EvolutionButton");
			}
			set {
				setData("EvolutionButton", value);
			}
		}

		public string MessageText1
		{
			get {
				return getData<string>("MessageText1");
			}
			set {
				setData("MessageText1", value);
			}
		}

		public string MessageText2
		{
			get {
				return getData<string>("MessageText2");
			}
			set {
				setData("MessageText2", value);
			}
		}

		public string MessageText3
		{
			get {
				return getData<string>("MessageText3");
			}
			set {
				setData("MessageText3", value);
			}
		}

		public bool Locked1
		{
			get {
				return getData<bool>("Locked1");
			}
			set {
				setData("Locked1", value);
			}
		}

		public bool Locked2
		{
			get {
				return getData<bool>("Locked2");
			}
			set {
				setData("Locked2", value);
			}
		}

		public bool Locked3
		{
			get {
				return getData<bool>("Locked3");
			}
			set {
				setData("Locked3", value);
			}
		}

		public string Mc
		{
			get {
				return getData<string>("Mc");
			}
			set {
				setData("Mc", value);
			}
		}

		/// <summary>
		/// Price is registered as int, so getData&lt;int&gt; is used; the type argument must match
		/// the table entry in Initializer.
		/// </summary>
		public int Price
		{
			get {
				return getData<int>("Price");
			}
			set {
				setData("Price", value);
			}
		}

		public bool RarityStar1
		{
			get {
				return getData<bool>("RarityStar1");
			}
			set {
				setData("RarityStar1", value);
			}
		}

		public bool RarityStar2
		{
			get {
				return getData<bool>("RarityStar2");
			}
			set {
				setData("RarityStar2", value);
			}
		}

		public bool RarityStar3
		{
			get {
				return getData<bool>("RarityStar3");
			}
			set {
				setData("RarityStar3", value);
			}
		}

		public string ResultAnimalName1
		{
			get {
				return getData<string>("ResultAnimalName1");
			}
			set {
				setData("ResultAnimalName1", value);
			}
		}

		public string ResultAnimalName2
		{
			get {
				return getData<string>("ResultAnimalName2");
			}
			set {
				setData("ResultAnimalName2", value);
			}
		}

		public string ResultAnimalName3
		{
			get {
				return getData<string>("ResultAnimalName3");
			}
			set {
				setData("ResultAnimalName3", value);
			}
		}

		public int ResultRarity1
		{
			get {
				return getData<int>("ResultRarity1");
			}
			set {
				setData("ResultRarity1", value);
			}
		}

		public int ResultRarity2
		{
			get {
				return getData<int>("ResultRarity2");
			}
			set {
				setData("ResultRarity2", value);
			}
		}

		public int ResultRarity3
		{
			get {
				return getData<int>("ResultRarity3");
			}
			set {
				setData("ResultRarity3", value);
			}
		}

		public bool ResultStamp1
		{
			get {
				return getData<bool>("ResultStamp1");
			}
			set {
				setData("ResultStamp1", value);
			}
		}

		public bool ResultStamp2
		{
			get {
				return getData<bool>("ResultStamp2");
			}
			set {
				setData("ResultStamp2", value);
			}
		}

		public bool ResultStamp3
		{
			get {
				return getData<bool>("ResultStamp3");
			}
			set {
				setData("ResultStamp3", value);
			}
		}

		public UIAnimalData ResultThumbnail1
		{
			get {
				return getData<UIAnimalData>("ResultThumbnail1");
			}
			set {
				setData("ResultThumbnail1", value);
			}
		}

		public UIAnimalData ResultThumbnail2
		{
			get {
				return getData<UIAnimalData>("ResultThumbnail2");
			}
			set {
				setData("ResultThumbnail2", value);
			}
		}

		public UIAnimalData ResultThumbnail3
		{
			get {
				return getData<UIAnimalData>("ResultThumbnail3");
			}
			set {
				setData("ResultThumbnail3", value);
			}
		}

		/// <summary>
		/// With no connector, the current cache is returned, which is null before any
		/// initialization. Otherwise the connector is consulted only when needed and its answer
		/// replaces the cache.
		/// </summary>
		public static PresentationMenuMainAnimalEvolutionModel Get(bool pCreateIfNotExisting=true)
		{
			if ( null != sConnector )
			{
				// With a cached instance and pCreateIfNotExisting true, the connector is skipped.
				// Get(false) always re-reads and may overwrite a cached instance with whatever the
				// connector returns.
				if ( null == sInstance || !pCreateIfNotExisting )
				{
					sInstance = sConnector.Get<PresentationMenuMainAnimalEvolutionModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}

		/// <summary>
		/// Bypasses sInstance entirely: the returned object is not cached, and a cached one is not
		/// replaced.
		/// </summary>
		public static PresentationMenuMainAnimalEvolutionModel Create()
		{
			if ( null == sConnector)
			{
				return null;
			}
			return sConnector.Create<PresentationMenuMainAnimalEvolutionModel>();
		}
	}


}
