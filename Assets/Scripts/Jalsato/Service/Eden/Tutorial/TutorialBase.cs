/*
 * Base for a tutorial built from an ordered Step array that subclasses fill in. The current step
 * is looked up from TutorialModel's Index on every Init, Event and ShouldSkip call, so moving to
 * another step means changing that saved index, not any field here. The protected helpers act out
 * game actions through TutorialUserModule: placing plants with or without charging the shop price,
 * harvesting with a gain effect, dropping seeds and setting the cursor.
 */
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden.Tutorial
{
	public abstract class TutorialBase
	{
		/// <summary>
		/// Stays null until a subclass assigns it. getStep, the indexer and GetNumSteps all read
		/// it.
		/// </summary>
		protected Step[] mSteps = null;
		
		public abstract void UpdateResult();
		
		protected TutorialBase ()
		{
		}
		public virtual void OnStart()
		{
		}
		public void Init()
		{
			getStep().Init();
		}
		public bool Event(TutorialEvent e, object obj = null)
		{
			return getStep().Event(e, obj);
		}
		public bool ShouldSkip(TutorialEvent e, object obj)
		{
			return getStep().ShouldSkip(e, obj);
		}
		public virtual bool ShouldAddView(string view)
		{
			return true;
		}
		
		Step getStep()
		{
			var model = TutorialModel.Get();
			
			// An index outside the array is rethrown as a TutorialException that carries the
			// tutorial id and the index.
			try
			{
				return mSteps[model.Index];
			}
			catch (IndexOutOfRangeException)
			{
				throw new TutorialException("Failed to get tutorial step for {0} {1}", model.Id, model.Index);
			}
		}
		
		public Step this[int index]
		{
			get
			{
				return mSteps[index];
			}
		}
		public int GetNumSteps()
		{
			return mSteps.Length;
		}
		
		// リロードして作り直したマップでも使うので、serversラッパーする前に呼びださないこと。
		protected void putCompletePlant(int x, int y, int plantId, long instanceId)
		{
			// putPlant returns early when the instance already exists, but the ADULT step is still
			// set and saved afterwards.
			putPlant(x, y, plantId, instanceId, true);
			var userPlant = UserPlantModel.Get(instanceId, false);
			userPlant.Step = (int)PlantModel.GrowthStep.ADULT;
			userPlant.Save();
		}
		
		protected string getFirstPlantName()
		{
			// Returns an empty string when no shop entry is in the plant category.
			var plant = getFirstPlant();
			if (plant != null)
			{
				return plant.Name;
			}
			return string.Empty;
		}
		
		protected int getFirstPlantMasterId()
		{
			return getFirstPlant().Id;
		}
		
		protected int getPlantMasterIdByShopIndex(int i)
		{
			// The shop index maps through PlantShopModel to a shop master row, and that row's
			// MasterId is returned. A missing shop entry throws.
			var shop = PlantShopModel.Get(i, false);
			if (shop == null)
			{
				throw new EdenException("no plant shop model for index {0}", i);
			}
			var shopMasterId = shop.ShopMasterId;
			var model = MasterShopModel.Get(shopMasterId);
			return model.MasterId;
		}
		
		protected MasterPlantModel getFirstPlant()
		{
			// Returns the first shop entry, in Find order, whose category is PLANT.
			foreach (var s in MasterShopModel.Find())
			{
				if (s.Category == (int)ShopModel.Category.PLANT)
				{
					return MasterPlantModel.Get(s.MasterId);
				}
			}
			return null;
		}
		
		protected int getPrice(int id, int category = (int)ShopModel.Category.PLANT)
		{
			foreach (var s in MasterShopModel.Find())
			{
				if (s.Category == category && s.MasterId == id)
				{
					return s.PurchasePrice;
				}
			}
			// Reached only when no shop entry matches both the category and the master id.
			throw new TutorialException("unknown shop item (category={0}, masterId={1}", category, id);
		}
		
		protected void putPlant(int x, int y, int plantId, long instanceId, bool prepare = false) // prepare=trueのときは、gemを減らさない。
		{
			// An instance id that already exists makes this a no-op, and no price is charged.
			var userPlant = UserPlantModel.Get(instanceId, false);
			if (userPlant != null)
			{
				return;
			}
			var user = new TutorialUserModule();
			user.PutPlant(x, y, plantId, (int)ShopModel.Category.PLANT, instanceId);
			if (!prepare)
			{
				// Example: a plant priced 30 takes 30 points from the user.
				user.SubPoint(getPrice(plantId));
			}
		}
		
		protected void harvest(long id)
		{
			var user = new TutorialUserModule();
			var result = user.GetPlantPoint(id);
			// Exp and Lp are added to the user first. The plant's presentation position is read
			// before RemovePlant, and the effect is placed there.
			var exp = (int)result["Exp"];
			var lp = (int)result["Lp"];
			user.AddExp(exp);
			user.AddPoint(lp);
			user.AddPlantCollection(id, 1);
			
			var plant = PresentationPlantModel.Get(id);
			new PresentationMapEffectModule().SetData(PresentationMapEffectModule.EffectType.effect_plant_gain, plant.PositionX, plant.PositionY, plant.PositionZ, 0, (obj) =>
			{
				var lwf = ((LwfBase)obj);
				LwfMovieUtility.SetMovieDelegate(lwf, "DigitNum_Lp", (pMovie) =>
				{
					// The digit count picks the label: Lp 250 selects D3.
					pMovie.GotoLabel("D" + lp.ToString().Length);
					LwfMovieUtility.SetDigitNumObject(lwf, "DigitNum_Lp", lp, DigitNum.BlankDigitType.Blank, 10, DigitNum.AlignType.RIGHT);
				});
				LwfMovieUtility.SetMovieDelegate(lwf, "DigitNum_Exp", (pMovie) =>
				{
					pMovie.GotoLabel("D" + exp.ToString().Length);
					LwfMovieUtility.SetDigitNumObject(lwf, "DigitNum_Exp", exp, DigitNum.BlankDigitType.Blank, 10, DigitNum.AlignType.RIGHT);
				});
			}, delegate {
				// When the effect ends, Effect_Harvest is sent to the engine's current tutorial.
				TutorialEngine.GetInstance().Tutorial.Event(TutorialEvent.Effect_Harvest);
			});
			
			user.RemovePlant(id);
			// The active map element table is truncated only when it exists.
			if (PresentationActiveMapElementModel.TableExists)
			{
				PresentationActiveMapElementModel.Truncate(false);
			}
		}
		
		// ShopIndexで指定できるようにしておく。
		// shopIdを指定しなくても、新規チュートリアル用に0を入れてるので、いつもセーブデータから引いている値とは違うかもしれない。
		protected void putSeed(int x, int y, int shopId = 0)
		{
			// The shop index resolves through PlantShopModel and MasterShopModel to the seed's
			// master id, which starts a floating placement object at the cell.
			var seedId = MasterShopModel.Get(PlantShopModel.Get(shopId, true).ShopMasterId).MasterId;
			new FloatingObjectModule().Start(MasterObjectTypeModel.ObjectType.PLANT, seedId, new GridPosition(x, y), 0, 0);
		}
		
		// use TutorialEvent.MapInteraction_Drag/Move/Activate
		protected GridPosition setCursorOnVacant(int x, int y)
		{
			var p = new GridPosition(x, y);
			// Selects the vacant cell as the active map element under the unknown active id, and
			// returns the same position so callers can compare against it.
			new ActiveMapElementModule().SetForTutorial(MasterObjectTypeModel.ObjectType.VACANT, ActiveMapElementModule.UNKNOWN_ACTIVE_ID, p);
			return p;
		}
		
		// ----------------------------------------------
		// not related to step or tutorial
		protected string getMessage(string key)
		{
			var text = MasterTutorialTextModel.GetMessage(key);
			// A key with no text only logs a warning, and the text is still returned.
			if (text == string.Empty)
			{
				ErrorEngine.LogWarning("no message for key ({0})", key);
			}
			return text;
		}
	}
}
