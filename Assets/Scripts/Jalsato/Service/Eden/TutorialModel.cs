/*
 * Keeps a single tutorial record with integer Id and Index columns under the "Tutorial" root. It
 * caches that record in a static field so repeated Get calls reuse the same object. Initializer
 * clears the cache, stores the connector and registers the model. Clear and Truncate also reset
 * the cache, so the next Get fetches again.
 */
namespace Jalsato.Service.Eden

{
		using Jalsato.Ville;
		using System;
		using System.Collections;
		using System.Collections.Generic;

		public class TutorialModel : Model
		{
				private static AnimalDatabaseConnector sConnector;
				private static Dictionary<string, Type> sFields;

				public static readonly string ROOT_KEY = "Tutorial";
				/// <summary>
				/// Cache used by Get. Create leaves it untouched, so a record made by Create is
				/// returned by Get only once the cache is empty or refreshed.
				/// </summary>
				private static TutorialModel sInstance = null;

				public void Clear (bool pNotify)
				{
						sConnector.Remove (this, pNotify);
						sInstance = null;
				}

				public static TutorialModel Create ()
				{
						if (sConnector == null) {
								return null;
						}
						return sConnector.Create<TutorialModel> ();
				}

				public static TutorialModel Get (bool pCreateIfNotExisting = true)
				{
						if (sConnector != null) {
								// With the default flag, the connector is asked only while the
								// cache is empty. Passing false always re-queries and overwrites
								// the cache with whatever the connector returns. If sConnector is
								// null, the current cache is returned, and that cache is null
								// before any Initializer call.
								if (sInstance == null || !pCreateIfNotExisting) {
										sInstance = sConnector.Get<TutorialModel> (pCreateIfNotExisting);
								}
						}
						return sInstance;
				}

				public static void Initializer (AnimalDatabaseConnector pConnector)
				{
						sInstance = null;
						sConnector = pConnector;
						sFields = new Dictionary<string, Type> ();
						sFields.Add ("Id", typeof(int));
						sFields.Add ("Index", typeof(int));
						sConnector.RegisterModel<TutorialModel> ("Tutorial", new string[1]);
				}

				public static void NotifyAll ()
				{
						sConnector.NotifyAll<TutorialModel> ();
				}

				public static void Truncate (bool pNotify)
				{
						sConnector.Truncate<TutorialModel> (pNotify);
						sInstance = null;
				}

				public static ICollection Keys {
						get {
								return sConnector.GetKeys (ROOT_KEY);
						}
				}

				protected override DatabaseConnector DBConnector {
						get {
								return sConnector;
						}
				}

				public override Dictionary<string, Type> Fields {
						get {
								return sFields;
						}
				}

				public int Id {
						get {
								return this.getData<int> ("Id");
						}
						set {
								this.setData ("Id", value);
						}
				}

				public int Index {
						get {
								return this.getData<int> ("Index");
						}
						set {
								this.setData ("Index", value);
						}
				}

				public override string RootIdentifier {
						get {
								return "Tutorial";
						}
				}

				public static bool TableExists {
						get {
								return sConnector.TableExists<TutorialModel> ();
						}
				}
		}
}
