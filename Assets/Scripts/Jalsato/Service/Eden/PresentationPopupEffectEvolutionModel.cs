/// <summary>
/// Model - Presentation.PopupEffectEvolution
/// DB connection management.
/// </summary>

using System;
using System.Collections;
using System.Collections.Generic;

using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// Model for the row under ROOT_KEY. Each field name registered below must match the key its
	/// property passes to getData and setData.
	/// </summary>
	public class PresentationPopupEffectEvolutionModel : Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary< string, Type > sFields;
		private static PresentationPopupEffectEvolutionModel sInstance;
		
		public static readonly string ROOT_KEY = "Presentation.PopupEffectEvolution";

		/// <summary>
		/// Initializer
		/// </summary>
		public static void Initializer( AnimalDatabaseConnector pConnector )
		{	
			// Cleared so that Get queries the connector supplied here instead of reusing an
			// earlier instance.
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary< string, Type>();
			sFields.Add( "Effect", typeof( string ) );
			// The two Magicberry counts are int while the other fields are string. The
			// getData<int> calls in their properties rely on this type.
			sFields.Add( "MagicberrySpend", typeof( int ) );
			sFields.Add( "MagicberryStock", typeof( int ) );
			sFields.Add( "MagicberryWhite", typeof( string ) );
			sFields.Add( "Magicberry", typeof( string ) );
			// Called last, so the field table is complete at registration. The array holds a
			// single null entry.
			sConnector.RegisterModel<PresentationPopupEffectEvolutionModel>( ROOT_KEY, new string[1] );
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
				// Throws NullReferenceException if Initializer has not run.
				return sConnector.GetKeys( ROOT_KEY );
			}
		}

		/// <summary>
		/// Delete row from table.
		/// </summary>
		public void Clear( bool pNotify )
		{
			// Removes this row but keeps sInstance cached. Only Get( false ) re-queries the
			// connector.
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
				return sConnector.TableExists<PresentationPopupEffectEvolutionModel>();
			}
		}
		
		/// <summary>
		/// Notify that it has been updated to objects that hold this class's instance.
		/// </summary>
		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationPopupEffectEvolutionModel>();
		}
		
		/// <summary>
		/// Remove all data from table.
		/// </summary>
		/// <param name="pNotify"></param>
		public static void Truncate( bool pNotify )
		{
			sConnector.Truncate<PresentationPopupEffectEvolutionModel>( pNotify );
		}
#endregion
		/// <summary>
		/// Return DB's Connector.
		/// </summary>
		protected override DatabaseConnector DBConnector { get { return sConnector; } }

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
		public int MagicberrySpend
		{
			get
			{
				return this.getData<int>( "MagicberrySpend" );
			}
			set
			{
				setData( "MagicberrySpend", value );
			}
		}
		public int MagicberryStock
		{
			get
			{
				return this.getData<int>( "MagicberryStock" );
			}
			set
			{
				setData( "MagicberryStock", value );
			}
		}
		public string MagicberryWhite
		{
			get
			{
				return this.getData<string>( "MagicberryWhite" );
			}
			set
			{
				setData( "MagicberryWhite", value );
			}
		}
		public string Magicberry
		{
			get
			{
				return this.getData<string>( "Magicberry" );
			}
			set
			{
				setData( "Magicberry", value );
			}
		}

		/// <summary>
		/// Get a singleton model instance.
		/// </summary>
		/// <param name="pCreateIfNotExisting">If set true, creates instance if no data exists.</param>
		/// <returns>Instance / null if not exists</returns>
		public static PresentationPopupEffectEvolutionModel Get( bool pCreateIfNotExisting = true )
		{
			if( sConnector != null ){
				// With false the cache is always replaced by the connector's result. With true an
				// existing cache is returned untouched.
				if( sInstance == null || !pCreateIfNotExisting ){
					sInstance = sConnector.Get<PresentationPopupEffectEvolutionModel>( pCreateIfNotExisting );
				}
			}
			return sInstance;
		}
		public static PresentationPopupEffectEvolutionModel Create()
		{
			// Returns null before Initializer. The created object never updates sInstance.
			if( sConnector == null ){ return null; }
			return sConnector.Create<PresentationPopupEffectEvolutionModel>();
		}
	}
}
