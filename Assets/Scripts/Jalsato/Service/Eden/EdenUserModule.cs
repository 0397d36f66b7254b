/*
 * Applies a server user-load response to the client's local models. The top-level point and gem
 * values are handled first, then each key of the response is routed to the block that parses that
 * section. Most blocks convert JSON values to numbers through their string form, copy them onto a
 * model fetched by id and call Save; other blocks hand the JSON to another module, such as
 * UserCommonModule, AnimalModule or MinigameModule. The user and status models are fetched once
 * before the loop and shared by every block, so status changes made inside the loop land on the
 * object notified at the end. ConfirmTutorialBit tests bits of the stored tutorial field.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Jalsato.Ville.LitJson;

namespace Jalsato {
namespace Service {
namespace Eden {

	/// <summary>
	/// User data module.
	/// </summary>
	public class EdenUserModule {
		public EdenUserModule ()
		{
		}
		
		/// <summary>
		/// Sections run in the order data.Keys yields them. Each key is tested against every block
		/// with separate ifs, not else-ifs, so keys no block names are simply ignored. A value that
		/// Convert cannot parse throws FormatException or OverflowException out of this method, so
		/// the remaining keys are not processed and neither the tutorial event nor the
		/// notifications at the end run.
		/// </summary>
		public void Response( Response res ) {
			JsonData data = res.Data;
			
			EdenUserModel userModel = EdenUserModel.Get( true );
			UserStatusModel statusModel = UserStatusModel.Get( true );
			
			// local_point and gem sit at the top level of the response rather than under a section
			// key. They are read only when non-null and saved as soon as each is applied.
			if( data["local_point"] != null ) {
				int local_point = Convert.ToInt32(data["local_point"].ToString());
				statusModel.Point = local_point;
				statusModel.Save(false);
			}
			
			if( data["gem"] != null ) {
				int gem =  Convert.ToInt32(data["gem"].ToString());
				statusModel.Gem = gem;
				statusModel.Save(false);
			}
			
			// One shared helper instance serves the balance, unlock_list, quest, medal and
			// concentration sections.
			UserCommonModule commonModule = new UserCommonModule();
			
			foreach(string key in data.Keys) {
				JsonData child = data[key];
				// Every user field is parsed before any is assigned, so a parse failure here
				// throws before userModel is touched.
				if(key.Equals("user")) {
					long user_id = Convert.ToInt64(child["user_id"].ToString());
					long leaderId = Convert.ToInt64(child["leader_animal_id"].ToString());
					int level = Convert.ToInt32(child["level"].ToString());
					int level_max = Convert.ToInt32(child["level_max"].ToString());
					int stored_max = Convert.ToInt32(child["stored_max"].ToString());
					int friend_max = Convert.ToInt32(child["friend_max"].ToString());
					int tutorial = Convert.ToInt32(child["tutorial"].ToString());
					int animal_stored_max = Convert.ToInt32(child["animal_stored_max"].ToString());
					int active_island_id = Convert.ToInt32(child["active_island_id"].ToString());
					string tutorial_end_time = child["tutorial_end_time"].ToString();
					
					userModel.UserId = user_id;
					userModel.LeaderAnimalId = leaderId;
					userModel.Level = level;
					userModel.LevelMax = level_max;
					userModel.StoredMax = stored_max;
					userModel.FriendMax = friend_max;
					userModel.Tutorial = tutorial;
					userModel.AnimalStoredMax = animal_stored_max;
					userModel.ActiveIslandId = active_island_id;
					userModel.TutorialEndTime = tutorial_end_time;
					userModel.Save(false);
				}
				
				if(key.Equals("balance")){
					commonModule.UpdateBalanceModel(child);
				}

				if(key.Equals("animal_balance")){
					JsonData sell=child["sell"];
					// Builds the cross product of step and rarity coefficients, one record per
					// (step, rarity) pair, each holding the product of the two. For example, step
					// "1" = 1.5 and rarity "3" = 2.0 store 3.0 under (1, 3); three steps and four
					// rarities give twelve records.
					foreach(string step_key in sell["step_coefficient"].Keys){
						int step=Convert.ToInt32(step_key);
						foreach(string rare_key in sell["rarity_coefficient"].Keys){
							int rare=Convert.ToInt32(rare_key);
							AnimalSellBalanceModel m=AnimalSellBalanceModel.Get(step, rare, true);
							m.Coefficient=(float)Convert.ToDouble(sell["step_coefficient"][step_key].ToString())*
								(float)Convert.ToDouble(sell["rarity_coefficient"][rare_key].ToString());
							m.Save(false);
						}
					}

					// One growth coefficient is stored per growth type. The keys are numeric
					// strings converted to int ids.
					foreach(string key2 in child["growth"].Keys){
						int growthType=Convert.ToInt32(key2);
						AnimalGrowthBalanceModel m=AnimalGrowthBalanceModel.Get(growthType, true);
						m.Coefficient=(float)Convert.ToDouble(child["growth"][key2].ToString());
						m.Save(false);
					}
					// The hunt block is optional, and the gem throwing coefficient is written only
					// when both the hunt object and its field are non-null.
					if( child["hunt"] != null && child["hunt"]["gem_throwing_coefficient"] != null ){
						AnimalHuntBalanceModel balance = AnimalHuntBalanceModel.Get(true);
						balance.GemThrowingCoefficient = (float)Convert.ToDouble(child["hunt"]["gem_throwing_coefficient"].ToString());
						balance.Save(false);
					}
				}

				if(key.Equals("minigame_balance")){
					// All scalar values from the section, its stage object and its animal object
					// are parsed before model2 is assigned, so a parse failure leaves model2
					// unchanged.
					int continue_gem = Convert.ToInt32(child["continue_gem"].ToString());
					int continue_time = Convert.ToInt32(child["continue_time"].ToString());
					int recovery_heart_max = Convert.ToInt32(child["recovery_heart_max"].ToString());
					int recovery_heart_interval = Convert.ToInt32(child["recovery_heart_interval"].ToString());
					int stored_heart_max = Convert.ToInt32(child["stored_heart_max"].ToString());
					int acquire_lp_help_use = Convert.ToInt32(child["acquire_lp_help_use"].ToString());
					int acquire_lp_help_used = Convert.ToInt32(child["acquire_lp_help_used"].ToString());
					int exchange_heart_for_gem = Convert.ToInt32(child["exchange_heart_for_gem"].ToString());
					int exchange_speed_for_power = Convert.ToInt32(child["exchange_speed_for_power"].ToString());
					int recovery_heart_for_gem = Convert.ToInt32(child["recovery_heart_for_gem"].ToString());
					
					JsonData stage = child["stage"];
					int plant_appearance_max = Convert.ToInt32(stage["plant_appearance_max"].ToString());
					int plant_appearance_interval_for_gem = Convert.ToInt32(stage["plant_appearance_interval_for_gem"].ToString());
					int combo_duration_time = Convert.ToInt32(stage["combo_duration_time"].ToString());
					int combo_score_rate = Convert.ToInt32(stage["combo_score_rate"].ToString());
					int favorite_plant_score_rate = Convert.ToInt32(stage["favorite_plant_score_rate"].ToString());
					int mega_plant_score_rate = Convert.ToInt32(stage["mega_plant_score_rate"].ToString());
					int mega_plant_stamina_rate = Convert.ToInt32(stage["mega_plant_stamina_rate"].ToString());
					int gem_appearance_interval = Convert.ToInt32(stage["gem_appearance_interval"].ToString());
					
					JsonData animal = child["animal"];
					int waiting_move_speed = Convert.ToInt32(animal["waiting_move_speed"].ToString());
					int waiting_distance = Convert.ToInt32(animal["waiting_distance"].ToString());
					int move_speed = Convert.ToInt32(animal["move_speed"].ToString());
					int jump_to_outside_speed = Convert.ToInt32(animal["jump_to_outside_speed"].ToString());
					int jump_to_outside_length = Convert.ToInt32(animal["jump_to_outside_length"].ToString());
					int outside_waiting_time = Convert.ToInt32(animal["outside_waiting_time"].ToString());
					int quit_time = Convert.ToInt32(animal["quit_time"].ToString());
					int full_power_time = Convert.ToInt32(animal["full_power_time"].ToString());
					int minimum_pull_time = Convert.ToInt32(animal["minimum_pull_time"].ToString());
					int pull_out_action_time = Convert.ToInt32(animal["pull_out_action_time"].ToString());
					int emoticon_display_time = Convert.ToInt32(animal["emoticon_display_time"].ToString());

					MinigameBalanceModel model2 = MinigameBalanceModel.Get(true);
					model2.ContinueGem = continue_gem;
					model2.ContinueTime = continue_time;
					model2.RecoveryHeartMax = recovery_heart_max;
					model2.RecoveryHeartInterval = recovery_heart_interval;
					model2.StoredHeartMax = stored_heart_max;
					model2.AcquireLpHelpUse = acquire_lp_help_use;
					model2.AcquireLpHelpUsed = acquire_lp_help_used;
					model2.ExchangeHeartForGem = exchange_heart_for_gem;
					model2.ExchangeSpeedForPower = exchange_speed_for_power;
					model2.RecoveryHeartForGem = recovery_heart_for_gem;
					model2.PlantAppearanceMax = plant_appearance_max;
					model2.PlantAppearanceIntervalForGem = plant_appearance_interval_for_gem;
					model2.ComboDurationTime = combo_duration_time;
					model2.ComboScoreRate = combo_score_rate;
					model2.FavoritePlantScoreRate = favorite_plant_score_rate;
					model2.MegaPlantScoreRate = mega_plant_score_rate;
					model2.MegaPlantStaminaRate = mega_plant_stamina_rate;
					model2.GemAppearanceInterval = gem_appearance_interval;
					model2.WaitingMoveSpeed = waiting_move_speed;
					model2.WaitingDistance = waiting_distance;
					model2.MoveSpeed = move_speed;
					model2.JumpToOutsideSpeed = jump_to_outside_speed;
					model2.JumpToOutsideLength = jump_to_outside_length;
					model2.OutsideWaitingTime = outside_waiting_time;
					model2.QuitTime = quit_time;
					model2.FullPowerTime = full_power_time;
					model2.MinimumPullTime = minimum_pull_time;
					model2.PullOutActionTime = pull_out_action_time;
					model2.EmoticonDisplayTime = emoticon_display_time;
					model2.Save(false);
					
					// Entries are stored by their speed value. If the list holds two entries with
					// the same speed, the later one overwrites the earlier.
					JsonData animalList = child["animal_speed"];
					for(int i = 0; i < animalList.Count;++i) {
						JsonData speedData = animalList[i];
						int speed = Convert.ToInt32(speedData["speed"].ToString());
						int value = Convert.ToInt32(speedData["value"].ToString());
						MinigameAnimalSpeedBalanceModel model3 = MinigameAnimalSpeedBalanceModel.Get(speed, true);
						model3.Speed = speed;
						model3.Value = value;
						model3.Save(false);
					}

					JsonData animalGrowth = child["animal_growth"];
					// Entries are stored by growth_type, so a repeated type in the list keeps the
					// last entry's rate.
					for(int i = 0; i < animalGrowth.Count;++i) {
						JsonData growthData = animalGrowth[i];
						int growthType = Convert.ToInt32(growthData["growth_type"].ToString());
						int rate = Convert.ToInt32(growthData["rate"].ToString());
						MinigameAnimalGrowthBalanceModel model4 = MinigameAnimalGrowthBalanceModel.Get(growthType, true);
						model4.GrowthType = growthType;
						model4.Rate = rate;
						model4.Save(false);
					}
				}
				
				if(key.Equals("user_deck")){
					new UserCommonModule().UpdateDeck(child,false);
				}
				
				if(key.Equals("user_minigame")) {
					// user_minigame is an array, and each element is stored under its own minigame
					// master id.
					for(int i = 0; i < child.Count;++i) {
						JsonData minigameData  = child[i];
						int minigameMasterId = Convert.ToInt32(minigameData["minigame_master_id"].ToString());
						int playCount = Convert.ToInt32(minigameData["play_count"].ToString());
						int clearCount = Convert.ToInt32(minigameData["clear_count"].ToString());
						int maxScore = Convert.ToInt32(minigameData["max_score"].ToString());
						UserMinigameModel model =UserMinigameModel.Get(minigameMasterId, true);
						model.MinigameMasterId = minigameMasterId;
						model.PlayCount = playCount;
						model.ClearCount = clearCount;
						model.MaxScore = maxScore;
						model.Save(false);
					}
				}
				
				if(key.Equals("user_status")) {
					// These values go onto the shared statusModel that is notified after the loop.
					int nextStatusExp = Convert.ToInt32(child["exp_rate"].ToString());
					statusModel.NextStatusExp = nextStatusExp;
					statusModel.ExpValue = Convert.ToInt32(child["exp"].ToString());
					statusModel.Save(false);
				}

				if(key.Equals("user_unlock")) {
					// Records are stored by the (target_type, target_value) pair, so one type can
					// hold several unlocked values.
					for(int i = 0; i < child.Count;++i) {
						JsonData unlockData = child[i];
						int type = Convert.ToInt32(unlockData["target_type"].ToString());
						int value = Convert.ToInt32(unlockData["target_value"].ToString());
						UserUnlockModel model = UserUnlockModel.Get(type, value, true);
						model.TargetType = type;
						model.Targetvalue = value;
						model.Save(true);
					}
				}

				if(key.Equals("animal_hunt")) {
					// An empty animal_hunt object means there is nothing to read, and the stored
					// hunt model is left as it was.
					if(child.Count != 0) {
						string huntId = child["hunt_id"].ToString();
						int animalMasterId = Convert.ToInt32(child["animal_master_id"].ToString());
						long plantInstanceId = Convert.ToInt64(child["plant_instance_id"].ToString());
						int requireRemains = Convert.ToInt32(child["required_remains"].ToString());
						int isEscapting = Convert.ToInt32(child["is_escaping"].ToString());
						int plantGimmickPropertyMasterId = Convert.ToInt32(child["plant_gimmick_property_master_id"].ToString());
						AnimalHuntModel model = AnimalHuntModel.Get(true);
						model.HuntId = huntId;
						model.AnimalMasterId = animalMasterId;
						model.PlantInstanceId = plantInstanceId;
						model.RequiredRemains = requireRemains;
						model.PlantGimmickPropertyMasterId = plantGimmickPropertyMasterId;
						model.IsEscaping = isEscapting;
						model.Save(false);
					}
				}
				if(key.Equals("animal_breeding")) {
					new AnimalBreedingModule().UpdateBreedingModel(child);
				}

				if(key.Equals("minigame")) {
					new MinigameModule().LoadMinigameData(child);
				}
				if(key.Equals("minigame_event")) {
					new MinigameEventModule().LoadMinigameEventData(child);
				}
				if(key.Equals("hunt_event")) {
					new HuntEventModule().Load(child);
				}
				
				if(key.Equals("user_present")){
					UserCommonModule commonModuleModule=new UserCommonModule();
					// Each present entry is passed to the helper one at a time, in array order.
					for(int i=0;i<child.Count;i++){
						JsonData present=child[i];
						commonModuleModule.UpdatePresent(present,false);
					}
				}
				
				if(key.Equals("user_quest")){
					// Quests are stored by quest master id. ctime is copied as text without
					// parsing.
					for(int i=0;i<child.Count;i++){
						JsonData m=child[i];
						int masterId=Convert.ToInt32(m["quest_master_id"].ToString());
						int progress=Convert.ToInt32(m["progress"].ToString());
						int is_clear=Convert.ToInt32(m["is_clear"].ToString());
						int receive_incentive=Convert.ToInt32(m["receive_incentive"].ToString());
						string ctime=m["ctime"].ToString();
						
						UserQuestModel item=UserQuestModel.Get(masterId, true);
						item.QuestMasterId=masterId;
						item.Progress=progress;
						item.IsClear=is_clear;
						item.ReceiveIncentive=receive_incentive;
						item.Ctime=ctime;
						item.Save(false);
					}
				}
				
				if(key.Equals("unlock_list")) {
					commonModule.UpdateUserUnlockData(child);
				}
				
				if(key.Equals("quest")) {
					commonModule.UpdateQuest(child);
				}

				if(key.Equals("quest_config")) {
					UserQuestConfigModel configModel = UserQuestConfigModel.Get(true);
					configModel.TutorialLimitTime = Convert.ToInt32(child["tutorial_limit_time"].ToString());
					configModel.Save(false);
				}
				
				if(key.Equals("user_plant_collection")) {
					// Collection entries are stored by plant master id and carry the three gimmick
					// animal ids as given.
					for(int i = 0; i < child.Count;++i) {
						JsonData plantCollectionData = child[i];
						int plantMasterId = Convert.ToInt32(plantCollectionData["plant_master_id"].ToString());
						int totalCount = Convert.ToInt32(plantCollectionData["total_count"].ToString());
						int gimmick1 = Convert.ToInt32(plantCollectionData["gimmick_animal1"].ToString());
						int gimmick2 = Convert.ToInt32(plantCollectionData["gimmick_animal2"].ToString());
						int gimmick3 = Convert.ToInt32(plantCollectionData["gimmick_animal3"].ToString());

						UserPlantCollectionModel model = UserPlantCollectionModel.Get(plantMasterId, true);
						
						model.PlantMasterId = plantMasterId;
						model.TotalCount = totalCount;
						model.GimmickAnimal1 = gimmick1;
						model.GimmickAnimal2 = gimmick2;
						model.GimmickAnimal3 = gimmick3;
						model.Save(true);
					}
				}
				if(key.Equals("user_animal_collection") ) {
					// Records are stored by the (animal_master_id, step) pair, so one animal
					// reached at two steps produces two separate records.
					for(int i = 0; i < child.Count;++i) {
						JsonData animalCollectionData = child[i];
						int animalMasterId = Convert.ToInt32(animalCollectionData["animal_master_id"].ToString());
						int step = Convert.ToInt32(animalCollectionData["step"].ToString());

						UserAnimalCollectionModel model = UserAnimalCollectionModel.Get(animalMasterId, step, true);
						model.AnimalMasterId = animalMasterId;
						model.Step = step;
						model.Save(false);
					}
				}

				if(key.Equals("user_plant_stored") ) {
					// Stored plant and decoration counts are stored by master id, and remains
					// replaces the previous count rather than adding to it.
					for(int i = 0; i < child.Count;++i) {
						JsonData child2 = child[i];
						int masterId = Convert.ToInt32(child2["plant_master_id"].ToString());
						int remains = Convert.ToInt32(child2["remains"].ToString());
						
						PlantItemBoxModel model = PlantItemBoxModel.Get(masterId, true);
						model.PlantMasterId = masterId;
						model.Remains = remains;
						model.Save(true);
					}
				}
				
				if(key.Equals("user_decoration_stored") ) {
					for(int i = 0; i < child.Count;++i) {
						JsonData child2 = child[i];
						int masterId = Convert.ToInt32(child2["decoration_master_id"].ToString());
						int remains = Convert.ToInt32(child2["remains"].ToString());
						
						DecorationItemBoxModel model = DecorationItemBoxModel.Get(masterId, true);
						model.DecorationMasterId = masterId;
						model.Remains = remains;
						model.Save(true);
					}
				}
				
				if(key.Equals("user_animal_stored")){
					AnimalModule module=new AnimalModule();
					// Each stored animal entry is passed to AnimalModule in array order.
					for(int i=0;i<child.Count;i++){
						module.UpdateModel(child[i],false);
					}
				}
				if(key.Equals("user_animal_charm_stored")) {
					new AnimalCharmModule().UpdateModels(child, false);
				}


				if(key.Equals("user_gemsale") ) {
					// This section is an array of bare shop master ids, so each element itself is
					// converted, not a field inside it.
					for(int i=0;i<child.Count;++i) {
						int shopMasterId = Convert.ToInt32(child[i].ToString());
						UserGemSaleModel model = UserGemSaleModel.Get(shopMasterId, true);
						model.ShopMasterId = shopMasterId;
						model.Save(false);
					}
				}

				// Both sale pack keys write into the same single model. When a response carries
				// both, whichever key data.Keys yields later overwrites the other's values.
				if( key.Equals("user_salepack") || key.Equals("user_salepack_special")) {
					if(child.Count > 0) {
						UserSalePackModel model = UserSalePackModel.Get(true);
						model.ShopMasterId = Convert.ToInt32(child["shop_master_id"].ToString());
						model.Gem =  Convert.ToInt32(child["gem"].ToString());
						model.ClosedAt = child["closed_at"].ToString();
						// asset_id is optional and falls back to 1 when absent. remains is also
						// optional, but when absent it keeps whatever value the model already
						// held.
						model.AssetId = 1;
						if(child["asset_id"] != null) {
							model.AssetId = Convert.ToInt32(child["asset_id"].ToString());
						}
						if( child["remains"] != null ) {
							model.Remains = Convert.ToInt32(child["remains"].ToString());
						}
						model.Save(false);
					}
				}
				if(key.Equals("user_invitepack")){
					// The invite pack and notice sections are read only when their object is
					// non-empty; otherwise the stored model keeps its old values.
					if(child.Count > 0) {
						int masterId=Convert.ToInt32(child["master_id"].ToString());
						string closed_at=child["closed_at"].ToString();
						
						UserInvitePackModel item=UserInvitePackModel.Get(true);
						item.MasterId=masterId;
						item.ClosedAt=closed_at;
						item.Save(false);
					}
				}
				
				if( key.Equals("friendcode") ) {
					EdenUserModel edenUser = EdenUserModel.Get(true);
					// friendcode is a plain value, not an object, so its string form is stored
					// directly.
					edenUser.Friendcode = child.ToString();
					edenUser.Save(false);
				}

				if( key.Equals("user_notice") && child.Count > 0) {
					int id = Convert.ToInt32(child["id"].ToString());
					int type = Convert.ToInt32(child["type"].ToString());
					UserNoticeModel toNoticeModel = UserNoticeModel.Get(true);
					toNoticeModel.Id = id;
					toNoticeModel.Type = type;
					toNoticeModel.Save(false);
				}	

				if ( key.Equals("invite_notice") ) {
					InviteNoticeModel toInviteNoticeModel = InviteNoticeModel.Get(true);
					// Convert.ToBoolean accepts "True" or "False" in any letter case and throws
					// FormatException for other text.
					toInviteNoticeModel.IsActive = Convert.ToBoolean(child.ToString());
					toInviteNoticeModel.Save(false);
				}

				if ( key.Equals("notice_banner") ) {
					for(var i = 0; i < child.Count; ++i) {
						var toNoticeBannerData = child[i];
						int noticeType = Convert.ToInt32(toNoticeBannerData["notice_type"].ToString());
						NoticeBannerModel toNoticeBannerModel = NoticeBannerModel.Get(noticeType, true);
						toNoticeBannerModel.NoticeType = noticeType;
						toNoticeBannerModel.Save(false);
					}
				}

				if ( key.Equals("share_incentive") ) {
					var toShareIncentiveModel = ShareIncentiveModel.Get(true);
					toShareIncentiveModel.Animal = Convert.ToInt32(child["animal"].ToString());
					toShareIncentiveModel.Save(false);
				}

				if ( key.Equals("share_post_info") ) {

					// Share posts are stored by their position in the array. Entry 0 is written to
					// record 0 and so on, and this loop touches only indices 0 to Count−1.
					for(var i = 0; i < child.Count; ++i) {
						string message = child[i]["message"].ToString();
						string redirectUrlTwitter = child[i]["redirect_url_twitter"].ToString();
						string redirectUrlFacebook = child[i]["redirect_url_facebook"].ToString();

						var toSharePostInfoModel = SharePostInfoModel.Get(i, true);
						toSharePostInfoModel.Message= message;
						toSharePostInfoModel.RedirectUrlTwitter = redirectUrlTwitter;
						toSharePostInfoModel.RedirectUrlFacebook = redirectUrlFacebook;
						toSharePostInfoModel.Save(false);
					}
				}

				if( key.Equals("hc_sale") ) {
					HcSaleModel toHcSaleModel = HcSaleModel.Get(true);
					toHcSaleModel.IsActive = Convert.ToBoolean(child.ToString());
					toHcSaleModel.Save(false);
				}

				if( key.Equals("user_animal_medal_stored")) {
					commonModule.UpdateUserAnimalMedalStored(child);
				}

				if( key.Equals("concentration")) {
					commonModule.UpdateConcentrationData(child);
				}

				if ( key.Equals("concentration_balance") ) {
					var concentrationBalanceModel = ConcentrationBalanceModel.Get(true);
					concentrationBalanceModel.ContinueGem = Convert.ToInt32(child["continue_gem"].ToString());
					concentrationBalanceModel.Save(false);
				}

				if ( key.Equals("gacha_info") ) {
					var toGachaInfoModel = GachaInfoModel.Get(true);
					toGachaInfoModel.IsExistsGacha = Convert.ToBoolean(child["exists_gacha"].ToString());
					toGachaInfoModel.Save(false);
				}

				if ( key.Equals("new_user_info") ) {
					var toNewUserLoginBonusModel = NewUserLoginBonusModel.Get(true);
					toNewUserLoginBonusModel.IsOpen = Convert.ToBoolean(child["is_open"].ToString());
					// BonusList is replaced with a fresh list on every load and refilled in array
					// order, so [5, 10, 20] yields {5, 10, 20}, and an absent or empty bonus_list
					// leaves it empty.
					toNewUserLoginBonusModel.BonusList = new List<int>();
					if( child["bonus_list"] != null && child["bonus_list"].Count > 0 ) {
						foreach( var toBonus in (IEnumerable)child["bonus_list"] ) {
							toNewUserLoginBonusModel.BonusList.Add( Convert.ToInt32(toBonus.ToString()));
						}
					}
					toNewUserLoginBonusModel.NewIndex = Convert.ToInt32(child["new_index"].ToString());
					toNewUserLoginBonusModel.Save(false);
				}
			}

			//チュートリアルの時は通知しない。
			if (TutorialEngine.GetInstance().IsBusy) {
				// While the tutorial is running, the engine receives a load-completed event in
				// place of the model notifications.
				TutorialEngine.GetInstance().Event( TutorialEvent.UserLoad_Completed );
			} else {
				userModel.Notify();
				statusModel.Notify();
			}

		}

		
		/// <summary>
		/// Tests a bit mask against the stored tutorial field. For example, with Tutorial = 5
		/// (binary 101), i = 4 gives 5&amp;4 = 4, which returns true, and i = 2 gives 0, which
		/// returns false. A mask with several bits returns true if any of them is set, and i = 0
		/// always returns false.
		/// </summary>
		public static bool ConfirmTutorialBit( int i ) {
			EdenUserModel edenUser = EdenUserModel.Get( true );
			return (edenUser.Tutorial&i) != 0;
		}
	}
}
}
}
