/*
 * Typed model for a gacha popup window holding two strings, Title and SaleButton, stored under
 * ROOT_KEY through the AnimalDatabaseConnector set in Initializer. Get keeps one instance cached,
 * and the other statics forward to the connector.
 */
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationPopupWindowGachaModel : Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, System.Type> sFields;

		public static readonly string ROOT_KEY="Presentation.PopupWindowGacha";

		private static PresentationPopupWindowGachaModel sInstance;

		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// Forgetting the cached model here means Get will query the connector just passed in.
			sInstance = null;
			sConnector = pConnector;
			// Only these two keys back the properties, and their names match the strings used in
			// Title and SaleButton.
			sFields = new Dictionary<string, System.Type>() {
				{ "Title", typeof( string) },
				{ "SaleButton", typeof( string) },
			};

			sConnector.RegisterModel<PresentationPopupWindowGachaModel>( ROOT_KEY, new string[1] );
		}

		#region Override Methods
		public override string RootIdentifier { get { return ROOT_KEY; } }
		#endregion

		public static ICollection Keys { get { return sConnector.GetKeys( ROOT_KEY ); } }

		public void Clear(bool pNotify)
		{
			sConnector.Remove( this, pNotify );
		}

		public static bool TableExists { get { return sConnector.TableExists<PresentationPopupWindowGachaModel>(); } }

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationPopupWindowGachaModel>();
		}

		public static void Truncate(bool pNotify)
		{
			// Leaves sInstance untouched, so Get() with the default argument still returns the
			// previously cached model after the table is truncated.
			sConnector.Truncate<PresentationPopupWindowGachaModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector { get { return sConnector; } }

		public override Dictionary<string, System.Type> Fields { get { return sFields; } }

		#region Fields
		public string Title {
			get { return getData<string>( "Title" ); }
			set { setData( "Title", value ); }
		}
		public string SaleButton {
			get { return getData<string>( "SaleButton" ); }
			set { setData( "SaleButton", value ); }
		}
		#endregion

		#region - Static Methods -
		public static PresentationPopupWindowGachaModel Get( bool pCreateIfNotExisting=true )
		{
			if ( sConnector != null )
			{
				// Re-queries only when nothing is cached or when called with false; in either case
				// the connector's result overwrites the cache.
				if ( sInstance == null || pCreateIfNotExisting == false )
					sInstance = sConnector.Get<PresentationPopupWindowGachaModel>( pCreateIfNotExisting );
			}
			return sInstance;
		}

		public static PresentationPopupWindowGachaModel Create()
		{
			if ( sConnector == null )
				return null;
			return sConnector.Create<PresentationPopupWindowGachaModel>();
		}
		#endregion

	}
}
