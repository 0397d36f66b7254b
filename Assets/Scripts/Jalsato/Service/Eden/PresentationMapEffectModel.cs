/*
 * Keyed storage wrapper for map-effect records held by a shared AnimalDatabaseConnector.
 * Initializer must run first: it stores the connector in a static field, builds the name-to-type
 * table for the eight fields and registers the class under ROOT_KEY with "Id" as the key field.
 * Every property reads or writes through getData/setData by field name. The static helpers forward
 * to the same connector, so all instances share one connector and one field table. Before
 * initialization, Get, Create and ElementAt return null and UpdateAll returns 0, while the other
 * static members throw NullReferenceException.
 */
using Jalsato.Ville;
using System.Collections.Generic;
using System.Collections;
using System;

namespace Jalsato.Service.Eden
{
	public class PresentationMapEffectModel : Model
	{
		/// <summary>
		/// Null until Initializer runs, then shared by every instance and every static helper of
		/// this class.
		/// </summary>
		private static AnimalDatabaseConnector sConnector = null;

		private static Dictionary<string, Type> sFields = null;

		public static readonly string ROOT_KEY = "Presentation.MapEffect";

		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			// A fresh dictionary is built on each call, so running Initializer again does not hit
			// Dictionary.Add's duplicate-key exception.
			sFields = new Dictionary<string, Type>();
			sFields.Add("Id", typeof(long));
			sFields.Add("LwfName", typeof(string));
			sFields.Add("PositionX", typeof(float));
			sFields.Add("PositionY", typeof(float));
			sFields.Add("PositionZ", typeof(float));
			sFields.Add("EffectHeight", typeof(float));
			sFields.Add("PostLoadAction", typeof(Action<System.Object>));
			sFields.Add("CompleteAction", typeof(Action<System.Object>));

			// The key list must name a field added above, and it matches what PrimaryIdentifier
			// returns.
			sConnector.RegisterModel<PresentationMapEffectModel>(ROOT_KEY, new string[]{"Id"});
		}

		public override string RootIdentifier
		{
			get {
				return ROOT_KEY;
			}
		}

		public override string[] PrimaryIdentifier
		{
			get {
				// A new array is returned on each call, so a caller that edits the result cannot
				// change the key others see.
				return new string[]{"Id"};
			}
		}

		public static ICollection Keys
		{
			get {
				return sConnector.GetKeys(ROOT_KEY);
			}
		}

		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists
		{
			get {
				return sConnector.TableExists<PresentationMapEffectModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMapEffectModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMapEffectModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector
		{
			get {
				return sConnector;
			}
		}

		public override Dictionary<string, Type> Fields
		{
			get {
				return sFields;
			}
		}

		public long Id
		{
			get {
				// The name and type argument must match the sFields entry: Id was registered as
				// long, so getData<long> is used.
				return getData<long>("Id");
			}
			set {
				setData("Id", value);
			}
		}

		public static List<long> GetAllId()
		{
			return sConnector.GetAll<long>(typeof(PresentationMapEffectModel), "Id");
		}

		public string LwfName
		{
			get {
				return getData<string>("LwfName");
			}
			set {
				setData("LwfName", value);
			}
		}

		public float PositionX
		{
			get {
				return getData<float>("PositionX");
			}
			set {
				setData("PositionX", value);
			}
		}

		public float PositionY
		{
			get {
				return getData<float>("PositionY");
			}
			set {
				setData("PositionY", value);
			}
		}

		public float PositionZ
		{
			get {
				return getData<float>("PositionZ");
			}
			set {
				setData("PositionZ", value);
			}
		}

		public float EffectHeight
		{
			get {
				return getData<float>("EffectHeight");
			}
			set {
				setData("EffectHeight", value);
			}
		}

		public Action<System.Object> PostLoadAction
		{
			get {
				return getData<Action<System.Object>>("PostLoadAction");
			}
			set {
				setData("PostLoadAction", value);
			}
		}

		public Action<System.Object> CompleteAction
		{
			get {
				return getData<Action<System.Object>>("CompleteAction");
			}
			set {
				setData("CompleteAction", value);
			}
		}

		/// <summary>
		/// Wraps pId in a one-element key array ordered like the registered key list {"Id"}, boxed
		/// as long to match the registered type. The create flag goes to the connector unchanged.
		/// </summary>
		public static PresentationMapEffectModel Get(long pId, bool pCreateIfNotExisting=true)
		{
			if ( null == sConnector)
			{
				return null;
			}
			return sConnector.Get<PresentationMapEffectModel>(new object[]{pId}, pCreateIfNotExisting);
		}

		public static PresentationMapEffectModel Create(long pId)
		{
			if ( null == sConnector)
			{
				return null;
			}
			return sConnector.Create<PresentationMapEffectModel>(new object[]{pId});
		}

		public static int Count
		{
			get {
				return sConnector.Count<PresentationMapEffectModel>();
			}
		}

		public static bool IsEmpty
		{
			get {
				return sConnector.IsEmpty<PresentationMapEffectModel>();
			}
		}

		public static IEnumerable<PresentationMapEffectModel> Find()
		{
			IEnumerable<PresentationMapEffectModel> ret = sConnector.Find<PresentationMapEffectModel>();
			return ret;
		}

		public static PresentationMapEffectModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true)
		{
			if ( null == sConnector)
			{
				return null;
			}
			return sConnector.ElementAt<PresentationMapEffectModel>(pIndex, pOrderByAttr, pAscending);
		}

		/// <summary>
		/// All four arguments are forwarded unchanged, and both condition arguments default to
		/// null. The count comes from the connector, or is 0 when Initializer has not run.
		/// </summary>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField=null, object pConditionValue=null)
		{
			if ( null == sConnector)
			{
				return 0;
			}
			return sConnector.UpdateAll<PresentationMapEffectModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}


}
