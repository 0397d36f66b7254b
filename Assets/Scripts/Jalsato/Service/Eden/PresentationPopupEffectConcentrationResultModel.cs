/// <summary>
/// Model - Presentation.PopupEffectConcentrationResult
/// DB connection management.
/// </summary>

using System;
using System.Collections;
using System.Collections.Generic;

using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationPopupEffectConcentrationResultModel : Model
	{
		/// <summary>
		/// Connector shared by every instance and static member; only Initializer sets it. Get and
		/// Create check it for null, but Keys, TableExists, NotifyAll, Truncate and Clear call it
		/// directly and so throw NullReferenceException if Initializer has not run.
		/// </summary>
		private static AnimalDatabaseConnector sConnector;
		/// <summary>
		/// Maps each field key to its type for the whole class; instances reach it through the
		/// Fields override, so every instance sees the same dictionary.
		/// </summary>
		private static Dictionary< string, Type > sFields;
		/// <summary>
		/// Cache filled by Get; Create never writes to it.
		/// </summary>
		private static PresentationPopupEffectConcentrationResultModel sInstance;
		
		/// <summary>
		/// The one key used for registration, for RootIdentifier and for the Keys lookup, so the
		/// three always agree.
		/// </summary>
		public static readonly string ROOT_KEY = "Presentation.PopupEffectConcentrationResult";

		/// <summary>
		/// Initializer
		/// </summary>
		public static void Initializer( AnimalDatabaseConnector pConnector )
		{	
			// The cache is dropped first so that, after a second Initializer call with another
			// connector, Get asks the new connector instead of handing back an object from the old
			// one.
			sInstance = null;
			sConnector = pConnector;
			// A fresh dictionary each call, so running Initializer again does not hit the
			// ArgumentException that Dictionary.Add raises for a key already present; a repeated
			// name inside one call would still throw.
			sFields = new Dictionary< string, Type>();
			// Most keys come in groups of six with suffixes 1 to 6: AnimalIcon,
			// ThumbnailTreasureDecoration, ThumbnailTreasureImage, ThumbnailTreasurePlant,
			// Treasure, TreasureBox and TreasureBoxOpened, with ResultMessage and Effect as single
			// keys.
			sFields.Add( "AnimalIcon1", typeof( bool ) );
			sFields.Add( "AnimalIcon2", typeof( bool ) );
			sFields.Add( "AnimalIcon3", typeof( bool ) );
			sFields.Add( "AnimalIcon4", typeof( bool ) );
			sFields.Add( "AnimalIcon5", typeof( bool ) );
			sFields.Add( "AnimalIcon6", typeof( bool ) );
			sFields.Add( "ResultMessage", typeof( string ) );
			// The Decoration, Image and Plant groups use the types UIDecorationData,
			// UIEdenImageData and UIPlantData, so getData and setData for those keys carry these
			// objects rather than strings.
			sFields.Add( "ThumbnailTreasureDecoration1", typeof( UIDecorationData ) );
			sFields.Add( "ThumbnailTreasureDecoration2", typeof( UIDecorationData ) );
			sFields.Add( "ThumbnailTreasureDecoration3", typeof( UIDecorationData ) );
			sFields.Add( "ThumbnailTreasureDecoration4", typeof( UIDecorationData ) );
			sFields.Add( "ThumbnailTreasureDecoration5", typeof( UIDecorationData ) );
			sFields.Add( "ThumbnailTreasureDecoration6", typeof( UIDecorationData ) );
			sFields.Add( "ThumbnailTreasureImage1", typeof( UIEdenImageData ) );
			sFields.Add( "ThumbnailTreasureImage2", typeof( UIEdenImageData ) );
			sFields.Add( "ThumbnailTreasureImage3", typeof( UIEdenImageData ) );
			sFields.Add( "ThumbnailTreasureImage4", typeof( UIEdenImageData ) );
			sFields.Add( "ThumbnailTreasureImage5", typeof( UIEdenImageData ) );
			sFields.Add( "ThumbnailTreasureImage6", typeof( UIEdenImageData ) );
			sFields.Add( "ThumbnailTreasurePlant1", typeof( UIPlantData ) );
			sFields.Add( "ThumbnailTreasurePlant2", typeof( UIPlantData ) );
			sFields.Add( "ThumbnailTreasurePlant3", typeof( UIPlantData ) );
			sFields.Add( "ThumbnailTreasurePlant4", typeof( UIPlantData ) );
			sFields.Add( "ThumbnailTreasurePlant5", typeof( UIPlantData ) );
			sFields.Add( "ThumbnailTreasurePlant6", typeof( UIPlantData ) );
			sFields.Add( "Treasure1", typeof( string ) );
			sFields.Add( "Treasure2", typeof( string ) );
			sFields.Add( "Treasure3", typeof( string ) );
			sFields.Add( "Treasure4", typeof( string ) );
			sFields.Add( "Treasure5", typeof( string ) );
			sFields.Add( "Treasure6", typeof( string ) );
			sFields.Add( "TreasureBox1", typeof( string ) );
			sFields.Add( "TreasureBox2", typeof( string ) );
			sFields.Add( "TreasureBox3", typeof( string ) );
			sFields.Add( "TreasureBox4", typeof( string ) );
			sFields.Add( "TreasureBox5", typeof( string ) );
			sFields.Add( "TreasureBox6", typeof( string ) );
			sFields.Add( "TreasureBoxOpened1", typeof( string ) );
			sFields.Add( "TreasureBoxOpened2", typeof( string ) );
			sFields.Add( "TreasureBoxOpened3", typeof( string ) );
			sFields.Add( "TreasureBoxOpened4", typeof( string ) );
			sFields.Add( "TreasureBoxOpened5", typeof( string ) );
			// Effect is added last, on the same line as TreasureBoxOpened6, which makes 44 entries
			// in all: 7 groups of 6 plus ResultMessage and Effect.
			sFields.Add( "TreasureBoxOpened6", typeof( string ) );			sFields.Add( "Effect", typeof( string ) );
			// Registration runs only after every field is in sFields; the second argument is a new
			// one-element array whose single element is null.
			sConnector.RegisterModel<PresentationPopupEffectConcentrationResultModel>( ROOT_KEY, new string[1] );
		}

		/// <summary>
		/// Return Model class's root identifier.
		/// </summary>
		public override string RootIdentifier { get { return ROOT_KEY; } }

		/// <summary>
		/// Fields Keys
		/// </summary>
		public static ICollection Keys
		{
			get
			{
				// Returns whatever the connector holds under ROOT_KEY; no local copy is kept.
				return sConnector.GetKeys( ROOT_KEY );
			}
		}

		/// <summary>
		/// Delete row from table.
		/// </summary>
		public void Clear( bool pNotify )
		{
			// Removes this object's row through the connector, passing pNotify on unchanged.
			// sInstance is not reset, so a later Get(true) still returns this same object, while
			// Get(false) asks the connector again.
			sConnector.Remove( this, pNotify );
		}

		#region Common methods.

		/// <summary>
		/// Test - table exists?
		/// </summary>
		/// <returns>Exists<c>true</c></returns>
		/// <returns>false<c>false</c></returns>
		public static bool TableExists
		{
			get
			{
				// The lookup is by the model's type, not by ROOT_KEY.
				return sConnector.TableExists<PresentationPopupEffectConcentrationResultModel>();
			}
		}
		
		/// <summary>
		/// Notify that it has been updated to objects that hold this class's instance.
		/// </summary>
		public static void NotifyAll()
		{
			// Notification is passed to the connector for this model type; nothing happens here
			// beyond that call.
			sConnector.NotifyAll<PresentationPopupEffectConcentrationResultModel>();
		}
		
		/// <summary>
		/// Remove all data from table.
		/// </summary>
		/// <param name="pNotify"></param>
		public static void Truncate( bool pNotify )
		{
			// Empties the table through the connector. Like Clear, it leaves sInstance as it is,
			// so only Get(false) or a new Initializer call refreshes the cache.
			sConnector.Truncate<PresentationPopupEffectConcentrationResultModel>( pNotify );
		}
#endregion
		/// <summary>
		/// Return DB's Connector.
		/// </summary>
		protected override DatabaseConnector DBConnector { get { return sConnector; } }

		/// <summary>
		/// Returns the shared static dictionary itself, so a change made through one instance's
		/// Fields is seen by all instances.
		/// </summary>
		public override Dictionary<string, Type> Fields { get { return sFields; } }

		/// <summary>
		/// Each property below passes its own key string to getData and setData, and uses the type
		/// that Initializer registered for it; renaming a property's key means changing the sFields
		/// entry as well.
		/// </summary>
		public bool AnimalIcon1
		{
			get
			{
				// getData is called with bool, which matches typeof(bool) in sFields for
				// AnimalIcon1 to AnimalIcon6.
				return this.getData<bool>( "AnimalIcon1" );
			}
			set
			{
				setData( "AnimalIcon1", value );
			}
		}
		public bool AnimalIcon2
		{
			get
			{
				return this.getData<bool>( "AnimalIcon2" );
			}
			set
			{
				setData( "AnimalIcon2", value );
			}
		}
		public bool AnimalIcon3
		{
			get
			{
				return this.getData<bool>( "AnimalIcon3" );
			}
			set
			{
				setData( "AnimalIcon3", value );
			}
		}
		public bool AnimalIcon4
		{
			get
			{
				return this.getData<bool>( "AnimalIcon4" );
			}
			set
			{
				setData( "AnimalIcon4", value );
			}
		}
		public bool AnimalIcon5
		{
			get
			{
				return this.getData<bool>( "AnimalIcon5" );
			}
			set
			{
				setData( "AnimalIcon5", value );
			}
		}
		public bool AnimalIcon6
		{
			get
			{
				return this.getData<bool>( "AnimalIcon6" );
			}
			set
			{
				setData( "AnimalIcon6", value );
			}
		}
		/// <summary>
		/// The only single text key in the table apart from Effect.
		/// </summary>
		public string ResultMessage
		{
			get
			{
				return this.getData<string>( "ResultMessage" );
			}
			set
			{
				setData( "ResultMessage", value );
			}
		}
		/// <summary>
		/// Typed as UIDecorationData in both the getter and sFields, so the generic argument and
		/// the registered type stay the same.
		/// </summary>
		public UIDecorationData ThumbnailTreasureDecoration1
		{
			get
			{
				return this.getData<UIDecorationData>( "ThumbnailTreasureDecoration1" );
			}
			set
			{
				setData( "ThumbnailTreasureDecoration1", value );
			}
		}
		public UIDecorationData ThumbnailTreasureDecoration2
		{
			get
			{
				return this.getData<UIDecorationData>( "ThumbnailTreasureDecoration2" );
			}
			set
			{
				setData( "ThumbnailTreasureDecoration2", value );
			}
		}
		public UIDecorationData ThumbnailTreasureDecoration3
		{
			get
			{
				return this.getData<UIDecorationData>( "ThumbnailTreasureDecoration3" );
			}
			set
			{
				setData( "ThumbnailTreasureDecoration3", value );
			}
		}
		public UIDecorationData ThumbnailTreasureDecoration4
		{
			get
			{
				return this.getData<UIDecorationData>( "ThumbnailTreasureDecoration4" );
			}
			set
			{
				setData( "ThumbnailTreasureDecoration4", value );
			}
		}
		public UIDecorationData ThumbnailTreasureDecoration5
		{
			get
			{
				return this.getData<UIDecorationData>( "ThumbnailTreasureDecoration5" );
			}
			set
			{
				setData( "ThumbnailTreasureDecoration5", value );
			}
		}
		public UIDecorationData ThumbnailTreasureDecoration6
		{
			get
			{
				return this.getData<UIDecorationData>( "ThumbnailTreasureDecoration6" );
			}
			set
			{
				setData( "ThumbnailTreasureDecoration6", value );
			}
		}
		/// <summary>
		/// UIEdenImageData in both places, like its sFields entry.
		/// </summary>
		public UIEdenImageData ThumbnailTreasureImage1
		{
			get
			{
				return this.getData<UIEdenImageData>( "ThumbnailTreasureImage1" );
			}
			set
			{
				setData( "ThumbnailTreasureImage1", value );
			}
		}
		public UIEdenImageData ThumbnailTreasureImage2
		{
			get
			{
				return this.getData<UIEdenImageData>( "ThumbnailTreasureImage2" );
			}
			set
			{
				setData( "ThumbnailTreasureImage2", value );
			}
		}
		public UIEdenImageData ThumbnailTreasureImage3
		{
			get
			{
				return this.getData<UIEdenImageData>( "ThumbnailTreasureImage3" );
			}
			set
			{
				setData( "ThumbnailTreasureImage3", value );
			}
		}
		public UIEdenImageData ThumbnailTreasureImage4
		{
			get
			{
				return this.getData<UIEdenImageData>( "ThumbnailTreasureImage4" );
			}
			set
			{
				setData( "ThumbnailTreasureImage4", value );
			}
		}
		public UIEdenImageData ThumbnailTreasureImage5
		{
			get
			{
				return this.getData<UIEdenImageData>( "ThumbnailTreasureImage5" );
			}
			set
			{
				setData( "ThumbnailTreasureImage5", value );
			}
		}
		public UIEdenImageData ThumbnailTreasureImage6
		{
			get
			{
				return this.getData<UIEdenImageData>( "ThumbnailTreasureImage6" );
			}
			set
			{
				setData( "ThumbnailTreasureImage6", value );
			}
		}
		/// <summary>
		/// UIPlantData, matching the sFields entries for ThumbnailTreasurePlant1 to
		/// ThumbnailTreasurePlant6.
		/// </summary>
		public UIPlantData ThumbnailTreasurePlant1
		{
			get
			{
				return this.getData<UIPlantData>( "ThumbnailTreasurePlant1" );
			}
			set
			{
				setData( "ThumbnailTreasurePlant1", value );
			}
		}
		public UIPlantData ThumbnailTreasurePlant2
		{
			get
			{
				return this.getData<UIPlantData>( "ThumbnailTreasurePlant2" );
			}
			set
			{
				setData( "ThumbnailTreasurePlant2", value );
			}
		}
		public UIPlantData ThumbnailTreasurePlant3
		{
			get
			{
				return this.getData<UIPlantData>( "ThumbnailTreasurePlant3" );
			}
			set
			{
				setData( "ThumbnailTreasurePlant3", value );
			}
		}
		public UIPlantData ThumbnailTreasurePlant4
		{
			get
			{
				return this.getData<UIPlantData>( "ThumbnailTreasurePlant4" );
			}
			set
			{
				setData( "ThumbnailTreasurePlant4", value );
			}
		}
		public UIPlantData ThumbnailTreasurePlant5
		{
			get
			{
				return this.getData<UIPlantData>( "ThumbnailTreasurePlant5" );
			}
			set
			{
				setData( "ThumbnailTreasurePlant5", value );
			}
		}
		public UIPlantData ThumbnailTreasurePlant6
		{
			get
			{
				return this.getData<UIPlantData>( "ThumbnailTreasurePlant6" );
			}
			set
			{
				setData( "ThumbnailTreasurePlant6", value );
			}
		}
		/// <summary>
		/// Treasure1 to Treasure6 are plain strings in sFields.
		/// </summary>
		public string Treasure1
		{
			get
			{
				return this.getData<string>( "Treasure1" );
			}
			set
			{
				setData( "Treasure1", value );
			}
		}
		public string Treasure2
		{
			get
			{
				return this.getData<string>( "Treasure2" );
			}
			set
			{
				setData( "Treasure2", value );
			}
		}
		public string Treasure3
		{
			get
			{
				return this.getData<string>( "Treasure3" );
			}
			set
			{
				setData( "Treasure3", value );
			}
		}
		public string Treasure4
		{
			get
			{
				return this.getData<string>( "Treasure4" );
			}
			set
			{
				setData( "Treasure4", value );
			}
		}
		public string Treasure5
		{
			get
			{
				return this.getData<string>( "Treasure5" );
			}
			set
			{
				setData( "Treasure5", value );
			}
		}
		public string Treasure6
		{
			get
			{
				return this.getData<string>( "Treasure6" );
			}
			set
			{
				setData( "Treasure6", value );
			}
		}
		/// <summary>
		/// TreasureBox1 to TreasureBox6 are string keys, kept apart from the TreasureBoxOpened
		/// group.
		/// </summary>
		public string TreasureBox1
		{
			get
			{
				return this.getData<string>( "TreasureBox1" );
			}
			set
			{
				setData( "TreasureBox1", value );
			}
		}
		public string TreasureBox2
		{
			get
			{
				return this.getData<string>( "TreasureBox2" );
			}
			set
			{
				setData( "TreasureBox2", value );
			}
		}
		public string TreasureBox3
		{
			get
			{
				return this.getData<string>( "TreasureBox3" );
			}
			set
			{
				setData( "TreasureBox3", value );
			}
		}
		public string TreasureBox4
		{
			get
			{
				return this.getData<string>( "TreasureBox4" );
			}
			set
			{
				setData( "TreasureBox4", value );
			}
		}
		public string TreasureBox5
		{
			get
			{
				return this.getData<string>( "TreasureBox5" );
			}
			set
			{
				setData( "TreasureBox5", value );
			}
		}
		public string TreasureBox6
		{
			get
			{
				return this.getData<string>( "TreasureBox6" );
			}
			set
			{
				setData( "TreasureBox6", value );
			}
		}
		/// <summary>
		/// A separate string group from TreasureBox; each suffix 1 to 6 has its own entry.
		/// </summary>
		public string TreasureBoxOpened1
		{
			get
			{
				return this.getData<string>( "TreasureBoxOpened1" );
			}
			set
			{
				setData( "TreasureBoxOpened1", value );
			}
		}
		public string TreasureBoxOpened2
		{
			get
			{
				return this.getData<string>( "TreasureBoxOpened2" );
			}
			set
			{
				setData( "TreasureBoxOpened2", value );
			}
		}
		public string TreasureBoxOpened3
		{
			get
			{
				return this.getData<string>( "TreasureBoxOpened3" );
			}
			set
			{
				setData( "TreasureBoxOpened3", value );
			}
		}
		public string TreasureBoxOpened4
		{
			get
			{
				return this.getData<string>( "TreasureBoxOpened4" );
			}
			set
			{
				setData( "TreasureBoxOpened4", value );
			}
		}
		public string TreasureBoxOpened5
		{
			get
			{
				return this.getData<string>( "TreasureBoxOpened5" );
			}
			set
			{
				setData( "TreasureBoxOpened5", value );
			}
		}
		public string TreasureBoxOpened6
		{
			get
			{
				return this.getData<string>( "TreasureBoxOpened6" );
			}
			set
			{
				setData( "TreasureBoxOpened6", value );
			}
		}
		/// <summary>
		/// Effect is the last key Initializer adds; it works like any other string field.
		/// </summary>
		public string Effect
		{
			get
			{
				return this.getData<string>( "Effect" );
			}
			set
			{
				setData( "Effect", value );
			}
		}

		/// <summary>
		/// Get a singleton model instance.
		/// </summary>
		/// <param name="pCreateIfNotExisting">If set true, creates instance if no data exists.</param>
		/// <returns>Instance / null if not exists</returns>
		public static PresentationPopupEffectConcentrationResultModel Get( bool pCreateIfNotExisting = true )
		{
			// Without a connector, nothing is looked up and the current sInstance is returned,
			// which is null after Initializer and stays null before it runs.
			if( sConnector != null ){
				// Case trace: with a cached object and true, the cache is returned and the
				// connector is not called. With false, the connector is always asked and the cache
				// is overwritten, even with null; so Get(false) with no row clears the cache, and
				// the next Get(true) asks the connector again, passing true.
				if( sInstance == null || !pCreateIfNotExisting ){
					sInstance = sConnector.Get<PresentationPopupEffectConcentrationResultModel>( pCreateIfNotExisting );
				}
			}
			// With true, this is the object cached earlier or just fetched; with false, it is
			// whatever the connector returned.
			return sInstance;
		}
		/// <summary>
		/// Unlike Get, Create neither reads nor writes sInstance, so the new object does not become
		/// the cached one.
		/// </summary>
		public static PresentationPopupEffectConcentrationResultModel Create()
		{
			// Returns null rather than throwing when Initializer has not supplied a connector.
			if( sConnector == null ){ return null; }
			return sConnector.Create<PresentationPopupEffectConcentrationResultModel>();
		}
	}
}
