/*
 * Holds a single row of balance settings, reached through a cached instance: gem rates, next
 * capacity values, expansion prices with optional discounted prices and limits, and a sale price.
 * Initializer sets the connector, the field schema and the registration, and resets the cache.
 * Besides plain field access, it derives three kinds of value: a gem count from a remaining time,
 * the gem price to expand each capacity with discounts applied, and an lp-to-gem rate looked up in
 * UserBalanceExchangeLpModel. Clear and Truncate drop the cache, so the next Get reads from the
 * connector again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// UserBalanceModel Model class.
	/// </summary>
	public class UserBalanceModel : Model
	{
		public static readonly string ROOT_KEY = "UserBalance";

		private static AnimalDatabaseConnector sConnector;
		public static void Initializer(AnimalDatabaseConnector pConnector){
			sInstance = null;
			sConnector = pConnector;
			// Each name here must match the string used by its property below, since the
			// properties look values up by name.
			Dictionary<string, Type> fields = new Dictionary<string, Type>();
			fields.Add( "GemPerHour", typeof(int) );
			fields.Add( "NextPlantMax", typeof(int) );
			fields.Add( "NextAnimalMax", typeof(int) );
			fields.Add( "NextStoredMax", typeof(int) );
			fields.Add( "NextBreedingMax", typeof(int) );
			fields.Add( "NextAnimalStoredMax", typeof(int) );
			fields.Add( "GemToExpandPlantMax", typeof(int) );
			fields.Add( "GemToExpandAnimalMax", typeof(int) );
			fields.Add( "GemToExpandStoredMax", typeof(int) );
			fields.Add( "GemToExpandBreedingMax", typeof(int) );
			fields.Add( "GemToExpandAnimalStoredMax", typeof(int) );
			fields.Add( "LimitForPlantMax", typeof(int) );
			fields.Add( "LimitForAnimalMax", typeof(int) );
			fields.Add( "LimitForStoredMax", typeof(int) );
			fields.Add( "LimitForBreedingMax", typeof(int) );
			fields.Add( "LimitForAnimalStoredMax", typeof(int) );
			fields.Add( "IsDiscountPlantMax", typeof(bool) );
			fields.Add( "IsDiscountAnimalMax", typeof(bool) );
			fields.Add( "IsDiscountStoredMax", typeof(bool) );
			fields.Add( "IsDiscountBreedingMax", typeof(bool) );
			fields.Add( "IsDiscountAnimalStoredMax", typeof(bool) );
			fields.Add( "DiscountGemToExpandPlantMax", typeof(int) );
			fields.Add( "DiscountGemToExpandAnimalMax", typeof(int) );
			fields.Add( "DiscountGemToExpandStoredMax", typeof(int) );
			fields.Add( "DiscountGemToExpandBreedingMax", typeof(int) );
			fields.Add( "DiscountGemToExpandAnimalStoredMax", typeof(int) );
			fields.Add( "PlantStoredSalePrice", typeof(int) );
			sFields = fields;
			
			// As with the other single-row models, the key list is a one-element array left null
			// rather than a column name.
			sConnector.RegisterModel<UserBalanceModel>( "UserBalance", new string[1] );
		}
		



		public override string RootIdentifier {
			get {return "UserBalance";}
		}
		


		public static ICollection Keys {
			get {return sConnector.GetKeys(ROOT_KEY);}
		}
			
		public void Clear(bool pNotify){
			sConnector.Remove(this, pNotify);
			// Dropping the cache after removal means a following Get() asks the connector instead
			// of returning the removed object.
			sInstance = null;
		}
		
		public static bool TableExists{
			get{ return sConnector.TableExists<UserBalanceModel>();}
		}

		public static void NotifyAll(){
			sConnector.NotifyAll<UserBalanceModel>();
		}

		public static void Truncate(bool pNotify){
			sConnector.Truncate<UserBalanceModel>(pNotify);
			// Same cache reset as Clear, applied after emptying the whole table.
			sInstance = null;
		}
		
		protected override DatabaseConnector DBConnector {
			get {return sConnector;}
		}
		
		private static Dictionary<string, Type> sFields;
		public override Dictionary<string,Type> Fields {
			get {return sFields;}
		}
		
				
		/// <summary>
		/// Cache for Get. Only Get writes a model into it; Initializer, Clear and Truncate set it
		/// back to null.
		/// </summary>
		private static UserBalanceModel sInstance;
		
		
		/// <summary>
		/// GemPerHour
		/// </summary>
		public int GemPerHour {
			get { return this.getData<int>("GemPerHour");}
			set	{ setData("GemPerHour", value); }
		}
		
		/// <summary>
		/// NextPlantMax
		/// </summary>
		public int NextPlantMax {
			get { return this.getData<int>("NextPlantMax");}
			set	{ setData("NextPlantMax", value); }
		}
		
		/// <summary>
		/// NextAnimalMax
		/// </summary>
		public int NextAnimalMax {
			get { return this.getData<int>("NextAnimalMax");}
			set	{ setData("NextAnimalMax", value); }
		}
		
		/// <summary>
		/// NextStoredMax
		/// </summary>
		public int NextStoredMax {
			get { return this.getData<int>("NextStoredMax");}
			set	{ setData("NextStoredMax", value); }
		}
		
		/// <summary>
		/// NextBreedingMax
		/// </summary>
		public int NextBreedingMax {
			get { return this.getData<int>("NextBreedingMax");}
			set	{ setData("NextBreedingMax", value); }
		}
		
		/// <summary>
		/// NextAnimalStoredMax
		/// </summary>
		public int NextAnimalStoredMax {
			get { return this.getData<int>("NextAnimalStoredMax");}
			set	{ setData("NextAnimalStoredMax", value); }
		}
		
		/// <summary>
		/// GemToExpandPlantMax
		/// </summary>
		public int GemToExpandPlantMax {
			get { return this.getData<int>("GemToExpandPlantMax");}
			set	{ setData("GemToExpandPlantMax", value); }
		}
		
		/// <summary>
		/// GemToExpandAnimalMax
		/// </summary>
		public int GemToExpandAnimalMax {
			get { return this.getData<int>("GemToExpandAnimalMax");}
			set	{ setData("GemToExpandAnimalMax", value); }
		}
		
		/// <summary>
		/// GemToExpandStoredMax
		/// </summary>
		public int GemToExpandStoredMax {
			get { return this.getData<int>("GemToExpandStoredMax");}
			set	{ setData("GemToExpandStoredMax", value); }
		}
		
		/// <summary>
		/// GemToExpandBreedingMax
		/// </summary>
		public int GemToExpandBreedingMax {
			get { return this.getData<int>("GemToExpandBreedingMax");}
			set	{ setData("GemToExpandBreedingMax", value); }
		}
		
		/// <summary>
		/// GemToExpandAnimalStoredMax
		/// </summary>
		public int GemToExpandAnimalStoredMax {
			get { return this.getData<int>("GemToExpandAnimalStoredMax");}
			set	{ setData("GemToExpandAnimalStoredMax", value); }
		}
		
		/// <summary>
		/// LimitForPlantMax
		/// </summary>
		public int LimitForPlantMax {
			get { return this.getData<int>("LimitForPlantMax");}
			set	{ setData("LimitForPlantMax", value); }
		}
		
		/// <summary>
		/// LimitForAnimalMax
		/// </summary>
		public int LimitForAnimalMax {
			get { return this.getData<int>("LimitForAnimalMax");}
			set	{ setData("LimitForAnimalMax", value); }
		}
		
		/// <summary>
		/// LimitForStoredMax
		/// </summary>
		public int LimitForStoredMax {
			get { return this.getData<int>("LimitForStoredMax");}
			set	{ setData("LimitForStoredMax", value); }
		}
		
		/// <summary>
		/// LimitForBreedingMax
		/// </summary>
		public int LimitForBreedingMax {
			get { return this.getData<int>("LimitForBreedingMax");}
			set	{ setData("LimitForBreedingMax", value); }
		}
		
		/// <summary>
		/// LimitForAnimalStoredMax
		/// </summary>
		public int LimitForAnimalStoredMax {
			get { return this.getData<int>("LimitForAnimalStoredMax");}
			set	{ setData("LimitForAnimalStoredMax", value); }
		}
		
		/// <summary>
		/// IsDiscountPlantMax
		/// </summary>
		public bool IsDiscountPlantMax {
			get { return this.getData<bool>("IsDiscountPlantMax");}
			set	{ setData("IsDiscountPlantMax", value); }
		}
		
		/// <summary>
		/// IsDiscountAnimalMax
		/// </summary>
		public bool IsDiscountAnimalMax {
			get { return this.getData<bool>("IsDiscountAnimalMax");}
			set	{ setData("IsDiscountAnimalMax", value); }
		}
		
		/// <summary>
		/// IsDiscountStoredMax
		/// </summary>
		public bool IsDiscountStoredMax {
			get { return this.getData<bool>("IsDiscountStoredMax");}
			set	{ setData("IsDiscountStoredMax", value); }
		}
		
		/// <summary>
		/// IsDiscountBreedingMax
		/// </summary>
		public bool IsDiscountBreedingMax {
			get { return this.getData<bool>("IsDiscountBreedingMax");}
			set	{ setData("IsDiscountBreedingMax", value); }
		}
		
		/// <summary>
		/// IsDiscountAnimalStoredMax
		/// </summary>
		public bool IsDiscountAnimalStoredMax {
			get { return this.getData<bool>("IsDiscountAnimalStoredMax");}
			set	{ setData("IsDiscountAnimalStoredMax", value); }
		}
		
		/// <summary>
		/// DiscountGemToExpandPlantMax
		/// </summary>
		public int DiscountGemToExpandPlantMax {
			get { return this.getData<int>("DiscountGemToExpandPlantMax");}
			set	{ setData("DiscountGemToExpandPlantMax", value); }
		}
		
		/// <summary>
		/// DiscountGemToExpandAnimalMax
		/// </summary>
		public int DiscountGemToExpandAnimalMax {
			get { return this.getData<int>("DiscountGemToExpandAnimalMax");}
			set	{ setData("DiscountGemToExpandAnimalMax", value); }
		}
		
		/// <summary>
		/// DiscountGemToExpandStoredMax
		/// </summary>
		public int DiscountGemToExpandStoredMax {
			get { return this.getData<int>("DiscountGemToExpandStoredMax");}
			set	{ setData("DiscountGemToExpandStoredMax", value); }
		}
		
		/// <summary>
		/// DiscountGemToExpandBreedingMax
		/// </summary>
		public int DiscountGemToExpandBreedingMax {
			get { return this.getData<int>("DiscountGemToExpandBreedingMax");}
			set	{ setData("DiscountGemToExpandBreedingMax", value); }
		}
		
		/// <summary>
		/// DiscountGemToExpandAnimalStoredMax
		/// </summary>
		public int DiscountGemToExpandAnimalStoredMax {
			get { return this.getData<int>("DiscountGemToExpandAnimalStoredMax");}
			set	{ setData("DiscountGemToExpandAnimalStoredMax", value); }
		}
		
		/// <summary>
		/// PlantStoredSalePrice
		/// </summary>
		public int PlantStoredSalePrice {
			get { return this.getData<int>("PlantStoredSalePrice");}
			set	{ setData("PlantStoredSalePrice", value); }
		}
		
		
		/// <summary>
		/// Get or Create new when record not found.
		/// </summary>
		/// <returns>Created or retrieved model.</returns>
		/// <param name="pCreateIfNotExisting">Create Empty model if not found.</param>
		public static new UserBalanceModel Get(bool pCreateIfNotExisting=true){
			if(sConnector != null){
				// Get() with the default argument reuses the cached model once one is loaded;
				// Get(false) always asks the connector and replaces the cache with its result.
				if(sInstance == null || !pCreateIfNotExisting){
					sInstance = (UserBalanceModel) sConnector.Get<UserBalanceModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}
		
		/// <summary>
		/// Create new model
		/// </summary>
		/// <returns>Created model.</returns>
		public new static UserBalanceModel Create(){
			if(sConnector == null){ return null;	}
			// The new model is returned but not cached, so Get() may return a different, earlier
			// object.
			return (UserBalanceModel) sConnector.Create<UserBalanceModel>();
		}
		
		
		/// <summary>
		/// Tiered result: up to 300 gives 1, up to 1200 gives 2, up to 1800 gives 3, and up to 3600
		/// gives 4. Above that it counts blocks of 3600, rounding a partial block up, multiplies by
		/// GemPerHour and adds 1. Zero or negative input falls into the first tier and gives 1.
		/// </summary>
		public int GetGemNumByRestTime(int restTime) {
			int grow = 0;
			
			if(restTime <= 300) {
				grow = 1;
			} else if(restTime <= 1200) {
				grow = 2;
			} else if(restTime <= 1800) {
				grow = 3;
			} else if(restTime <= 3600) {
				grow = 4;
			} else {
				// Trace: restTime 7300 gives 7300 / 3600 = 2 with remainder 100, so 3 blocks; with
				// GemPerHour 5 the result is 1 + 3 * 5 = 16. Exactly 7200 has no remainder and
				// stays at 2 blocks.
				int gemByTime = restTime / 3600;
				if((restTime % 3600) > 0) {
					gemByTime += 1;
				}
				// Above the last tier the result depends on GemPerHour; if it is 0, every such
				// input yields 1, which is below the 4 of the previous tier.
				grow = 1 + (gemByTime * GemPerHour);
			}
			
			return grow;
		}
		
		#region limit expansion
		/// <summary>
		/// Returns the discounted price when IsDiscountPlantMax is set, otherwise the normal one.
		/// For example, GemToExpandPlantMax 100, DiscountGemToExpandPlantMax 80 and the flag set
		/// gives 80.
		/// </summary>
		public int NeedGemToExpandPlantMax {
			get {
				if (IsDiscountPlantMax) {
					return DiscountGemToExpandPlantMax;
				} else {
					return GemToExpandPlantMax;
				}
			}
		}
		
		/// <summary>
		/// Chooses between DiscountGemToExpandStoredMax and GemToExpandStoredMax by the
		/// IsDiscountStoredMax flag alone; the two prices are not compared.
		/// </summary>
		public int NeedGemToExpandStoredMax {
			get {
				if (IsDiscountStoredMax) {
					return DiscountGemToExpandStoredMax;
				} else {
					return GemToExpandStoredMax;
				}
			}
		}
		
		/// <summary>
		/// Same choice for the breeding capacity, decided by IsDiscountBreedingMax.
		/// </summary>
		public int NeedGemToExpandBreedingMax {
			get {
				if (IsDiscountBreedingMax) {
					return DiscountGemToExpandBreedingMax;
				} else {
					return GemToExpandBreedingMax;
				}
			}
		}
		
		/// <summary>
		/// Same choice for the animal storage capacity, decided by IsDiscountAnimalStoredMax.
		/// </summary>
		public int NeedGemToExpandAnimalStoredMax {
			get {
				if (IsDiscountAnimalStoredMax) {
					return DiscountGemToExpandAnimalStoredMax;
				} else {
					return GemToExpandAnimalStoredMax;
				}
			}
		}
		#endregion limit expansion
		
		/// <summary>
		/// Returns the LpPerGem of the first exchange row, in the order Find yields them, whose
		/// Threshold is at least lp. With rows 10 then 50, lp 30 skips 10 and returns the rate of
		/// 50, while lp 10 returns the rate of 10. If rows come in descending order, a larger
		/// threshold listed first wins.
		/// </summary>
		public float GetGemRangeByLp(int lp) {
			foreach(Jalsato.Service.Eden.UserBalanceExchangeLpModel exchangeModel
			        in UserBalanceExchangeLpModel.Find()) {
				if(lp <= exchangeModel.Threshold) {
					return exchangeModel.LpPerGem;
				}
			}
			// Reached when lp exceeds every threshold or the exchange table is empty; the lp value
			// is put into the message.
			throw new EdenException("invalid shortage lp : lp = {0}", lp);
		}
	}
}
