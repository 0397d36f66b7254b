/*
 * Simulates user state changes locally during the tutorial. It sets the starting island, level,
 * points, gems and gem rate, adjusts points, gems, level and experience, and places, times and
 * removes plants. Each method fetches the model it needs, changes it and saves it at once, so the
 * methods share state only through those stored models. Start writes the starting values that the
 * other methods then adjust.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;

namespace Jalsato {
namespace Service {
namespace Eden {
	public class TutorialUserModule {

		/// <summary>
		/// 初期レベル
		/// </summary>
		private const int START_LEVEL = 1;
		private const int START_LEVEL_MAX = 30;
		private const int START_POINT = 2000;
		private const int START_GEM = 50;
		private const int START_EXPAND = 0;
		private const int START_MAX_PLANT = 3;
		private const int START_MAX_ANIMAL = 8;
		private const int GEM_PER_HOUR = 3;

		public TutorialUserModule ()
		{
		}
		
		public void AddPoint( int point ) {
			UserStatusModel dataModel = UserStatusModel.Get( true );
			dataModel.Point += point;
			dataModel.Save( true );
		}

		/// <summary>
		/// Points are taken only when the balance covers the amount; otherwise they stay unchanged
		/// but are still saved. For example, with Point = 100, SubPoint(150) leaves 100.
		/// </summary>
		public void SubPoint(int point) {
			UserStatusModel dataModel = UserStatusModel.Get( true );
			if( dataModel.Point >= point ) {
				dataModel.Point -= point;
			} 
			dataModel.Save( true );
		}

		public void SetLevel( int level ) {
			EdenUserModel edenuser = EdenUserModel.Get( true );
			edenuser.Level = level;
			edenuser.Save(true);

			UserStatusModel dataModel = UserStatusModel.Get(true);
			dataModel.NextStatusExp = 1;
			dataModel.Save(true);
		}

		/// <summary>
		/// Converts the gained exp into a percentage of the next level's requirement and advances
		/// the progress value modulo 100. It returns early when the next level has no master entry
		/// or its requirement is zero or negative.
		/// </summary>
		public void AddExp( int exp ) {
			EdenUserModel edenuser = EdenUserModel.Get( true );
			MasterBalanceModel m = MasterBalanceModel.Get(edenuser.Level + 1);
			if(m == null || m.Exp <= 0) {
				return;
			}
			float nextp = ((float)exp / (float)m.Exp * 100f);
			
			UserStatusModel dataModel = UserStatusModel.Get( true );
			// The old progress value is kept in Exp before advancing. For example, with m.Exp =
			// 200, exp = 50 gives 25, and progress 90 becomes 115 % 100 = 15.
			dataModel.Exp = dataModel.NextStatusExp;
			dataModel.NextStatusExp += (int)nextp;
			dataModel.NextStatusExp = dataModel.NextStatusExp % 100;
			dataModel.Save( true );
		}

		public void AddGem( int n ) {
			UserStatusModel dataModel = UserStatusModel.Get( true );
			dataModel.Gem += n;
			dataModel.Save( true );
		}

		/// <summary>
		/// This passes the negated amount to AddGem, so unlike SubPoint there is no balance check
		/// and Gem can drop below zero.
		/// </summary>
		public void SubGem( int n ) {
			AddGem( -n );
		}

		public void PutPlant(int x, int y, int masterId, int islandId, long id) {
			MasterPlantModel pm = MasterPlantModel.Get(masterId);
			if (pm == null) {
				ErrorEngine.LogError("[TutorialUserModule] masterId is wrong value in PutPlant()");
				return;
			}
			// The method returns early if a plant with this id already exists, so placing the same
			// id twice keeps the first placement. Only after that check does it fetch with true to
			// fill a new record.
			UserPlantModel model = UserPlantModel.Get(id, false);
			if (model != null) {
				return;
			}
			model = UserPlantModel.Get(id, true);
			model.Id = id;
			model.X = x;
			model.Y = y;
			model.PlantMasterId = masterId;
			model.IslandMasterId = islandId;
			model.BonusExp = pm.AquireExp;
			model.BonusLp = pm.AquireLp;
			// The placement time is written as text in a fixed invariant-culture format, and
			// SetTime uses the same format.
			model.Ptime = new TimeModule().GetCurrentTime().ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
			model.Reduction = 0;
			model.Step = 0;
			model.Save(true);
			
		}

		public Hashtable GetPlantPoint(long id) {
			UserPlantModel model = UserPlantModel.Get(id, false);
			if (model == null) {
				ErrorEngine.LogError("[TutorialUserModule] instanceId is wrong value in GetPlantPoint()");
				return null;
			}
			var h = new Hashtable();
			h["Exp"] = model.BonusExp;
			h["Lp"] = model.BonusLp;
			return h;
		}

		public void RemovePlant( long id ) {
			UserPlantModel model = UserPlantModel.Get(id, false);
			if(model == null) {
				ErrorEngine.LogError("[TutorialUserModule] instanceId is wrong value in RemovePlant()");
				return;
			}
			model.Remove(true);
		}

		public void Start()
		{
			UserIslandModel island = UserIslandModel.Get(1, true);
			island.IslandMasterId = 1;
			island.ExpandNum = START_EXPAND;
			island.PlantMax = START_MAX_PLANT;
			island.AnimalMax = START_MAX_ANIMAL;
			island.Save(true);
			
			EdenUserModel user = EdenUserModel.Get(true);
			user.Level = START_LEVEL;
			user.LevelMax = START_LEVEL_MAX;
			user.ActiveIslandId = 1;
			user.Save(true);
			
			UserStatusModel status = UserStatusModel.Get(true);
			status.Point = START_POINT;
			status.Gem = START_GEM;
			status.Save(true);
			
			UserBalanceModel userBalance = UserBalanceModel.Get(true);
			userBalance.GemPerHour = GEM_PER_HOUR;
			userBalance.Save(true);
		}

		public void SetTime(long plantId, DateTime dt) {
			// Rewrites a plant's placement time, which lets the tutorial move a plant's timing to
			// any given moment.
			UserPlantModel model = UserPlantModel.Get(plantId, true);
			if (model == null) {
				return;
			}
			model.Ptime = dt.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
			model.Save(true);
		}

		public void AddPlantCollection( long id, int count) {
			// Looks up the plant instance to find its master id, then adds count to the collection
			// total for that master id.
			UserPlantModel model = UserPlantModel.Get(id, true);
			UserPlantCollectionModel model2 = UserPlantCollectionModel.Get(model.PlantMasterId, true);
			model2.TotalCount += count;
			model2.Save(true);
		}
	}
}
}
}
