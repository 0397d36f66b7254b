/*
 * Holds a single keyless record of nine string values: an Mc entry, the ok, turn and cancel button
 * entries, and tutorial arrow and frame entries. Get caches the record in sInstance so repeated
 * default calls share one object. Initializer must run first: it clears the cache, stores the
 * connector, builds the field table and registers the class with a null identifier. Each property
 * then reads or writes one named string field through getData and setData.
 */
using System;
using System.Collections.Generic;
using Jalsato.Ville;
using Jalsato;
using Jalsato.Service.Eden;
using UnityEngine;

namespace Jalsato.Service.Eden
{
	public class PresentationMapConfirmNormalModel : Model
	{

		
		public PresentationMapConfirmNormalModel()
		{
		}
		


		private static AnimalDatabaseConnector sConnector = null;
		private static Dictionary<string, Type> sFields = null;



		public static readonly string ROOT_KEY = "Presentation.MapConfirmNormal";
				/// <summary>
				/// Cached record served by Get; reset by Initializer and not updated by Create.
				/// </summary>
				private static PresentationMapConfirmNormalModel sInstance;

		/// <summary>
		/// Called when the model framework initializes
		/// </summary>
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// Resetting here makes the next Get query the newly supplied connector rather than
			// return an object from a previous one.
			sInstance = null;
			sConnector = pConnector;

			// All nine fields are strings. Each key must match its property name below exactly,
			// since the properties look their values up by these same strings.
			sFields = new Dictionary<string, Type>()
			{
				{"Mc", typeof(string)},
				{"OkButton", typeof(string)},
				{"TurnButton", typeof(string)},
				{"CancelButton", typeof(string)},
				{"TutorialArrow1", typeof(string)},
				{"TutorialArrow2", typeof(string)},
				{"TutorialArrow3", typeof(string)},
				{"TutorialFrame1", typeof(string)},
				{"TutorialFrame2", typeof(string)}
			};

			// A null single-element identifier array replaces the key field name, so Get and
			// Create take no key argument.
			sConnector.RegisterModel<PresentationMapConfirmNormalModel>(ROOT_KEY, new string[] { null });
		}

		
		/// <summary>
		/// The model's root key
		/// </summary>
		public override string RootIdentifier { get { return ROOT_KEY; } }
		

		public static System.Collections.ICollection Keys { 
			get { 
				return sConnector.GetKeys(ROOT_KEY);
			}
		}

		
		/// <summary>
		/// Removes this record through the connector, passing pNotify on.
		/// </summary>
		public void Clear(bool pNotify) 
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists { 
			get {
				return sConnector.TableExists<PresentationMapConfirmNormalModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationMapConfirmNormalModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationMapConfirmNormalModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<string, Type> Fields { get { return sFields; } }

public string Mc {
			get { return getData<string >("Mc"); }
			set { setData("Mc", value); }
		}
	
public string OkButton {
			get { return getData<string >("OkButton"); }
			set { setData("OkButton", value); }
		}
	
public string TurnButton {
			get { return getData<string >("TurnButton"); }
			set { setData("TurnButton", value); }
		}
	
public string CancelButton {
			get { return getData<string >("CancelButton"); }
			set { setData("CancelButton", value); }
		}
	
public string TutorialArrow1 {
			get { return getData<string >("TutorialArrow1"); }
			set { setData("TutorialArrow1", value); }
		}
	
public string TutorialArrow2 {
			get { return getData<string >("TutorialArrow2"); }
			set { setData("TutorialArrow2", value); }
		}
	
public string TutorialArrow3 {
			get { return getData<string >("TutorialArrow3"); }
			set { setData("TutorialArrow3", value); }
		}
	
public string TutorialFrame1 {
			get { return getData<string >("TutorialFrame1"); }
			set { setData("TutorialFrame1", value); }
		}
	
public string TutorialFrame2 {
			get { return getData<string >("TutorialFrame2"); }
			set { setData("TutorialFrame2", value); }
		}
	/// <summary>
	/// The default call reaches the connector only while sInstance is null, then returns the same
	/// cached object on later calls. Passing false forces a fresh query whose result, even null,
	/// replaces the cache. With no connector the cached value is returned unchanged.
	/// </summary>
	public static PresentationMapConfirmNormalModel Get(bool pCreateIfNotExisting = true)
		{
			if (sConnector != null) {
				if ((sInstance == null) || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<PresentationMapConfirmNormalModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}

		/// <summary>
		/// Returns null when uninitialized. Otherwise it creates through the connector but does not
		/// store the result, so a prior cached instance still wins in Get.
		/// </summary>
		public static PresentationMapConfirmNormalModel Create()
		{
			if (sConnector == null) { 
				return null;
			}
			
			return sConnector.Create<PresentationMapConfirmNormalModel>();
		}
	}
}
