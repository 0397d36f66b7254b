/// <summary>
/// Model - Presentation.PopupEffectGacha
/// DB connection management.
/// </summary>

using System;
using System.Collections;
using System.Collections.Generic;

using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// Model for the row under ROOT_KEY. All of its fields are strings.
	/// </summary>
	public class PresentationPopupEffectGachaModel : Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary< string, Type > sFields;
		private static PresentationPopupEffectGachaModel sInstance;
		
		public static readonly string ROOT_KEY = "Presentation.PopupEffectGacha";

		/// <summary>
		/// Initializer
		/// </summary>
		public static void Initializer( AnimalDatabaseConnector pConnector )
		{	
			// Reset so that Get fetches through the newly supplied connector rather than returning
			// an instance from before.
			sInstance = null;
			sConnector = pConnector;
			// A new dictionary per call. Add throws ArgumentException if a name repeats within one
			// call.
			sFields = new Dictionary< string, Type>();
			sFields.Add( "Effect", typeof( string ) );
			// Rare and normal variants are separate keys. Each must match its property's string
			// literal exactly.
			sFields.Add( "GetSuccessRareNameText", typeof( string ) );
			sFields.Add( "GetSuccessNameText", typeof( string ) );
			sFields.Add( "GetSuccessCloseButtonRare", typeof( string ) );
			sFields.Add( "GetSuccessCloseButton", typeof( string ) );
			// Registration follows the full field list. The array contains one null element.
			sConnector.RegisterModel<PresentationPopupEffectGachaModel>( ROOT_KEY, new string[1] );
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
				return sConnector.GetKeys( ROOT_KEY );
			}
		}

		/// <summary>
		/// Delete row from table.
		/// </summary>
		public void Clear( bool pNotify )
		{
			// sInstance stays cached after the row is removed.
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
				return sConnector.TableExists<PresentationPopupEffectGachaModel>();
			}
		}
		
		/// <summary>
		/// Notify that it has been updated to objects that hold this class's instance.
		/// </summary>
		public static void NotifyAll()
		{
			// Requires Initializer to have run first.
			sConnector.NotifyAll<PresentationPopupEffectGachaModel>();
		}
		
		/// <summary>
		/// Remove all data from table.
		/// </summary>
		/// <param name="pNotify"></param>
		public static void Truncate( bool pNotify )
		{
			sConnector.Truncate<PresentationPopupEffectGachaModel>( pNotify );
		}
#endregion
		/// <summary>
		/// Return DB's Connector.
		/// </summary>
		protected override DatabaseConnector DBConnector { get { return sConnector; } }

		/// <summary>
		/// Shared static table, not a copy. Edits here reach every instance.
		/// </summary>
		public override Dictionary<string, Type> Fields { get { return sFields; } }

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
		public string GetSuccessRareNameText
		{
			get
			{
				return this.getData<string>( "GetSuccessRareNameText" );
			}
			set
			{
				setData( "GetSuccessRareNameText", value );
			}
		}
		public string GetSuccessNameText
		{
			get
			{
				return this.getData<string>( "GetSuccessNameText" );
			}
			set
			{
				setData( "GetSuccessNameText", value );
			}
		}
		public string GetSuccessCloseButtonRare
		{
			get
			{
				return this.getData<string>( "GetSuccessCloseButtonRare" );
			}
			set
			{
				setData( "GetSuccessCloseButtonRare", value );
			}
		}
		public string GetSuccessCloseButton
		{
			get
			{
				return this.getData<string>( "GetSuccessCloseButton" );
			}
			set
			{
				setData( "GetSuccessCloseButton", value );
			}
		}

		/// <summary>
		/// Get a singleton model instance.
		/// </summary>
		/// <param name="pCreateIfNotExisting">If set true, creates instance if no data exists.</param>
		/// <returns>Instance / null if not exists</returns>
		public static PresentationPopupEffectGachaModel Get( bool pCreateIfNotExisting = true )
		{
			if( sConnector != null ){
				// Reuses the cache only when asked to create. A false argument forces a fresh
				// lookup that overwrites the cache.
				if( sInstance == null || !pCreateIfNotExisting ){
					sInstance = sConnector.Get<PresentationPopupEffectGachaModel>( pCreateIfNotExisting );
				}
			}
			return sInstance;
		}
		public static PresentationPopupEffectGachaModel Create()
		{
			// Without a connector, Create returns null. It never touches sInstance.
			if( sConnector == null ){ return null; }
			return sConnector.Create<PresentationPopupEffectGachaModel>();
		}
	}
}
