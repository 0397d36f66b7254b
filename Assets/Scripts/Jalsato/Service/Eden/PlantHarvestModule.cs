/*
 * Harvests a plant in several steps. It computes the plant's Lp and Exp reward, credits both
 * locally and counts the plant in the collection. It plays a gain effect that shows both numbers,
 * picks an adjacent plant of the same kind to focus next, and deletes the harvested plant. Last,
 * it queues a remove request whose response updates level, exp rates, collection events, unlocks
 * and quests. Local models change first, and the response handler later overwrites the level. It
 * overwrites the exp values only when the communication engine is idle.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static Jalsato.Service.Eden.Main;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
	public class PlantHarvestModule
	{
		/// <summary>
		/// Order of the neighbour checks; MAX is the count used to wrap the index, and
		/// getNextPosition maps the four names to y-1, x+1, y+1 and x-1.
		/// </summary>
		private enum REMOVE_DIRECTION
		{
			NORTH_EAST,
			SOUTH_EAST,
			SOUTH_WEST,
			NORTH_WEST,
			MAX
		}

		public PlantHarvestModule ()
		{
		}

		/// <summary>
		/// Returns the Id of the plant chosen for focus, or 0 when none qualifies; onSuccess gets
		/// the same found/not-found answer before the request is queued.
		/// </summary>
		public long Harvest(long instanceId, System.Action<bool> onSuccess)
		{
			long harvestPlantId = 0;
			UserPlantModel plant = UserPlantModel.Get(instanceId);
			// plantの情報保存
			int harvestPlantMasterId = plant.PlantMasterId;
			// plantの収穫量算出
			Hashtable ht = new PlantConfirmModule().GetHarvestPoint(instanceId);
			// GetHarvestPoint hands back boxed values under Lp and Exp; the unboxing casts throw
			// if either is stored as anything but int.
			int lp = (int)ht["Lp"];
			int exp = (int)ht["Exp"];
			// userstatusに情報を保存
			updateUserStatus(lp, exp);
			// plant_collectionに情報を保存
			incrementPlantCollection(harvestPlantMasterId);

			
			// 収穫エフェクトを出す
			PresentationPlantModel presentationPlant = PresentationPlantModel.Get(instanceId);
			
			PresentationMapEffectModule effectPresentationModule = new PresentationMapEffectModule();
			System.Action<object> effectAction = (object obj) => {
				LwfBase dObj = (LwfBase)obj;
				
				// lpのDigitNumを設定
				LwfMovieUtility.SetMovieDelegate(dObj, "DigitNum_Lp", (LWF.Movie pMovie) => {
					// The label follows the digit count, so an lp of 125 selects D3 before the
					// number is drawn.
					pMovie.GotoLabel("D" + lp.ToString().Length);
					LwfMovieUtility.SetDigitNumObject(dObj, "DigitNum_Lp", lp, DigitNum.BlankDigitType.Blank, 10, DigitNum.AlignType.RIGHT);
				});
				
				// expのDigitNumを設定
				LwfMovieUtility.SetMovieDelegate(dObj, "DigitNum_Exp", (LWF.Movie pMovie) => {
					pMovie.GotoLabel("D" + exp.ToString().Length);
					LwfMovieUtility.SetDigitNumObject(dObj, "DigitNum_Exp", exp, DigitNum.BlankDigitType.Blank, 10, DigitNum.AlignType.RIGHT);
				});
			};
			
			// 収穫エフェクトの設定
			effectPresentationModule.SetData(PresentationMapEffectModule.EffectType.effect_plant_gain, presentationPlant.PositionX, presentationPlant.PositionY, -GridPosition.MAP_GRID_Z_MAX, 0, effectAction);

			// 距離が最も近い同種の植物を探す
			UserPlantModel tmpPlant = null;
			// First pass: same plant kind on the same island, Step not 0 and a larger Id, scanned
			// in ascending Id so the lowest adjacent match wins.
			foreach(UserPlantModel tmp in UserPlantModel.Find()
				.Where(m => m.PlantMasterId == harvestPlantMasterId
				&& m.IslandMasterId == plant.IslandMasterId
				&& m.Step != 0
				&& m.Id > instanceId).OrderBy(m => m.Id))
			{
				UserPlantModel candidate = tmp;
				
				// Plants with a gimmick entry qualify only at Step 2; others qualify at any
				// non-zero step.
				if(MasterPlantGimmickModel.Find().Where(lm => lm.PlantMasterId == candidate.PlantMasterId).Count() > 0 && candidate.Step != 2)
				{
					continue;
				}
				
				// Only the four orthogonal neighbours match: harvesting at (5,5) accepts (4,5),
				// (6,5), (5,4) or (5,6), never a diagonal.
				if(plant.X - 1 == candidate.X && plant.Y == candidate.Y || plant.X + 1 == candidate.X && plant.Y == candidate.Y || plant.X == candidate.X && plant.Y - 1 == candidate.Y || plant.X == candidate.X && plant.Y + 1 == candidate.Y)
				{
					tmpPlant = tmp;
					break;
				}
			}

			// 近くに同じ種は見つからなかった場合
			if(tmpPlant == null)
			{
				// 収穫した箇所の四方向にある植物を探す
				REMOVE_DIRECTION direction = REMOVE_DIRECTION.NORTH_EAST;
				// Second pass, used only when the first finds nothing: any Id except the harvested
				// one, checking the four neighbours in enum order and stopping at the first match.
				for( int i = 4; i > 0; i--)
				{
					// 次の位置調べる
					GridPosition tmpPos = getNextPosition(direction, plant.X, plant.Y);
					foreach(UserPlantModel tmp in UserPlantModel.Find()
					        .Where(m => ((m.X == tmpPos.x) && (m.Y == tmpPos.y))
					       && m.PlantMasterId == harvestPlantMasterId
						   && m.IslandMasterId == plant.IslandMasterId
							&& m.Step != 0
							&& m.Id != instanceId))
					{
						// tmpPlant is set before the checks and reset to null at the end of the
						// body, so after the loop it holds a plant only when a break accepted it.
						tmpPlant = tmp;
						
						if(MasterPlantGimmickModel.Find().Where(lm => lm.PlantMasterId == tmpPlant.PlantMasterId).Count() > 0)
						{
							// 動物
							if(tmpPlant.Step == 2)
							{
								// 収穫済み
								break;
							}
						}
						else
						{
							// その他
							break;
						}

						tmpPlant = null;
					}
					
					// 最寄りの植物を発見
					if(tmpPlant != null)
					{
						break;
					}
					
					// Advances to the next direction modulo MAX; four iterations visit each
					// direction once.
					direction = (REMOVE_DIRECTION)(((int)direction + 1) % (int)REMOVE_DIRECTION.MAX);
				}
			}

			// plantを削除する
			UserPlantModel removePlantModel = UserPlantModel.Get(instanceId);
			// Removal follows both searches because they need the harvested plant's coordinates
			// and Id.
			removePlantModel.Remove();

			if(tmpPlant != null)
			{
				ActiveMapElementModule activeMapElementModule = new ActiveMapElementModule();
				// Makes the chosen neighbour the active element and moves the camera to it.
				activeMapElementModule.SetByPlantInstanceId(tmpPlant.Id);
				PresentationCameraModule presentationCameraModule = new PresentationCameraModule();
				presentationCameraModule.PushToActiveMapElement();
			}
			else
			{
				ActiveMapElementModule activeMapElementModule = new ActiveMapElementModule();
				// With no neighbour found, nothing stays selected.
				activeMapElementModule.Clear();
			}
			
			onSuccess(tmpPlant != null);

			UserStatusModel status = UserStatusModel.Get();
			int actual = status.Point;
			// expected is the current point total, which already includes the lp added above.
			int expected = actual;

			var request = new PlantRemoveRequest(plant.IslandMasterId, instanceId,
				(res) =>
			{
				updateUserData(res.Data);
			});
			request.Expected = expected;

			// While a tutorial runs the request is built but not queued, so only the local changes
			// apply.
			if (!TutorialEngine.GetInstance ().IsBusy) {
				CommunicationEngine.GetInstance ().AddRequest (request, false);
			}
			
			if(tmpPlant != null)
			{
				harvestPlantId = tmpPlant.Id;
			}
			
			return harvestPlantId;
		}

		/// <summary>
		/// Any other value, including MAX, returns the given position unchanged.
		/// </summary>
		private GridPosition getNextPosition(REMOVE_DIRECTION direction, int x, int y)
		{
			switch(direction)
			{
			case REMOVE_DIRECTION.NORTH_EAST:
				return new GridPosition(x, y - 1);
			case REMOVE_DIRECTION.SOUTH_EAST:
				return new GridPosition(x + 1, y);
			case REMOVE_DIRECTION.SOUTH_WEST:
				return new GridPosition(x, y + 1);
			case REMOVE_DIRECTION.NORTH_WEST:
				return new GridPosition(x - 1, y);
			}
			
			return new GridPosition(x, y);
		}

		/// <summary>
		/// Progress between the current and next level's Exp thresholds as a percentage capped at
		/// 100 and truncated: thresholds 100 and 300 with exp 150 give 50 / 200 * 100 = 25. Returns
		/// 0 when either level row is missing or the next threshold is 0 or less.
		/// </summary>
		private int estimateExpPercent(int exp)
		{
			int level = EdenUserModel.Get().Level;
			MasterBalanceModel preMaster = MasterBalanceModel.Get(level);
			MasterBalanceModel nextMaster = MasterBalanceModel.Get(level + 1);
			
			if(null == preMaster ||  null == nextMaster || 0 >= nextMaster.Exp)
			{
				return 0;
			}
			
			return (int)Mathf.Min(100, (((float)(exp - preMaster.Exp) / (float)(nextMaster.Exp - preMaster.Exp)) * 100));
		}

		private void updateUserStatus(int lp, int exp)
		{ 
			UserStatusModel userStatus = UserStatusModel.Get();
			userStatus.Point += lp;
			userStatus.ExpValue += exp;
			// The old rate moves into Exp before the new one is computed, so Exp holds the before
			// rate and NextStatusExp the after rate, the same pairing the server response fills.
			userStatus.Exp = userStatus.NextStatusExp;
			userStatus.NextStatusExp = estimateExpPercent(userStatus.ExpValue );
			userStatus.Save ();
		}

		private void updateUserData(JsonData resData)
		{			
			// レスポンスにdataが存在しない場合はリターン
			if (0 == resData.Count)
			{
				// An empty data object leaves every model as it is.
				return;
			}

			// eden_userを更新
			EdenUserModel eden = EdenUserModel.Get(); 
			eden.Level = Convert.ToInt32(resData["after_level"].ToString());
			eden.FriendMax = Convert.ToInt32(resData["after_friend_max"].ToString());
			eden.Save();

			// Exp values are applied only when the communication engine is idle; level and friend
			// max are applied regardless.
			if (!CommunicationEngine.GetInstance().IsBusy()) {
				// userStatusを更新
				UserStatusModel userStatus = UserStatusModel.Get(); 				
				userStatus.ExpValue = Convert.ToInt32(resData["after_exp"].ToString());
				userStatus.Exp = Convert.ToInt32(resData["before_exp_rate"].ToString());
				userStatus.NextStatusExp = Convert.ToInt32(resData["after_exp_rate"].ToString());
				userStatus.Save();
			}

			// マキシマム取得があるかどうか
			JsonData plantCollections = resData["plant_collection"];
			for (int i=0; i<plantCollections.Count; i++) {
				JsonData elem = plantCollections [i];	
				// is_master is parsed from its text; each true entry pushes its own MAX_EXP event
				// with that plant master id.
				bool isMaster = Convert.ToBoolean(elem["is_master"].ToString());
				// マキシマム取得でのUIを再生
				if (isMaster) {
					Hashtable hashtable = new Hashtable();
					hashtable.Add ("plant_master_id", Convert.ToInt32 (elem ["plant_master_id"].ToString()));
					Game.Current.PushUserEvent (Main.UserEvent.EVENT_TYPE.MAX_EXP, hashtable);
				}
			}

			// レベルアップしたかどうか
			if (Convert.ToBoolean(resData["is_level_up"].ToString())) 
			{
				int before_level = Convert.ToInt32 (resData ["before_level"].ToString ());
				int after_level = Convert.ToInt32 (resData ["after_level"].ToString ());

				Hashtable hashtable = new Hashtable ();
				hashtable.Add ("before_level", before_level);
				hashtable.Add ("after_level", after_level);
				
				
				// unlock_list is read here for the level-up event and again below for the unlock
				// data update.
				JsonData unlockList = resData["unlock_list"];
				List<Hashtable> unlockModels = new UserCommonModule ().GetUnlockModels (unlockList);
				
				// UnlockModel が無い場合は「LevelUp」を呼び出す
				if (unlockModels != null && unlockModels.Count > 0) {
					hashtable.Add ("unlock_models", unlockModels);
					// レベルアップ時にunlockItemが出品できる処理
					Game.Current.PushUserEvent (UserEvent.EVENT_TYPE.LEVELUP_UNLOCK, hashtable);
				} else {
					// レベルアップしたときのUIを再生
					Game.Current.PushUserEvent (UserEvent.EVENT_TYPE.LEVELUP, hashtable);
				}
			}

			// ユーザーのunlockデータ更新
			new UserCommonModule ().UpdateUserUnlockData (resData ["unlock_list"]);

			// ユーザーの quest データ更新
			new UserCommonModule().UpdateQuest(resData["quest"]);
		
		}

		private void incrementPlantCollection(int masterId)
		{
			// Counting stops at the master's BorderCount: with BorderCount 10 and TotalCount
			// already 10 the harvest is not counted.
			int maxCount = MasterPlantGrowthModel.Get(masterId).BorderCount;

			UserPlantCollectionModel plantCollection = UserPlantCollectionModel.Get(masterId);
			if( plantCollection.TotalCount >= maxCount){
				return ;
			}

			// 存在しない場合はデフォルト値がセットされている
			plantCollection.PlantMasterId = masterId;
			
			plantCollection.TotalCount++;
			plantCollection.Save();
		}

	}
}
