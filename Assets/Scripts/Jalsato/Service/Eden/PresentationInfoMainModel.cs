/*
 * Holds a single keyless record of seventeen display values: level and count numbers,
 * neighbor-leader details, a thumbnail, tutorial frame names, a level gauge and three user names.
 * Several of these are typed as the project's DigitNum, CountUpData and UIAnimalData classes.
 * Initializer resets the cached instance, sets the connector and field table, and registers the
 * class with a null identifier. Get then serves the cached record, and each property reads or
 * writes one named field on it.
 */
using System;
using System.Collections.Generic;
using Jalsato.Ville;
using Jalsato;
using Jalsato.Service.Eden;
using UnityEngine;

namespace Jalsato.Service.Eden
{
	public class PresentationInfoMainModel : Model
	{

		
		public PresentationInfoMainModel()
		{
		}
		


		private static AnimalDatabaseConnector sConnector = null;
		private static Dictionary<string, Type> sFields = null;



		public static readonly string ROOT_KEY = "Presentation.InfoMain";
				/// <summary>
				/// Instance cached by Get, reset by Initializer, and not written by Create.
				/// </summary>
				private static PresentationInfoMainModel sInstance;

		/// <summary>
		/// Called when the model framework initializes
		/// </summary>
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// Resetting here means the first Get after re-initialization fetches from the new
			// connector instead of returning a stale object.
			sInstance = null;
			sConnector = pConnector;

			// Every key must match the string and generic type in the property of the same name.
			// For example, Lp is read with getData<CountUpData>, matching its entry here.
			sFields = new Dictionary<string, Type>()
			{
				{"Level", typeof(int)},
				{"Lp", typeof(CountUpData)},
				{"Magicberry", typeof(int)},
				{"MaxAnimal", typeof(DigitNum)},
				{"Mc", typeof(string)},
				{"NeighborLeader", typeof(bool)},
				{"NeighborLevel", typeof(DigitNum)},
				{"NeighborRarity", typeof(int)},
				{"NumAnimal", typeof(int)},
				{"ThumbnailNeighborLeader", typeof(UIAnimalData)},
				{"TutorialFrame1", typeof(string)},
				{"TutorialFrame2", typeof(string)},
				{"TutorialFrame3", typeof(string)},
				{"LevelGauge", typeof(string)},
				{"UserName", typeof(string)},
				{"UserName2", typeof(string)},
				{"UserName3", typeof(string)}
			};

			// A one-element array holding null stands in for a key field name, which is why Get
			// and Create take no id.
			sConnector.RegisterModel<PresentationInfoMainModel>(ROOT_KEY, new string[] { null });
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
		/// Removes this record through the connector; pNotify is forwarded as given.
		/// </summary>
		public void Clear(bool pNotify) 
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists { 
			get {
				return sConnector.TableExists<PresentationInfoMainModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationInfoMainModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationInfoMainModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<string, Type> Fields { get { return sFields; } }

public int Level {
			get { return getData<int>("Level"); }
			set { setData("Level", value); }
		}
	
public CountUpData Lp {
			get { return getData<CountUpData>("Lp"); }
			set { setData("Lp", value); }
		}
	
public int Magicberry {
			get { return getData<int>("Magicberry"); }
			set { setData("Magicberry", value); }
		}
	
public DigitNum MaxAnimal {
			get { return getData<DigitNum>("MaxAnimal"); }
			set { setData("MaxAnimal", value); }
		}
	
public string Mc {
			get { return getData<string >("Mc"); }
			set { setData("Mc", value); }
		}
	
public bool NeighborLeader {
			get { return getData<bool>("NeighborLeader"); }
			set { setData("NeighborLeader", value); }
		}
	
public DigitNum NeighborLevel {
			get { return getData<DigitNum>("NeighborLevel"); }
			set { setData("NeighborLevel", value); }
		}
	
public int NeighborRarity {
			get { return getData<int>("NeighborRarity"); }
			set { setData("NeighborRarity", value); }
		}
	
public int NumAnimal {
			get { return getData<int>("NumAnimal"); }
			set { setData("NumAnimal", value); }
		}
	
public UIAnimalData ThumbnailNeighborLeader {
			get { return getData<UIAnimalData>("ThumbnailNeighborLeader"); }
			set { setData("ThumbnailNeighborLeader", value); }
		}
	
public string TutorialFrame1 {
			get { return getData<string >("TutorialFrame1"); }
			set { setData("TutorialFrame1", value); }
		}
	
public string TutorialFrame2 {
			get { return getData<string >("TutorialFrame2"); }
			set { setData("TutorialFrame2", value); }
		}
	
public string TutorialFrame3 {
			get { return getData<string >("TutorialFrame3"); }
			set { setData("TutorialFrame3", value); }
		}
	
public string LevelGauge {
			get { return getData<string >("LevelGauge"); }
			set { setData("LevelGauge", value); }
		}
	
public string UserName {
			get { return getData<string >("UserName"); }
			set { setData("UserName", value); }
		}
	
public string UserName2 {
			get { return getData<string >("UserName2"); }
			set { setData("UserName2", value); }
		}
	
public string UserName3 {
			get { return getData<string >("UserName3"); }
			set { setData("UserName3", value); }
		}
	/// <summary>
	/// The default call reaches the connector only while nothing is cached, then keeps returning
	/// that object. Passing false always re-queries and overwrites the cache with the result, even
	/// null. With no connector the cached value, null after Initializer, is returned as is.
	/// </summary>
	public static PresentationInfoMainModel Get(bool pCreateIfNotExisting = true)
		{
			if (sConnector != null) {
				if ((sInstance == null) || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<PresentationInfoMainModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}

		/// <summary>
		/// Returns null when uninitialized. Otherwise it creates through the connector without
		/// storing the result in sInstance, so Get may keep returning an older cached object.
		/// </summary>
		public static PresentationInfoMainModel Create()
		{
			if (sConnector == null) { 
				return null;
			}
			
			return sConnector.Create<PresentationInfoMainModel>();
		}
	}
}
