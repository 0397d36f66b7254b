/*
 * Describes a general popup window model. It holds background and message strings in several size
 * variants, tutorial elements, DigitNum counters, an int rarity and thumbnail data objects, each
 * kept under a key in sFields and accessed through getData and setData. Initializer must run
 * before anything else: it stores the AnimalDatabaseConnector, builds the table and registers the
 * model under ROOT_KEY. Get hands out one cached instance, Create makes an uncached one, and the
 * remaining statics pass straight through to the connector.
 */
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationPopupWindowModel : Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, System.Type> sFields;

		public static readonly string ROOT_KEY="Presentation.PopupWindow";

		private static PresentationPopupWindowModel sInstance;

		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// Reset so the next Get asks the newly supplied connector rather than returning a
			// model cached under an earlier one.
			sInstance = null;
			sConnector = pConnector;
			// Each key is the exact string its property below passes to getData and setData, and
			// each listed type is that property's type. A repeated key throws ArgumentException
			// when Initializer runs.
			sFields = new Dictionary<string, System.Type>() {
				{ "Mc", typeof( string) },
				{ "BgSS", typeof( string) },
				{ "BgS", typeof( string) },
				{ "BgM", typeof( string) },
				{ "BgML", typeof( string) },
				{ "BgL", typeof( string) },
				{ "MessageL", typeof( string) },
				{ "MessageML", typeof( string) },
				{ "MessageML2", typeof( string) },
				{ "MessageML3", typeof( string) },
				{ "MessageML4", typeof( string) },
				{ "MessageM", typeof( string) },
				{ "MessageM2", typeof( string) },
				{ "MessageM3", typeof( string) },
				{ "MessageSS", typeof( string) },
				{ "MessageS", typeof( string) },
				{ "Window", typeof( string) },
				{ "TutorialArrow1", typeof( string) },
				{ "TutorialButton1", typeof( string) },
				{ "Magicberry1", typeof( DigitNum) },
				{ "Magicberry2", typeof( DigitNum) },
				{ "Magicberry3", typeof( DigitNum) },
				{ "Magicberry4", typeof( DigitNum) },
				{ "SalePercent", typeof( DigitNum) },
				{ "SaleTitle", typeof( string) },
				{ "LevelFollow", typeof( DigitNum) },
				{ "CharmCount1", typeof( DigitNum) },
				{ "CharmCount2", typeof( DigitNum) },
				{ "RarityFollow", typeof( int) },
				{ "ThumbnailAnimalFollow", typeof( UIAnimalData) },
				{ "ThumbnailDecoration", typeof( UIDecorationData) },
				{ "ThumbnailImage", typeof( UIEdenImageData) },
				{ "ThumbnailPlant", typeof( UIPlantData) },
				{ "ThumbnailCharm1", typeof( UIEdenImageData) },
				{ "ThumbnailCharm2", typeof( UIEdenImageData) },
			};

			// The second argument is a one-element array whose element is null; the key matches
			// RootIdentifier and Keys.
			sConnector.RegisterModel<PresentationPopupWindowModel>( ROOT_KEY, new string[1] );
		}

		#region Override Methods
		public override string RootIdentifier { get { return ROOT_KEY; } }
		#endregion

		/// <summary>
		/// Throws NullReferenceException if read before Initializer, since sConnector is still null
		/// then.
		/// </summary>
		public static ICollection Keys { get { return sConnector.GetKeys( ROOT_KEY ); } }

		public void Clear(bool pNotify)
		{
			// Removal goes through the connector, but sInstance is not cleared, so Get() with its
			// default argument may still return this object.
			sConnector.Remove( this, pNotify );
		}

		public static bool TableExists { get { return sConnector.TableExists<PresentationPopupWindowModel>(); } }

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationPopupWindowModel>();
		}

		public static void Truncate(bool pNotify)
		{
			// sInstance keeps the model cached before truncation, so Get() with the default
			// argument returns it without asking the connector.
			sConnector.Truncate<PresentationPopupWindowModel>(pNotify);
		}

		/// <summary>
		/// Exposes the shared static connector to the Model base class as a DatabaseConnector.
		/// </summary>
		protected override DatabaseConnector DBConnector { get { return sConnector; } }

		public override Dictionary<string, System.Type> Fields { get { return sFields; } }

		#region Fields
		public string Mc {
			get { return getData<string>( "Mc" ); }
			set { setData( "Mc", value ); }
		}
		/// <summary>
		/// Backgrounds come in five sizes, SS, S, M, ML and L, the same size suffixes the Message
		/// properties use.
		/// </summary>
		public string BgSS {
			get { return getData<string>( "BgSS" ); }
			set { setData( "BgSS", value ); }
		}
		public string BgS {
			get { return getData<string>( "BgS" ); }
			set { setData( "BgS", value ); }
		}
		public string BgM {
			get { return getData<string>( "BgM" ); }
			set { setData( "BgM", value ); }
		}
		public string BgML {
			get { return getData<string>( "BgML" ); }
			set { setData( "BgML", value ); }
		}
		public string BgL {
			get { return getData<string>( "BgL" ); }
			set { setData( "BgL", value ); }
		}
		public string MessageL {
			get { return getData<string>( "MessageL" ); }
			set { setData( "MessageL", value ); }
		}
		/// <summary>
		/// MessageML has numbered variants 2 to 4 and MessageM has variants 2 and 3; sizes L, SS
		/// and S have a single message each.
		/// </summary>
		public string MessageML {
			get { return getData<string>( "MessageML" ); }
			set { setData( "MessageML", value ); }
		}
		public string MessageML2 {
			get { return getData<string>( "MessageML2" ); }
			set { setData( "MessageML2", value ); }
		}
		public string MessageML3 {
			get { return getData<string>( "MessageML3" ); }
			set { setData( "MessageML3", value ); }
		}
		public string MessageML4 {
			get { return getData<string>( "MessageML4" ); }
			set { setData( "MessageML4", value ); }
		}
		public string MessageM {
			get { return getData<string>( "MessageM" ); }
			set { setData( "MessageM", value ); }
		}
		public string MessageM2 {
			get { return getData<string>( "MessageM2" ); }
			set { setData( "MessageM2", value ); }
		}
		public string MessageM3 {
			get { return getData<string>( "MessageM3" ); }
			set { setData( "MessageM3", value ); }
		}
		public string MessageSS {
			get { return getData<string>( "MessageSS" ); }
			set { setData( "MessageSS", value ); }
		}
		public string MessageS {
			get { return getData<string>( "MessageS" ); }
			set { setData( "MessageS", value ); }
		}
		public string Window {
			get { return getData<string>( "Window" ); }
			set { setData( "Window", value ); }
		}
		public string TutorialArrow1 {
			get { return getData<string>( "TutorialArrow1" ); }
			set { setData( "TutorialArrow1", value ); }
		}
		public string TutorialButton1 {
			get { return getData<string>( "TutorialButton1" ); }
			set { setData( "TutorialButton1", value ); }
		}
		/// <summary>
		/// Magicberry1 to Magicberry4, SalePercent, LevelFollow and both CharmCount values are
		/// DigitNum, read with getData&lt;DigitNum&gt; to match their sFields entries.
		/// </summary>
		public DigitNum Magicberry1 {
			get { return getData<DigitNum>( "Magicberry1" ); }
			set { setData( "Magicberry1", value ); }
		}
		public DigitNum Magicberry2 {
			get { return getData<DigitNum>( "Magicberry2" ); }
			set { setData( "Magicberry2", value ); }
		}
		public DigitNum Magicberry3 {
			get { return getData<DigitNum>( "Magicberry3" ); }
			set { setData( "Magicberry3", value ); }
		}
		public DigitNum Magicberry4 {
			get { return getData<DigitNum>( "Magicberry4" ); }
			set { setData( "Magicberry4", value ); }
		}
		public DigitNum SalePercent {
			get { return getData<DigitNum>( "SalePercent" ); }
			set { setData( "SalePercent", value ); }
		}
		public string SaleTitle {
			get { return getData<string>( "SaleTitle" ); }
			set { setData( "SaleTitle", value ); }
		}
		public DigitNum LevelFollow {
			get { return getData<DigitNum>( "LevelFollow" ); }
			set { setData( "LevelFollow", value ); }
		}
		public DigitNum CharmCount1 {
			get { return getData<DigitNum>( "CharmCount1" ); }
			set { setData( "CharmCount1", value ); }
		}
		public DigitNum CharmCount2 {
			get { return getData<DigitNum>( "CharmCount2" ); }
			set { setData( "CharmCount2", value ); }
		}
		/// <summary>
		/// RarityFollow is the single int field in this model.
		/// </summary>
		public int RarityFollow {
			get { return getData<int>( "RarityFollow" ); }
			set { setData( "RarityFollow", value ); }
		}
		public UIAnimalData ThumbnailAnimalFollow {
			get { return getData<UIAnimalData>( "ThumbnailAnimalFollow" ); }
			set { setData( "ThumbnailAnimalFollow", value ); }
		}
		public UIDecorationData ThumbnailDecoration {
			get { return getData<UIDecorationData>( "ThumbnailDecoration" ); }
			set { setData( "ThumbnailDecoration", value ); }
		}
		public UIEdenImageData ThumbnailImage {
			get { return getData<UIEdenImageData>( "ThumbnailImage" ); }
			set { setData( "ThumbnailImage", value ); }
		}
		public UIPlantData ThumbnailPlant {
			get { return getData<UIPlantData>( "ThumbnailPlant" ); }
			set { setData( "ThumbnailPlant", value ); }
		}
		/// <summary>
		/// ThumbnailImage and both charm thumbnails share UIEdenImageData, while the animal,
		/// decoration and plant thumbnails each use their own type.
		/// </summary>
		public UIEdenImageData ThumbnailCharm1 {
			get { return getData<UIEdenImageData>( "ThumbnailCharm1" ); }
			set { setData( "ThumbnailCharm1", value ); }
		}
		public UIEdenImageData ThumbnailCharm2 {
			get { return getData<UIEdenImageData>( "ThumbnailCharm2" ); }
			set { setData( "ThumbnailCharm2", value ); }
		}
		#endregion

		#region - Static Methods -
		public static PresentationPopupWindowModel Get( bool pCreateIfNotExisting=true )
		{
			if ( sConnector != null )
			{
				// With the default true, the connector is consulted only while nothing is cached.
				// Passing false forces a fresh lookup whose result replaces the cache.
				if ( sInstance == null || pCreateIfNotExisting == false )
					sInstance = sConnector.Get<PresentationPopupWindowModel>( pCreateIfNotExisting );
			}
			return sInstance;
		}

		public static PresentationPopupWindowModel Create()
		{
			// Returns null when Initializer has not run. The new model is not stored in sInstance,
			// so it is not what Get returns.
			if ( sConnector == null )
				return null;
			return sConnector.Create<PresentationPopupWindowModel>();
		}
		#endregion

	}
}
