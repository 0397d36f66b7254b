using System.Collections.Generic;
using System.Collections;
using Jalsato.Ville;
using System;          
using UnityEngine;

namespace Jalsato.Service.Eden {
	
/// <summary>
/// Single-row model for the book animal window. It is reached without an id and cached in sInstance
/// by Get.
/// </summary>
public class PresentationWindowBookAnimalModel : Model {
	public static readonly string ROOT_KEY = "Presentation.WindowBookAnimal";
	private static AnimalDatabaseConnector sConnector = null;
	private static Dictionary<string, Type> sFields = null;
	private static PresentationWindowBookAnimalModel sInstance = null;

public static void Initializer(AnimalDatabaseConnector pConnector) {
	// Reset so a row cached under a previous connector is not handed out after re-initialisation.
	sInstance = null;
	sConnector = pConnector;
	// Keys must match the accessor strings exactly, and types must match their getData arguments.
	// Found and IslandMasterId are int, Total is DigitNum, the Forte flags are bool, thumbnails
	// are UI data objects, and the rest are string, including Rarity.
	sFields = new Dictionary<string, Type> () {
		{"AnimalStamp1", typeof(string)},
		{"AnimalStamp2", typeof(string)},
		{"AnimalStamp3", typeof(string)},
		{"AnimalThumbnail1", typeof(UIAnimalData)},
		{"AnimalThumbnail2", typeof(UIAnimalData)},
		{"AnimalThumbnail3", typeof(UIAnimalData)},
		{"Forte1", typeof(bool)},
		{"Forte2", typeof(bool)},
		{"Forte3", typeof(bool)},
		{"ForteThumbnail1", typeof(UIPlantData)},
		{"ForteThumbnail2", typeof(UIPlantData)},
		{"ForteThumbnail3", typeof(UIPlantData)},
		{"Detail", typeof(string)},
		{"Found", typeof(int)},
		{"GrowthAdult", typeof(string)},
		{"GrowthBaby", typeof(string)},
		{"GrowthChild", typeof(string)},
		{"IslandName", typeof(string)},
		{"IslandMasterId", typeof(int)},
		{"Name", typeof(string)},
		{"PlantThumbnail", typeof(UIPlantData)},
		{"Rarity", typeof(string)},
		{"Power1", typeof(string)},
		{"Power2", typeof(string)},
		{"Power3", typeof(string)},
		{"Speed1", typeof(string)},
		{"Speed2", typeof(string)},
		{"Speed3", typeof(string)},
		{"Total", typeof(DigitNum)},
		{"DigitNumOrQuestion", typeof(string)},
		{"CharmButton2", typeof(string)},
		{"CharmButton", typeof(string)},
		{"CharmIcon", typeof(string)},
	};
	// One null key name registers no primary key column. Compare the list model, which registers
	// "Id".
	sConnector.RegisterModel<PresentationWindowBookAnimalModel>(ROOT_KEY, new string[] { null });
}

public override string RootIdentifier { get { return ROOT_KEY; } }

public static ICollection Keys { get { return sConnector.GetKeys (ROOT_KEY); } }

/// <summary>
/// Removes this row but leaves sInstance set, so Get(true) can still return this object afterwards.
/// </summary>
public void Clear(bool pNotify) {
	sConnector.Remove (this, pNotify);
}

/// <summary>
/// These statics dereference sConnector directly and need Initializer to have run, unlike Get and
/// Create.
/// </summary>
public static bool TableExists { get { return sConnector.TableExists<PresentationWindowBookAnimalModel> (); } }

public static void NotifyAll() {
	sConnector.NotifyAll<PresentationWindowBookAnimalModel>();
}

public static void Truncate(bool pNotify) {
	sConnector.Truncate<PresentationWindowBookAnimalModel>(pNotify);
}

protected override DatabaseConnector DBConnector { get { return sConnector; } }

public override Dictionary<string, Type> Fields { get { return sFields; } }

