/*
 * Holds the list of suggested users to follow. LoadRecommendedUserModel rebuilds it with every
 * entry unfollowed. Follow and Unfollow are called from FollowUserModule after the server accepts
 * a change, and they flip IsFollow on an existing entry.
 */
using System;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
	public class RecommendedUserModule
	{
		public RecommendedUserModule ()
		{
		}

	public void LoadRecommendedUserModel(JsonData json){
		// A null or empty list returns before Truncate, so earlier suggestions remain.
		if (json == null || json.Count <= 0) {
			return;
		}
		RecommendedUserModel.Truncate(false);
		for (int i = 0; i < json.Count; i++){
			long userId = System.Convert.ToInt64(json[i]["user_id"].ToString());
			RecommendedUserModel recommendedUserModel = RecommendedUserModel.Get(userId,true);
			recommendedUserModel.UserId = userId;
			recommendedUserModel.Level  = System.Convert.ToInt32(json[i]["level"].ToString());
			recommendedUserModel.Nickname = json[i]["nickname"].ToString();
			// Every loaded suggestion starts as not followed, whatever its earlier state.
			recommendedUserModel.IsFollow = false;
			if(json[i]["leader_animal"] != null  && json[i]["leader_animal"].Count > 0){
				recommendedUserModel.IsLeaderAnimal = true;
				recommendedUserModel.AnimalMasterId = System.Convert.ToInt32(json[i]["leader_animal"]["animal_master_id"].ToString());
				recommendedUserModel.AnimalStep = System.Convert.ToInt32(json[i]["leader_animal"]["step"].ToString());
				recommendedUserModel.AnimalCharmMasterId = json[i]["leader_animal"]["charm_master_id"] != null ? System.Convert.ToInt32(json[i]["leader_animal"]["charm_master_id"].ToString()) : 0;
			}
			else{
				recommendedUserModel.IsLeaderAnimal = false;
			}
			recommendedUserModel.Save(false);
		}
	}

	public void Follow(long userId){
		// Get with false gives null for users not in the suggestion list, and those are skipped.
		RecommendedUserModel recommendedUserModel = RecommendedUserModel.Get(userId,false);

		if (recommendedUserModel == null) {
			return;
		}
		recommendedUserModel.IsFollow = true;
		recommendedUserModel.Save(true);
	}
	
	public void Unfollow(long userId){
		RecommendedUserModel recommendedUserModel = RecommendedUserModel.Get(userId,false);

		if (recommendedUserModel == null) {
			return;
		}
		recommendedUserModel.IsFollow = false;
		recommendedUserModel.Save(true);
	}

	}
}
