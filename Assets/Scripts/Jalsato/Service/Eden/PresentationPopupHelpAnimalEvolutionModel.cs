/*
 * Holds one popup's data as a typed model, stored under ROOT_KEY through a shared
 * AnimalDatabaseConnector. Initializer must run first. It stores the connector, builds the table
 * of field names and types, and registers the model type. Before that, every member that
 * dereferences sConnector throws NullReferenceException, while Get and Create return null. Get
 * keeps one instance cached in sInstance, and each string property reads and writes its value
 * through getData and setData under a key listed in that table.
 */
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationPopupHelpAnimalEvolutionModel : Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, System.Type> sFields;

		public static readonly string ROOT_KEY="Presentation.PopupHelpAnimalEvolution";

		private static PresentationPopupHelpAnimalEvolutionModel sInstance;

		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// Dropping the cached instance first keeps Get from handing back a model obtained from
			// a connector passed to an earlier call.
			sInstance = null;
			sConnector = pConnector;
			// Each key here is the exact string its property below passes to getData and setData,
			// listed with that property's type; a repeated key makes this collection initializer
			// throw ArgumentException.
			sFields = new Dictionary<string, System.Type>() {
				{ "Mc", typeof( string) },
				{ "Message1Text", typeof( string) },
				{ "Message2Text", typeof( string) },
				{ "Message3Text", typeof( string) },
				{ "Message4Text", typeof( string) },
				{ "Message5Text", typeof( string) },
				{ "Message6Text", typeof( string) },
				{ "Message7Text", typeof( string) },
				{ "Message8Text", typeof( string) },
			};

			// ROOT_KEY is also what RootIdentifier returns and what Keys passes to GetKeys. The
			// second argument is a one-element array whose only element is null.
			sConnector.RegisterModel<PresentationPopupHelpAnimalEvolutionModel>( ROOT_KEY, new string[1] );
		}

		#region Override Methods
		public override string RootIdentifier { get { return ROOT_KEY; } }
		#endregion

		public static ICollection Keys { get { return sConnector.GetKeys( ROOT_KEY ); } }

		public void Clear(bool pNotify)
		{
			sConnector.Remove( this, pNotify );
		}

		public static bool TableExists { get { return sConnector.TableExists<PresentationPopupHelpAnimalEvolutionModel>(); } }

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationPopupHelpAnimalEvolutionModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationPopupHelpAnimalEvolutionModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector { get { return sConnector; } }

		public override Dictionary<string, System.Type> Fields { get { return sFields; } }

		#region Fields
		public string Mc {
			get { return getData<string>( "Mc" ); }
			set { setData( "Mc", value ); }
		}
		public string Message1Text {
			get { return getData<string>( "Message1Text" ); }
			set { setData( "Message1Text", value ); }
		}
		public string Message2Text {
			get { return getData<string>( "Message2Text" ); }
			set { setData( "Message2Text", value ); }
		}
		public string Message3Text {
			get { return getData<string>( "Message3Text" ); }
			set { setData( "Message3Text", value ); }
		}
		public string Message4Text {
			get { return getData<string>( "Message4Text" ); }
			set { setData( "Message4Text", value ); }
		}
		public string Message5Text {
			get { return getData<string>( "Message5Text" ); }
			set { setData( "Message5Text", value ); }
		}
		public string Message6Text {
			get { return getData<string>( "Message6Text" ); }
			set { setData( "Message6Text", value ); }
		}
		public string Message7Text {
			get { return getData<string>( "Message7Text" ); }
			set { setData( "Message7Text", value ); }
		}
		public string Message8Text {
			get { return getData<string>( "Message8Text" ); }
			set { setData( "Message8Text", value ); }
		}
		#endregion

		#region - Static Methods -
		public static PresentationPopupHelpAnimalEvolutionModel Get( bool pCreateIfNotExisting=true )
		{
			if ( sConnector != null )
			{
				// With the default true, the connector is asked only while nothing is cached. With
				// false, it is asked on every call and its result replaces the cache, even when a
				// model was already held.
				if ( sInstance == null || pCreateIfNotExisting == false )
					sInstance = sConnector.Get<PresentationPopupHelpAnimalEvolutionModel>( pCreateIfNotExisting );
			}
			return sInstance;
		}

		public static PresentationPopupHelpAnimalEvolutionModel Create()
		{
			if ( sConnector == null )
				return null;
			return sConnector.Create<PresentationPopupHelpAnimalEvolutionModel>();
		}
		#endregion

	}
}
