/*
 * Wraps a popup's Mc string and three message texts as a typed model, kept under ROOT_KEY through
 * the AnimalDatabaseConnector handed to Initializer. These statics belong to this class alone, so
 * another model's Initializer does not set them. Until this Initializer runs, Keys, TableExists,
 * NotifyAll, Truncate and Clear throw NullReferenceException, and Get and Create return null.
 */
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationPopupHelpAnimalGrowthModel : Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, System.Type> sFields;

		public static readonly string ROOT_KEY="Presentation.PopupHelpAnimalGrowth";

		private static PresentationPopupHelpAnimalGrowthModel sInstance;

		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// Cleared so that a repeated initialization makes the next Get query the new
			// connector.
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary<string, System.Type>() {
				{ "Mc", typeof( string) },
				{ "Message1Text", typeof( string) },
				{ "Message2Text", typeof( string) },
				{ "Message3Text", typeof( string) },
			};

			sConnector.RegisterModel<PresentationPopupHelpAnimalGrowthModel>( ROOT_KEY, new string[1] );
		}

		#region Override Methods
		public override string RootIdentifier { get { return ROOT_KEY; } }
		#endregion

		public static ICollection Keys { get { return sConnector.GetKeys( ROOT_KEY ); } }

		public void Clear(bool pNotify)
		{
			// Removes this instance through the connector but leaves sInstance pointing at it, so
			// Get() with its default argument can still return this object afterwards.
			sConnector.Remove( this, pNotify );
		}

		public static bool TableExists { get { return sConnector.TableExists<PresentationPopupHelpAnimalGrowthModel>(); } }

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationPopupHelpAnimalGrowthModel>();
		}

		public static void Truncate(bool pNotify)
		{
			// sInstance is not reset here, so a later Get() with the default argument returns the
			// instance cached before truncation without asking the connector.
			sConnector.Truncate<PresentationPopupHelpAnimalGrowthModel>(pNotify);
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
		#endregion

		#region - Static Methods -
		public static PresentationPopupHelpAnimalGrowthModel Get( bool pCreateIfNotExisting=true )
		{
			if ( sConnector != null )
			{
				if ( sInstance == null || pCreateIfNotExisting == false )
					sInstance = sConnector.Get<PresentationPopupHelpAnimalGrowthModel>( pCreateIfNotExisting );
			}
			return sInstance;
		}

		public static PresentationPopupHelpAnimalGrowthModel Create()
		{
			// Without an Initializer call there is no connector, so null is returned instead of
			// throwing. The new model is not stored in sInstance, so Get keeps returning whatever
			// it cached before.
			if ( sConnector == null )
				return null;
			return sConnector.Create<PresentationPopupHelpAnimalGrowthModel>();
		}
		#endregion

	}
}
