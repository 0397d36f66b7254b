/*
 * Holds one row per medal master id with an integer Remains count, under the
 * "UserAnimalMedalStored" root. Initializer stores the connector in a static field shared by all
 * instances, builds the field map and registers MedalMasterId as the only key. It must run before
 * any other member. Static members forward to the connector with this type. The MedalMasterId and
 * Remains properties read and write their columns by name through getData and setData.
 */
namespace Jalsato.Service.Eden
{
		using Jalsato.Ville;
		using System;
		using System.Collections;
		using System.Collections.Generic;

		public class UserAnimalMedalStoredModel : Model
		{
				/// <summary>
				/// Null until Initializer runs. Create, ElementAt, Get and UpdateAll then return
				/// null or 0, while the other static members and Clear throw
				/// NullReferenceException.
				/// </summary>
				private static AnimalDatabaseConnector sConnector;
				private static Dictionary<string, Type> sFields;

				public static readonly string ROOT_KEY = "UserAnimalMedalStored";

				public void Clear (bool pNotify)
				{
						sConnector.Remove (this, pNotify);
				}

				public static UserAnimalMedalStoredModel Create (int pMedalMasterId)
				{
						if (sConnector == null) {
								return null;
						}
						return sConnector.Create<UserAnimalMedalStoredModel> (new object[] { pMedalMasterId });
				}

				public static UserAnimalMedalStoredModel ElementAt (int pIndex, string pOrderByAttr = null, bool pAscending = true)
				{
						if (sConnector == null) {
								return null;
						}
						return sConnector.ElementAt<UserAnimalMedalStoredModel> (pIndex, pOrderByAttr, pAscending);
				}

				public static IEnumerable<UserAnimalMedalStoredModel> Find ()
				{
						IEnumerable<UserAnimalMedalStoredModel> enumerable = sConnector.Find<UserAnimalMedalStoredModel> ();
						return enumerable;
				}

				/// <summary>
				/// The one-element key array matches PrimaryIdentifier. pCreateIfNotExisting is
				/// passed straight to the connector.
				/// </summary>
				public static UserAnimalMedalStoredModel Get (int pMedalMasterId, bool pCreateIfNotExisting = true)
				{
						if (sConnector == null) {
								return null;
						}
						return sConnector.Get<UserAnimalMedalStoredModel> (new object[] { pMedalMasterId }, pCreateIfNotExisting);
				}

				public static List<int> GetAllMedalMasterId ()
				{
						return sConnector.GetAll<int> (typeof(UserAnimalMedalStoredModel), "MedalMasterId");
				}

				public static void Initializer (AnimalDatabaseConnector pConnector)
				{
						sConnector = pConnector;
						sFields = new Dictionary<string, Type> ();
						sFields.Add ("MedalMasterId", typeof(int));
						sFields.Add ("Remains", typeof(int));
						sConnector.RegisterModel<UserAnimalMedalStoredModel> ("UserAnimalMedalStored", new string[] { "MedalMasterId" });
				}

				public static void NotifyAll ()
				{
						sConnector.NotifyAll<UserAnimalMedalStoredModel> ();
				}

				public static void Truncate (bool pNotify)
				{
						sConnector.Truncate<UserAnimalMedalStoredModel> (pNotify);
				}

				/// <summary>
				/// Returns 0 without touching data when Initializer has not run, and otherwise
				/// returns the connector's result. The condition pair defaults to null and is
				/// passed through unchanged.
				/// </summary>
				public static int UpdateAll (string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
				{
						if (sConnector == null) {
								return 0;
						}
						return sConnector.UpdateAll<UserAnimalMedalStoredModel> (pUpdateField, pUpdateValue, pConditionField, pConditionValue);
				}

				public static int Count {
						get {
								return sConnector.Count<UserAnimalMedalStoredModel> ();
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

				public static bool IsEmpty {
						get {
								return sConnector.IsEmpty<UserAnimalMedalStoredModel> ();
						}
				}

				public static ICollection Keys {
						get {
								return sConnector.GetKeys (ROOT_KEY);
						}
				}

				public int MedalMasterId {
						get {
								return this.getData<int> ("MedalMasterId");
						}
						set {
								this.setData ("MedalMasterId", value);
						}
				}

				public override string[] PrimaryIdentifier {
						get {
								return new string[] { "MedalMasterId" };
						}
				}

				/// <summary>
				/// Stored under the column name "Remains", which must match the key added to
				/// sFields in Initializer.
				/// </summary>
				public int Remains {
						get {
								return this.getData<int> ("Remains");
						}
						set {
								this.setData ("Remains", value);
						}
				}

				/// <summary>
				/// Must equal ROOT_KEY and the name given to RegisterModel, so that Keys and the
				/// instance refer to the same root.
				/// </summary>
				public override string RootIdentifier {
						get {
								return "UserAnimalMedalStored";
						}
				}

				public static bool TableExists {
						get {
								return sConnector.TableExists<UserAnimalMedalStoredModel> ();
						}
				}
		}
}
