/*
 * Exposes one stored record under the root key "Presentation.PopupEffectConcentration" as typed C#
 * properties, all backed by a key-value store reached through a static connector. Initializer must
 * run first: it stores the connector, builds the field-name-to-type schema and registers the model
 * under ROOT_KEY. Each property forwards to the base class's getData and setData using a name that
 * must match a schema entry. Get keeps one instance cached in sInstance. Initializer and Truncate
 * drop that cache, while Create bypasses it. All instances share the connector and the schema,
 * because both live in static fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// Instances keep no values of their own. Every value lives in the store behind DBConnector and
	/// is reached by the names listed in sFields.
	/// </summary>
	public class PresentationPopupEffectConcentrationModel : Jalsato.Ville.Model
	{
		/// <summary>
		/// Base path.
		/// </summary>
		public static readonly string ROOT_KEY = "Presentation.PopupEffectConcentration";

		/// <summary>
		/// Shared by every instance and every static member, and null until Initializer runs. Keys,
		/// TableExists, NotifyAll, Truncate and Clear use it without a null check, so calling them
		/// earlier throws NullReferenceException; Get and Create do check.
		/// </summary>
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
		/// <summary>
		/// Maps each stored field name to its value type and holds 69 entries, of which only
		/// HeartStock is int. The properties repeat these names as string literals, so a rename
		/// must change both the entry here and the matching property.
		/// </summary>
		private static Dictionary<string, System.Type> sFields;

		/// <summary>
		/// Cache used only by Get. Initializer and Truncate set it back to null, but Create and
		/// Clear leave it as it is.
		/// </summary>
		private static PresentationPopupEffectConcentrationModel sInstance = null;

		/// <summary>
		/// Initialize.
		/// </summary>
		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			// Cleared first so that the next Get(true) asks the newly supplied connector instead
			// of returning an object fetched earlier.
			sInstance = null;
			sConnector = pConnector;
			// A new dictionary is built on every call, so calling Initializer again replaces the
			// schema rather than adding to it.
			sFields = new Dictionary<string, System.Type>
			{
				{"MedalName", typeof(string)},
				{"Balloon", typeof(string)},
				{"Box1", typeof(string)},
				{"Box2", typeof(string)},
				{"Box3", typeof(string)},
				{"Box4", typeof(string)},
				{"Box5", typeof(string)},
				{"Box6", typeof(string)},
				{"Box7", typeof(string)},
				{"Box8", typeof(string)},
				{"Box9", typeof(string)},
				{"Box10", typeof(string)},
				{"Box11", typeof(string)},
				{"Box12", typeof(string)},
				{"Effect", typeof(string)},
				{"HeartIcon", typeof(string)},
				{"HeartStock", typeof(int)},
				{"MagicberryWhite", typeof(string)},
				{"Magicberry", typeof(string)},
				{"MessageText", typeof(string)},
				{"Signal", typeof(string)},
				{"Judgment1", typeof(string)},
				{"Judgment2", typeof(string)},
				{"Judgment3", typeof(string)},
				{"Judgment4", typeof(string)},
				{"Judgment5", typeof(string)},
				{"Judgment6", typeof(string)},
				{"Judgment7", typeof(string)},
				{"Judgment8", typeof(string)},
				{"Judgment9", typeof(string)},
				{"Judgment10", typeof(string)},
				{"Judgment11", typeof(string)},
				{"Judgment12", typeof(string)},
				{"ThumbnailBoxDecoration1", typeof(UIDecorationData)},
				{"ThumbnailBoxDecoration2", typeof(UIDecorationData)},
				{"ThumbnailBoxDecoration3", typeof(UIDecorationData)},
				{"ThumbnailBoxDecoration4", typeof(UIDecorationData)},
				{"ThumbnailBoxDecoration5", typeof(UIDecorationData)},
				{"ThumbnailBoxDecoration6", typeof(UIDecorationData)},
				{"ThumbnailBoxDecoration7", typeof(UIDecorationData)},
				{"ThumbnailBoxDecoration8", typeof(UIDecorationData)},
				{"ThumbnailBoxDecoration9", typeof(UIDecorationData)},
				{"ThumbnailBoxDecoration10", typeof(UIDecorationData)},
				{"ThumbnailBoxDecoration11", typeof(UIDecorationData)},
				{"ThumbnailBoxDecoration12", typeof(UIDecorationData)},
				{"ThumbnailBoxImage1", typeof(UIEdenImageData)},
				{"ThumbnailBoxImage2", typeof(UIEdenImageData)},
				{"ThumbnailBoxImage3", typeof(UIEdenImageData)},
				{"ThumbnailBoxImage4", typeof(UIEdenImageData)},
				{"ThumbnailBoxImage5", typeof(UIEdenImageData)},
				{"ThumbnailBoxImage6", typeof(UIEdenImageData)},
				{"ThumbnailBoxImage7", typeof(UIEdenImageData)},
				{"ThumbnailBoxImage8", typeof(UIEdenImageData)},
				{"ThumbnailBoxImage9", typeof(UIEdenImageData)},
				{"ThumbnailBoxImage10", typeof(UIEdenImageData)},
				{"ThumbnailBoxImage11", typeof(UIEdenImageData)},
				{"ThumbnailBoxImage12", typeof(UIEdenImageData)},
				{"ThumbnailBoxPlant1", typeof(UIPlantData)},
				{"ThumbnailBoxPlant2", typeof(UIPlantData)},
				{"ThumbnailBoxPlant3", typeof(UIPlantData)},
				{"ThumbnailBoxPlant4", typeof(UIPlantData)},
				{"ThumbnailBoxPlant5", typeof(UIPlantData)},
				{"ThumbnailBoxPlant6", typeof(UIPlantData)},
				{"ThumbnailBoxPlant7", typeof(UIPlantData)},
				{"ThumbnailBoxPlant8", typeof(UIPlantData)},
				{"ThumbnailBoxPlant9", typeof(UIPlantData)},
				{"ThumbnailBoxPlant10", typeof(UIPlantData)},
				{"ThumbnailBoxPlant11", typeof(UIPlantData)},
				{"ThumbnailBoxPlant12", typeof(UIPlantData)},
			};
			// Registration comes last, after sConnector and sFields are set. The extra argument is
			// a one-element string array whose single entry is null.
			sConnector.RegisterModel<PresentationPopupEffectConcentrationModel>(ROOT_KEY, new string[1]);
		}

		/// <summary>
		/// Returns the same constant passed to RegisterModel and GetKeys, which links each instance
		/// to that registration.
		/// </summary>
		public override string RootIdentifier { get { return ROOT_KEY; } }

		/// <summary>
		/// Static and uncached: each read asks the connector again for the keys under ROOT_KEY.
		/// </summary>
		public static System.Collections.ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }

		/// <summary>
		/// Removes this object through the connector and passes pNotify through unchanged.
		/// sInstance is not reset, so Get(true) can still return this same object afterwards.
		/// </summary>
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		/// <summary>
		/// Asks the connector on every read. Unlike Get, it does not guard against a null
		/// sConnector.
		/// </summary>
		public static bool TableExists
		{
			get
			{
				return sConnector.TableExists<PresentationPopupEffectConcentrationModel>();
			}
		}

		public static void NotifyAll()
		{
			// Delegates entirely to the connector for this model type. No local state changes.
			sConnector.NotifyAll<PresentationPopupEffectConcentrationModel>();
		}

		/// <summary>
		/// Truncates through the connector first and then drops the cache. As a result, the next
		/// Get fetches a new object instead of returning one from before the truncation.
		/// </summary>
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationPopupEffectConcentrationModel>(pNotify);
			sInstance = null;
		}

		/// <summary>
		/// Gives the base class the shared static connector, so every instance uses whichever
		/// connector the most recent Initializer call stored.
		/// </summary>
		protected override Jalsato.Ville.DatabaseConnector DBConnector { get { return sConnector; } }
		/// <summary>
		/// Returns the shared dictionary itself rather than a copy, so a change made through this
		/// property is seen by every instance.
		/// </summary>
		public override Dictionary<string, System.Type> Fields { get { return sFields; } }

		/// <summary>
		/// Every property from here on is a pass-through. The getter calls getData with the
		/// property's type and name, the setter calls setData with the same name, and nothing is
		/// kept on the instance itself.
		/// </summary>
		public string MedalName
		{
			get { return getData<string>("MedalName"); }
			set { setData("MedalName", value); }
		}
		public string Balloon
		{
			get { return getData<string>("Balloon"); }
			set { setData("Balloon", value); }
		}
		/// <summary>
		/// Box1 to Box12 are twelve numbered string fields starting at 1. A zero-based position i
		/// therefore corresponds to the name "Box" + (i + 1); for example, i = 0 gives "Box1".
		/// </summary>
		public string Box1
		{
			get { return getData<string>("Box1"); }
			set { setData("Box1", value); }
		}
		public string Box2
		{
			get { return getData<string>("Box2"); }
			set { setData("Box2", value); }
		}
		public string Box3
		{
			get { return getData<string>("Box3"); }
			set { setData("Box3", value); }
		}
		public string Box4
		{
			get { return getData<string>("Box4"); }
			set { setData("Box4", value); }
		}
		public string Box5
		{
			get { return getData<string>("Box5"); }
			set { setData("Box5", value); }
		}
		public string Box6
		{
			get { return getData<string>("Box6"); }
			set { setData("Box6", value); }
		}
		public string Box7
		{
			get { return getData<string>("Box7"); }
			set { setData("Box7", value); }
		}
		public string Box8
		{
			get { return getData<string>("Box8"); }
			set { setData("Box8", value); }
		}
		public string Box9
		{
			get { return getData<string>("Box9"); }
			set { setData("Box9", value); }
		}
		public string Box10
		{
			get { return getData<string>("Box10"); }
			set { setData("Box10", value); }
		}
		public string Box11
		{
			get { return getData<string>("Box11"); }
			set { setData("Box11", value); }
		}
		public string Box12
		{
			get { return getData<string>("Box12"); }
			set { setData("Box12", value); }
		}
		/// <summary>
		/// The string fields from Effect through Signal are single, unnumbered entries. Their names
		/// must match the schema keys exactly, including case.
		/// </summary>
		public string Effect
		{
			get { return getData<string>("Effect"); }
			set { setData("Effect", value); }
		}
		public string HeartIcon
		{
			get { return getData<string>("HeartIcon"); }
			set { setData("HeartIcon", value); }
		}
		/// <summary>
		/// The only int field. The generic argument here and the typeof(int) schema entry must be
		/// changed together if the type changes.
		/// </summary>
		public int HeartStock
		{
			get { return getData<int>("HeartStock"); }
			set { setData("HeartStock", value); }
		}
		public string MagicberryWhite
		{
			get { return getData<string>("MagicberryWhite"); }
			set { setData("MagicberryWhite", value); }
		}
		public string Magicberry
		{
			get { return getData<string>("Magicberry"); }
			set { setData("Magicberry", value); }
		}
		public string MessageText
		{
			get { return getData<string>("MessageText"); }
			set { setData("MessageText", value); }
		}
		public string Signal
		{
			get { return getData<string>("Signal"); }
			set { setData("Signal", value); }
		}
		/// <summary>
		/// Judgment1 to Judgment12 are a second numbered string series starting at 1, parallel in
		/// count to the Box series.
		/// </summary>
		public string Judgment1
		{
			get { return getData<string>("Judgment1"); }
			set { setData("Judgment1", value); }
		}
		public string Judgment2
		{
			get { return getData<string>("Judgment2"); }
			set { setData("Judgment2", value); }
		}
		public string Judgment3
		{
			get { return getData<string>("Judgment3"); }
			set { setData("Judgment3", value); }
		}
		public string Judgment4
		{
			get { return getData<string>("Judgment4"); }
			set { setData("Judgment4", value); }
		}
		public string Judgment5
		{
			get { return getData<string>("Judgment5"); }
			set { setData("Judgment5", value); }
		}
		public string Judgment6
		{
			get { return getData<string>("Judgment6"); }
			set { setData("Judgment6", value); }
		}
		public string Judgment7
		{
			get { return getData<string>("Judgment7"); }
			set { setData("Judgment7", value); }
		}
		public string Judgment8
		{
			get { return getData<string>("Judgment8"); }
			set { setData("Judgment8", value); }
		}
		public string Judgment9
		{
			get { return getData<string>("Judgment9"); }
			set { setData("Judgment9", value); }
		}
		public string Judgment10
		{
			get { return getData<string>("Judgment10"); }
			set { setData("Judgment10", value); }
		}
		public string Judgment11
		{
			get { return getData<string>("Judgment11"); }
			set { setData("Judgment11", value); }
		}
		public string Judgment12
		{
			get { return getData<string>("Judgment12"); }
			set { setData("Judgment12", value); }
		}
		/// <summary>
		/// ThumbnailBoxDecoration1 to ThumbnailBoxDecoration12 store UIDecorationData values. They
		/// are numbered 1 to 12 like the Box and Judgment fields.
		/// </summary>
		public UIDecorationData ThumbnailBoxDecoration1
		{
			get { return getData<UIDecorationData>("ThumbnailBoxDecoration1"); }
			set { setData("ThumbnailBoxDecoration1", value); }
		}
		public UIDecorationData ThumbnailBoxDecoration2
		{
			get { return getData<UIDecorationData>("ThumbnailBoxDecoration2"); }
			set { setData("ThumbnailBoxDecoration2", value); }
		}
		public UIDecorationData ThumbnailBoxDecoration3
		{
			get { return getData<UIDecorationData>("ThumbnailBoxDecoration3"); }
			set { setData("ThumbnailBoxDecoration3", value); }
		}
		public UIDecorationData ThumbnailBoxDecoration4
		{
			get { return getData<UIDecorationData>("ThumbnailBoxDecoration4"); }
			set { setData("ThumbnailBoxDecoration4", value); }
		}
		public UIDecorationData ThumbnailBoxDecoration5
		{
			get { return getData<UIDecorationData>("ThumbnailBoxDecoration5"); }
			set { setData("ThumbnailBoxDecoration5", value); }
		}
		public UIDecorationData ThumbnailBoxDecoration6
		{
			get { return getData<UIDecorationData>("ThumbnailBoxDecoration6"); }
			set { setData("ThumbnailBoxDecoration6", value); }
		}
		public UIDecorationData ThumbnailBoxDecoration7
		{
			get { return getData<UIDecorationData>("ThumbnailBoxDecoration7"); }
			set { setData("ThumbnailBoxDecoration7", value); }
		}
		public UIDecorationData ThumbnailBoxDecoration8
		{
			get { return getData<UIDecorationData>("ThumbnailBoxDecoration8"); }
			set { setData("ThumbnailBoxDecoration8", value); }
		}
		public UIDecorationData ThumbnailBoxDecoration9
		{
			get { return getData<UIDecorationData>("ThumbnailBoxDecoration9"); }
			set { setData("ThumbnailBoxDecoration9", value); }
		}
		public UIDecorationData ThumbnailBoxDecoration10
		{
			get { return getData<UIDecorationData>("ThumbnailBoxDecoration10"); }
			set { setData("ThumbnailBoxDecoration10", value); }
		}
		public UIDecorationData ThumbnailBoxDecoration11
		{
			get { return getData<UIDecorationData>("ThumbnailBoxDecoration11"); }
			set { setData("ThumbnailBoxDecoration11", value); }
		}
		public UIDecorationData ThumbnailBoxDecoration12
		{
			get { return getData<UIDecorationData>("ThumbnailBoxDecoration12"); }
			set { setData("ThumbnailBoxDecoration12", value); }
		}
		/// <summary>
		/// ThumbnailBoxImage1 to ThumbnailBoxImage12 store UIEdenImageData values. They are
		/// numbered from 1 like the other thumbnail series.
		/// </summary>
		public UIEdenImageData ThumbnailBoxImage1
		{
			get { return getData<UIEdenImageData>("ThumbnailBoxImage1"); }
			set { setData("ThumbnailBoxImage1", value); }
		}
		public UIEdenImageData ThumbnailBoxImage2
		{
			get { return getData<UIEdenImageData>("ThumbnailBoxImage2"); }
			set { setData("ThumbnailBoxImage2", value); }
		}
		public UIEdenImageData ThumbnailBoxImage3
		{
			get { return getData<UIEdenImageData>("ThumbnailBoxImage3"); }
			set { setData("ThumbnailBoxImage3", value); }
		}
		public UIEdenImageData ThumbnailBoxImage4
		{
			get { return getData<UIEdenImageData>("ThumbnailBoxImage4"); }
			set { setData("ThumbnailBoxImage4", value); }
		}
		public UIEdenImageData ThumbnailBoxImage5
		{
			get { return getData<UIEdenImageData>("ThumbnailBoxImage5"); }
			set { setData("ThumbnailBoxImage5", value); }
		}
		public UIEdenImageData ThumbnailBoxImage6
		{
			get { return getData<UIEdenImageData>("ThumbnailBoxImage6"); }
			set { setData("ThumbnailBoxImage6", value); }
		}
		public UIEdenImageData ThumbnailBoxImage7
		{
			get { return getData<UIEdenImageData>("ThumbnailBoxImage7"); }
			set { setData("ThumbnailBoxImage7", value); }
		}
		public UIEdenImageData ThumbnailBoxImage8
		{
			get { return getData<UIEdenImageData>("ThumbnailBoxImage8"); }
			set { setData("ThumbnailBoxImage8", value); }
		}
		public UIEdenImageData ThumbnailBoxImage9
		{
			get { return getData<UIEdenImageData>("ThumbnailBoxImage9"); }
			set { setData("ThumbnailBoxImage9", value); }
		}
		public UIEdenImageData ThumbnailBoxImage10
		{
			get { return getData<UIEdenImageData>("ThumbnailBoxImage10"); }
			set { setData("ThumbnailBoxImage10", value); }
		}
		public UIEdenImageData ThumbnailBoxImage11
		{
			get { return getData<UIEdenImageData>("ThumbnailBoxImage11"); }
			set { setData("ThumbnailBoxImage11", value); }
		}
		public UIEdenImageData ThumbnailBoxImage12
		{
			get { return getData<UIEdenImageData>("ThumbnailBoxImage12"); }
			set { setData("ThumbnailBoxImage12", value); }
		}
		/// <summary>
		/// ThumbnailBoxPlant1 to ThumbnailBoxPlant12 store UIPlantData values and complete the
		/// three thumbnail series of twelve entries each.
		/// </summary>
		public UIPlantData ThumbnailBoxPlant1
		{
			get { return getData<UIPlantData>("ThumbnailBoxPlant1"); }
			set { setData("ThumbnailBoxPlant1", value); }
		}
		public UIPlantData ThumbnailBoxPlant2
		{
			get { return getData<UIPlantData>("ThumbnailBoxPlant2"); }
			set { setData("ThumbnailBoxPlant2", value); }
		}
		public UIPlantData ThumbnailBoxPlant3
		{
			get { return getData<UIPlantData>("ThumbnailBoxPlant3"); }
			set { setData("ThumbnailBoxPlant3", value); }
		}
		public UIPlantData ThumbnailBoxPlant4
		{
			get { return getData<UIPlantData>("ThumbnailBoxPlant4"); }
			set { setData("ThumbnailBoxPlant4", value); }
		}
		public UIPlantData ThumbnailBoxPlant5
		{
			get { return getData<UIPlantData>("ThumbnailBoxPlant5"); }
			set { setData("ThumbnailBoxPlant5", value); }
		}
		public UIPlantData ThumbnailBoxPlant6
		{
			get { return getData<UIPlantData>("ThumbnailBoxPlant6"); }
			set { setData("ThumbnailBoxPlant6", value); }
		}
		public UIPlantData ThumbnailBoxPlant7
		{
			get { return getData<UIPlantData>("ThumbnailBoxPlant7"); }
			set { setData("ThumbnailBoxPlant7", value); }
		}
		public UIPlantData ThumbnailBoxPlant8
		{
			get { return getData<UIPlantData>("ThumbnailBoxPlant8"); }
			set { setData("ThumbnailBoxPlant8", value); }
		}
		public UIPlantData ThumbnailBoxPlant9
		{
			get { return getData<UIPlantData>("ThumbnailBoxPlant9"); }
			set { setData("ThumbnailBoxPlant9", value); }
		}
		public UIPlantData ThumbnailBoxPlant10
		{
			get { return getData<UIPlantData>("ThumbnailBoxPlant10"); }
			set { setData("ThumbnailBoxPlant10", value); }
		}
		public UIPlantData ThumbnailBoxPlant11
		{
			get { return getData<UIPlantData>("ThumbnailBoxPlant11"); }
			set { setData("ThumbnailBoxPlant11", value); }
		}
		/// <summary>
		/// The last schema entry. Any field added later needs both a dictionary entry in
		/// Initializer and a property like this one.
		/// </summary>
		public UIPlantData ThumbnailBoxPlant12
		{
			get { return getData<UIPlantData>("ThumbnailBoxPlant12"); }
			set { setData("ThumbnailBoxPlant12", value); }
		}

		/// <summary>
		/// Returns the cached instance, or refreshes the cache from the connector.
		/// pCreateIfNotExisting is forwarded to the connector's Get, and its default of true allows
		/// creation.
		/// </summary>
		public static PresentationPopupEffectConcentrationModel Get(bool pCreateIfNotExisting = true)
		{
			if (sConnector != null)
			{
				// There are three cases. If the cache is empty, it is filled from the connector.
				// If pCreateIfNotExisting is false, the connector is always asked again and its
				// answer overwrites the cache. If pCreateIfNotExisting is true and an object is
				// already cached, the connector is not contacted at all.
				if (sInstance == null || !pCreateIfNotExisting)
				{
					sInstance = sConnector.Get<PresentationPopupEffectConcentrationModel>(pCreateIfNotExisting);
				}
			}
			// Reached in every case, even when sConnector is null. Before Initializer has run,
			// sInstance is still null at that point.
			return sInstance;
		}

		/// <summary>
		/// Builds a new record through the connector. Unlike Get, it returns null rather than
		/// reading the cache when no connector is set.
		/// </summary>
		public static PresentationPopupEffectConcentrationModel Create()
		{
			if (sConnector == null)
			{
				return null;
			}
			// The result is not stored in sInstance, so a following Get(true) still returns the
			// previously cached object if there is one.
			return sConnector.Create<PresentationPopupEffectConcentrationModel>();
		}
	}
}
