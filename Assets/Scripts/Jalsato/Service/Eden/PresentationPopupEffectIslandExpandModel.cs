/// <summary>
/// Model - Presentation.PopupEffectIslandExpand
/// DB connection management.
/// </summary>

using System;
using System.Collections;
using System.Collections.Generic;

using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationPopupEffectIslandExpandModel : Model
	{
		/// <summary>
		/// Shared connector; Get and Create check it for null, while the other static members and
		/// Clear use it directly and throw if Initializer has not run.
		/// </summary>
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary< string, Type > sFields;
		private static PresentationPopupEffectIslandExpandModel sInstance;
		
		/// <summary>
		/// Used for registration, RootIdentifier and Keys alike.
		/// </summary>
		public static readonly string ROOT_KEY = "Presentation.PopupEffectIslandExpand";

		/// <summary>
		/// Initializer
		/// </summary>
		public static void Initializer( AnimalDatabaseConnector pConnector )
		{	
			// Clearing the cache before switching connectors keeps Get from returning an object
			// tied to a previous connector.
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary< string, Type>();
			// Ten string keys, Message1 to Message10; the dictionary is rebuilt on each call, so
			// repeated initialization does not raise Dictionary.Add's duplicate-key error.
			sFields.Add( "Message1", typeof( string ) );
			sFields.Add( "Message2", typeof( string ) );
			sFields.Add( "Message3", typeof( string ) );
			sFields.Add( "Message4", typeof( string ) );
			sFields.Add( "Message5", typeof( string ) );
			sFields.Add( "Message6", typeof( string ) );
			sFields.Add( "Message7", typeof( string ) );
			sFields.Add( "Message8", typeof( string ) );
			sFields.Add( "Message9", typeof( string ) );
			sFields.Add( "Message10", typeof( string ) );
			// Registration comes after all ten fields are added; the array passed has one null
			// element.
			sConnector.RegisterModel<PresentationPopupEffectIslandExpandModel>( ROOT_KEY, new string[1] );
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
				// The key list comes from the connector each time it is read.
				return sConnector.GetKeys( ROOT_KEY );
			}
		}

		/// <summary>
		/// Delete row from table.
		/// </summary>
		public void Clear( bool pNotify )
		{
			// Removes this row but does not reset sInstance, so Get(true) keeps returning this
			// object until Get(false) or Initializer refreshes it.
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
				return sConnector.TableExists<PresentationPopupEffectIslandExpandModel>();
			}
		}
		
		/// <summary>
		/// Notify that it has been updated to objects that hold this class's instance.
		/// </summary>
		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationPopupEffectIslandExpandModel>();
		}
		
		/// <summary>
		/// Remove all data from table.
		/// </summary>
		/// <param name="pNotify"></param>
		public static void Truncate( bool pNotify )
		{
			sConnector.Truncate<PresentationPopupEffectIslandExpandModel>( pNotify );
		}
#endregion
		/// <summary>
		/// Return DB's Connector.
		/// </summary>
		protected override DatabaseConnector DBConnector { get { return sConnector; } }

		/// <summary>
		/// One static dictionary shared by every instance.
		/// </summary>
		public override Dictionary<string, Type> Fields { get { return sFields; } }

		/// <summary>
		/// Each Message property uses its own key with string, matching its sFields entry.
		/// </summary>
		public string Message1
		{
			get
			{
				return this.getData<string>( "Message1" );
			}
			set
			{
				setData( "Message1", value );
			}
		}
		public string Message2
		{
			get
			{
				return this.getData<string>( "Message2" );
			}
			set
			{
				setData( "Message2", value );
			}
		}
		public string Message3
		{
			get
			{
				return this.getData<string>( "Message3" );
			}
			set
			{
				setData( "Message3", value );
			}
		}
		public string Message4
		{
			get
			{
				return this.getData<string>( "Message4" );
			}
			set
			{
				setData( "Message4", value );
			}
		}
		public string Message5
		{
			get
			{
				return this.getData<string>( "Message5" );
			}
			set
			{
				setData( "Message5", value );
			}
		}
		public string Message6
		{
			get
			{
				return this.getData<string>( "Message6" );
			}
			set
			{
				setData( "Message6", value );
			}
		}
		public string Message7
		{
			get
			{
				return this.getData<string>( "Message7" );
			}
			set
			{
				setData( "Message7", value );
			}
		}
		public string Message8
		{
			get
			{
				return this.getData<string>( "Message8" );
			}
			set
			{
				setData( "Message8", value );
			}
		}
		public string Message9
		{
			get
			{
				return this.getData<string>( "Message9" );
			}
			set
			{
				setData( "Message9", value );
			}
		}
		/// <summary>
		/// The highest suffix is 10; adding Message11 would need both an sFields entry and a
		/// property like this one.
		/// </summary>
		public string Message10
		{
			get
			{
				return this.getData<string>( "Message10" );
			}
			set
			{
				setData( "Message10", value );
			}
		}

		/// <summary>
		/// Get a singleton model instance.
		/// </summary>
		/// <param name="pCreateIfNotExisting">If set true, creates instance if no data exists.</param>
		/// <returns>Instance / null if not exists</returns>
		public static PresentationPopupEffectIslandExpandModel Get( bool pCreateIfNotExisting = true )
		{
			if( sConnector != null ){
				// A cached object is reused only when true is passed; false always queries the
				// connector and stores its result, null included, so the next Get(true) fetches
				// again.
				if( sInstance == null || !pCreateIfNotExisting ){
					sInstance = sConnector.Get<PresentationPopupEffectIslandExpandModel>( pCreateIfNotExisting );
				}
			}
			return sInstance;
		}
		/// <summary>
		/// Returns a new object from the connector without touching sInstance, or null when there
		/// is no connector.
		/// </summary>
		public static PresentationPopupEffectIslandExpandModel Create()
		{
			if( sConnector == null ){ return null; }
			return sConnector.Create<PresentationPopupEffectIslandExpandModel>();
		}
	}
}
