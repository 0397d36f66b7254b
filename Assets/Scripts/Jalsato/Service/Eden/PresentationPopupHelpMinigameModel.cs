/*
 * Backs a paged help popup for a minigame. It holds fourteen message texts, fourteen paging
 * strings, six next-button flags and an Mc string, each read and written through getData and
 * setData under the name listed in sFields. Initializer wires the static AnimalDatabaseConnector
 * and registers the model under ROOT_KEY. The static helpers then forward to that connector, and
 * Get keeps one instance cached. Unlike the other popup models shown, Truncate here also drops
 * that cached instance.
 */
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationPopupHelpMinigameModel : Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, System.Type> sFields;

		public static readonly string ROOT_KEY="Presentation.PopupHelpMinigame";

		private static PresentationPopupHelpMinigameModel sInstance;

		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// Reset before the connector is swapped, so Get cannot return a model obtained from a
			// previous connector.
			sInstance = null;
			sConnector = pConnector;
			// Keys are the exact strings used by the properties below, and each type is the one
			// that property passes to getData: string for the Mc, Message and Paging entries, bool
			// for the NextButton entries. A repeated key throws ArgumentException when this
			// initializer runs.
			sFields = new Dictionary<string, System.Type>() {
				{ "Mc", typeof( string) },
				{ "Message10Text", typeof( string) },
				{ "Message11Text", typeof( string) },
				{ "Message12Text", typeof( string) },
				{ "Message13Text", typeof( string) },
				{ "Message14Text", typeof( string) },
				{ "Message1Text", typeof( string) },
				{ "Message2Text", typeof( string) },
				{ "Message3Text", typeof( string) },
				{ "Message4Text", typeof( string) },
				{ "Message5Text", typeof( string) },
				{ "Message6Text", typeof( string) },
				{ "Message7Text", typeof( string) },
				{ "Message8Text", typeof( string) },
				{ "Message9Text", typeof( string) },
				{ "NextButtonP11", typeof( bool) },
				{ "NextButtonP12", typeof( bool) },
				{ "NextButtonP13", typeof( bool) },
				{ "NextButtonP5", typeof( bool) },
				{ "NextButtonP8", typeof( bool) },
				{ "NextButton", typeof( bool) },
				{ "Paging10", typeof( string) },
				{ "Paging11", typeof( string) },
				{ "Paging12", typeof( string) },
				{ "Paging13", typeof( string) },
				{ "Paging14", typeof( string) },
				{ "Paging1", typeof( string) },
				{ "Paging2", typeof( string) },
				{ "Paging3", typeof( string) },
				{ "Paging4", typeof( string) },
				{ "Paging5", typeof( string) },
				{ "Paging6", typeof( string) },
				{ "Paging7", typeof( string) },
				{ "Paging8", typeof( string) },
				{ "Paging9", typeof( string) },
			};

			// Registration uses the same ROOT_KEY that RootIdentifier and Keys use. The
			// one-element array holds a single null.
			sConnector.RegisterModel<PresentationPopupHelpMinigameModel>( ROOT_KEY, new string[1] );
		}

		#region Override Methods
		public override string RootIdentifier { get { return ROOT_KEY; } }
		#endregion

		/// <summary>
		/// Non-generic ICollection, so the connector's keys under ROOT_KEY come back as objects;
		/// reading this before Initializer throws NullReferenceException.
		/// </summary>
		public static ICollection Keys { get { return sConnector.GetKeys( ROOT_KEY ); } }

		public void Clear(bool pNotify)
		{
			// The connector removes this object, but sInstance may still reference it, so Get()
			// with the default argument can return it again.
			sConnector.Remove( this, pNotify );
		}

		public static bool TableExists { get { return sConnector.TableExists<PresentationPopupHelpMinigameModel>(); } }

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationPopupHelpMinigameModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationPopupHelpMinigameModel>(pNotify);
			// Clearing the cache after truncating makes the next Get() with the default argument
			// ask the connector again, instead of returning the model that existed before the
			// table was emptied.
			sInstance = null;
		}

		/// <summary>
		/// Hands the Model base class the same static connector, typed as its DatabaseConnector
		/// base.
		/// </summary>
		protected override DatabaseConnector DBConnector { get { return sConnector; } }

		public override Dictionary<string, System.Type> Fields { get { return sFields; } }

		#region Fields
		public string Mc {
			get { return getData<string>( "Mc" ); }
			set { setData( "Mc", value ); }
		}
		public string Message10Text {
			get { return getData<string>( "Message10Text" ); }
			set { setData( "Message10Text", value ); }
		}
		public string Message11Text {
			get { return getData<string>( "Message11Text" ); }
			set { setData( "Message11Text", value ); }
		}
		public string Message12Text {
			get { return getData<string>( "Message12Text" ); }
			set { setData( "Message12Text", value ); }
		}
		public string Message13Text {
			get { return getData<string>( "Message13Text" ); }
			set { setData( "Message13Text", value ); }
		}
		public string Message14Text {
			get { return getData<string>( "Message14Text" ); }
			set { setData( "Message14Text", value ); }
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
		public string Message9Text {
			get { return getData<string>( "Message9Text" ); }
			set { setData( "Message9Text", value ); }
		}
		/// <summary>
		/// Per-page next-button flags exist only for pages 11, 12, 13, 5 and 8, plus the general
		/// NextButton; the other pages have no flag of their own in this model.
		/// </summary>
		public bool NextButtonP11 {
			get { return getData<bool>( "NextButtonP11" ); }
			set { setData( "NextButtonP11", value ); }
		}
		public bool NextButtonP12 {
			get { return getData<bool>( "NextButtonP12" ); }
			set { setData( "NextButtonP12", value ); }
		}
		public bool NextButtonP13 {
			get { return getData<bool>( "NextButtonP13" ); }
			set { setData( "NextButtonP13", value ); }
		}
		public bool NextButtonP5 {
			get { return getData<bool>( "NextButtonP5" ); }
			set { setData( "NextButtonP5", value ); }
		}
		public bool NextButtonP8 {
			get { return getData<bool>( "NextButtonP8" ); }
			set { setData( "NextButtonP8", value ); }
		}
		public bool NextButton {
			get { return getData<bool>( "NextButton" ); }
			set { setData( "NextButton", value ); }
		}
		/// <summary>
		/// Paging strings run from Paging1 to Paging14, one for each message text, and are declared
		/// with 10 to 14 first, in the same order as in sFields.
		/// </summary>
		public string Paging10 {
			get { return getData<string>( "Paging10" ); }
			set { setData( "Paging10", value ); }
		}
		public string Paging11 {
			get { return getData<string>( "Paging11" ); }
			set { setData( "Paging11", value ); }
		}
		public string Paging12 {
			get { return getData<string>( "Paging12" ); }
			set { setData( "Paging12", value ); }
		}
		public string Paging13 {
			get { return getData<string>( "Paging13" ); }
			set { setData( "Paging13", value ); }
		}
		public string Paging14 {
			get { return getData<string>( "Paging14" ); }
			set { setData( "Paging14", value ); }
		}
		public string Paging1 {
			get { return getData<string>( "Paging1" ); }
			set { setData( "Paging1", value ); }
		}
		public string Paging2 {
			get { return getData<string>( "Paging2" ); }
			set { setData( "Paging2", value ); }
		}
		public string Paging3 {
			get { return getData<string>( "Paging3" ); }
			set { setData( "Paging3", value ); }
		}
		public string Paging4 {
			get { return getData<string>( "Paging4" ); }
			set { setData( "Paging4", value ); }
		}
		public string Paging5 {
			get { return getData<string>( "Paging5" ); }
			set { setData( "Paging5", value ); }
		}
		public string Paging6 {
			get { return getData<string>( "Paging6" ); }
			set { setData( "Paging6", value ); }
		}
		public string Paging7 {
			get { return getData<string>( "Paging7" ); }
			set { setData( "Paging7", value ); }
		}
		public string Paging8 {
			get { return getData<string>( "Paging8" ); }
			set { setData( "Paging8", value ); }
		}
		public string Paging9 {
			get { return getData<string>( "Paging9" ); }
			set { setData( "Paging9", value ); }
		}
		#endregion

		#region - Static Methods -
		public static PresentationPopupHelpMinigameModel Get( bool pCreateIfNotExisting=true )
		{
			if ( sConnector != null )
			{
				// For example, the first Get() finds sInstance null and asks the connector with
				// true. A second Get() returns that cached object without calling the connector.
				// Get(false) always calls the connector and stores whatever it returns, replacing
				// the cache.
				if ( sInstance == null || pCreateIfNotExisting == false )
					sInstance = sConnector.Get<PresentationPopupHelpMinigameModel>( pCreateIfNotExisting );
			}
			return sInstance;
		}

		public static PresentationPopupHelpMinigameModel Create()
		{
			// Returns null rather than throwing when Initializer has not run. The created model is
			// not cached in sInstance.
			if ( sConnector == null )
				return null;
			return sConnector.Create<PresentationPopupHelpMinigameModel>();
		}
		#endregion

	}
}