        //ServerDataから取得した値
		/// <summary>
		/// Gets or sets the animal stamp1.
		/// </summary>
		/// <value>The animal stamp1.</value>
		public string  AnimalStamp1 {
			// Numbered fields come in sets of three: AnimalStamp, AnimalThumbnail, Forte,
			// ForteThumbnail, Power and Speed. A fourth slot needs a Fields entry and an accessor
			// with the same key.
			get { return getData<string>("AnimalStamp1"); }
			set { setData("AnimalStamp1", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the animal stamp2.
		/// </summary>
		/// <value>The animal stamp2.</value>
		public string  AnimalStamp2 {
			get { return getData<string>("AnimalStamp2"); }
			set { setData("AnimalStamp2", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the animal stamp3.
		/// </summary>
		/// <value>The animal stamp3.</value>
		public string  AnimalStamp3 {
			get { return getData<string>("AnimalStamp3"); }
			set { setData("AnimalStamp3", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the animal thumbnail1.
		/// </summary>
		/// <value>The animal thumbnail1.</value>
		public UIAnimalData  AnimalThumbnail1 {
			get { return getData<UIAnimalData>("AnimalThumbnail1"); }
			set { setData("AnimalThumbnail1", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the animal thumbnail2.
		/// </summary>
		/// <value>The animal thumbnail2.</value>
		public UIAnimalData  AnimalThumbnail2 {
			get { return getData<UIAnimalData>("AnimalThumbnail2"); }
			set { setData("AnimalThumbnail2", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the animal thumbnail3.
		/// </summary>
		/// <value>The animal thumbnail3.</value>
		public UIAnimalData  AnimalThumbnail3 {
			get { return getData<UIAnimalData>("AnimalThumbnail3"); }
			set { setData("AnimalThumbnail3", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the forte1.
		/// </summary>
		/// <value>The forte1.</value>
		public bool  Forte1 {
			// Forte1 to Forte3 are bool, while ForteThumbnail1 to 3 hold UIPlantData. Each
			// accessor must keep the type declared for its key.
			get { return getData<bool>("Forte1"); }
			set { setData("Forte1", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the forte2.
		/// </summary>
		/// <value>The forte2.</value>
		public bool  Forte2 {
			get { return getData<bool>("Forte2"); }
			set { setData("Forte2", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the forte3.
		/// </summary>
		/// <value>The forte3.</value>
		public bool  Forte3 {
			get { return getData<bool>("Forte3"); }
			set { setData("Forte3", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the forte thumbnail1.
		/// </summary>
		/// <value>The forte thumbnail1.</value>
		public UIPlantData  ForteThumbnail1 {
			get { return getData<UIPlantData>("ForteThumbnail1"); }
			set { setData("ForteThumbnail1", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the forte thumbnail2.
		/// </summary>
		/// <value>The forte thumbnail2.</value>
		public UIPlantData  ForteThumbnail2 {
			get { return getData<UIPlantData>("ForteThumbnail2"); }
			set { setData("ForteThumbnail2", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the forte thumbnail3.
		/// </summary>
		/// <value>The forte thumbnail3.</value>
		public UIPlantData  ForteThumbnail3 {
			get { return getData<UIPlantData>("ForteThumbnail3"); }
			set { setData("ForteThumbnail3", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the detail.
		/// </summary>
		/// <value>The detail.</value>
		public string  Detail {
			get { return getData<string>("Detail"); }
			set { setData("Detail", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the found.
		/// </summary>
		/// <value>The found.</value>
		public int  Found {
			// Found is int here. Changing it requires the Fields entry and this accessor to change
			// together.
			get { return getData<int>("Found"); }
			set { setData("Found", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the growth adult.
		/// </summary>
		/// <value>The growth adult.</value>
		public string  GrowthAdult {
			get { return getData<string>("GrowthAdult"); }
			set { setData("GrowthAdult", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the growth baby.
		/// </summary>
		/// <value>The growth baby.</value>
		public string  GrowthBaby {
			get { return getData<string>("GrowthBaby"); }
			set { setData("GrowthBaby", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the growth child.
		/// </summary>
		/// <value>The growth child.</value>
		public string  GrowthChild {
			get { return getData<string>("GrowthChild"); }
			set { setData("GrowthChild", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the name of the island.
		/// </summary>
		/// <value>The name of the island.</value>
		public string  IslandName {
			get { return getData<string>("IslandName"); }
			set { setData("IslandName", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the island master identifier.
		/// </summary>
		/// <value>The island master identifier.</value>
		public int  IslandMasterId {
			get { return getData<int>("IslandMasterId"); }
			set { setData("IslandMasterId", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string  Name {
			get { return getData<string>("Name"); }
			set { setData("Name", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the plant thumbnail.
		/// </summary>
		/// <value>The plant thumbnail.</value>
		public UIPlantData  PlantThumbnail {
			get { return getData<UIPlantData>("PlantThumbnail"); }
			set { setData("PlantThumbnail", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the rarity.
		/// </summary>
		/// <value>The rarity.</value>
		public string  Rarity {
			// Rarity is string in this model, unlike the int Rarity of the encounter window. The
			// getData type must stay string to match its Fields entry.
			get { return getData<string>("Rarity"); }
			set { setData("Rarity", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the power1.
		/// </summary>
		/// <value>The power1.</value>
		public string  Power1 {
			get { return getData<string>("Power1"); }
			set { setData("Power1", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the power2.
		/// </summary>
		/// <value>The power2.</value>
		public string  Power2 {
			get { return getData<string>("Power2"); }
			set { setData("Power2", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the power3.
		/// </summary>
		/// <value>The power3.</value>
		public string  Power3 {
			get { return getData<string>("Power3"); }
			set { setData("Power3", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the speed1.
		/// </summary>
		/// <value>The speed1.</value>
		public string  Speed1 {
			get { return getData<string>("Speed1"); }
			set { setData("Speed1", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the speed2.
		/// </summary>
		/// <value>The speed2.</value>
		public string  Speed2 {
			get { return getData<string>("Speed2"); }
			set { setData("Speed2", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the speed3.
		/// </summary>
		/// <value>The speed3.</value>
		public string  Speed3 {
			get { return getData<string>("Speed3"); }
			set { setData("Speed3", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the total.
		/// </summary>
		/// <value>The total.</value>
		public DigitNum  Total {
			// Total and DigitNumOrQuestion are separate keys with different types: DigitNum and
			// string. Writing one does not update the other.
			get { return getData<DigitNum>("Total"); }
			set { setData("Total", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the digit number or question.
		/// </summary>
		/// <value>The digit number or question.</value>
		public string  DigitNumOrQuestion {
			get { return getData<string>("DigitNumOrQuestion"); }
			set { setData("DigitNumOrQuestion", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the charm button2.
		/// </summary>
		/// <value>The charm button2.</value>
		public string  CharmButton2 {
			get { return getData<string>("CharmButton2"); }
			set { setData("CharmButton2", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the charm button.
		/// </summary>
		/// <value>The charm button.</value>
		public string  CharmButton {
			get { return getData<string>("CharmButton"); }
			set { setData("CharmButton", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the charm icon.
		/// </summary>
		/// <value>The charm icon.</value>
		public string  CharmIcon {
			get { return getData<string>("CharmIcon"); }
			set { setData("CharmIcon", value); }
        }
		

    /// <summary>
    /// インスタンス取得
    /// </summary>
	/// <param name="pCreateIfNotExisting">create if not existing</param>
    public static PresentationWindowBookAnimalModel Get(bool pCreateIfNotExisting = true)
    {
        if (sConnector == null)
        {
            return null;
        }
        // With true, a cached row is returned without asking the connector. With false, the
        // connector is queried every call and its result, possibly null, replaces the cache.
        if (sInstance == null || ! pCreateIfNotExisting) {
            sInstance = sConnector.Get<PresentationWindowBookAnimalModel>(pCreateIfNotExisting);
        }
        return sInstance;
    }

    /// <summary>
    /// インスタンス生成
    /// </summary>
    public static PresentationWindowBookAnimalModel Create() {
        if (sConnector == null) {
            return null;
        }
        // Not stored in sInstance, so a later Get(true) keeps returning any row already cached.
        return sConnector.Create<PresentationWindowBookAnimalModel>();
    }
	}
}
