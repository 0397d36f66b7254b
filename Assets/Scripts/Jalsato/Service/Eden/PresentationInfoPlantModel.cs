/*
 * Holds a single keyless record with a DigitNum Max, an int Num and one tutorial frame name. Get
 * caches it in sInstance so repeated default calls return the same object. Initializer clears that
 * cache, sets the connector and field table, and registers the class with a null identifier.
 */
using System;
using System.Collections.Generic;
using Jalsato.Ville;
using Jalsato;
using Jalsato.Service.Eden;
using UnityEngine;

namespace Jalsato.Service.Eden
{
	public class PresentationInfoPlantModel : Model
	{

		
		public PresentationInfoPlantModel()
		{
		}
		


		private static AnimalDatabaseConnector sConnector = null;
		private static Dictionary<string, Type> sFields = null;



		public static readonly string ROOT_KEY = "Presentation.InfoPlant";
				/// <summary>
				/// Filled by Get, cleared by Initializer; Create does not write it.
				/// </summary>
				private static PresentationInfoPlantModel sInstance;

		/// <summary>
		/// Called when the model framework initializes
		/// </summary>
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// Clearing the cache before storing the connector makes the next Get fetch through
			// this connector.
			sInstance = null;
			sConnector = pConnector;

			sFields = new Dictionary<string, Type>()
			{
				{"Max", typeof(DigitNum)},
				{"Num", typeof(int)},
				{"TutorialFrame1", typeof(string)}
			};

			// Keyless registration: the identifier array holds only null, so Get and Create pass
			// no key.
			sConnector.RegisterModel<PresentationInfoPlantModel>(ROOT_KEY, new string[] { null });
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

		
		public void Clear(bool pNotify) 
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists { 
			get {
				return sConnector.TableExists<PresentationInfoPlantModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationInfoPlantModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationInfoPlantModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<string, Type> Fields { get { return sFields; } }

public DigitNum Max {
			get { return getData<DigitNum>("Max"); }
			set { setData("Max", value); }
		}
	
public int Num {
			get { return getData<int>("Num"); }
			set { setData("Num", value); }
		}
	
public string TutorialFrame1 {
			get { return getData<string >("TutorialFrame1"); }
			set { setData("TutorialFrame1", value); }
		}
	/// <summary>
	/// Queries the connector only when nothing is cached or when pCreateIfNotExisting is false. In
	/// the false case the result, including null, replaces the cache. Without a connector the
	/// cached value is returned unchanged.
	/// </summary>
	public static PresentationInfoPlantModel Get(bool pCreateIfNotExisting = true)
		{
			if (sConnector != null) {
				if ((sInstance == null) || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<PresentationInfoPlantModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}

		/// <summary>
		/// Returns null without a connector. Otherwise it creates through the connector and leaves
		/// the cache as it was.
		/// </summary>
		public static PresentationInfoPlantModel Create()
		{
			if (sConnector == null) { 
				return null;
			}
			
			return sConnector.Create<PresentationInfoPlantModel>();
		}
	}
}
