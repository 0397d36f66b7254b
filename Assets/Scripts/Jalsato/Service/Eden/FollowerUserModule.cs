/*
 * Mirrors the server's list of users who follow the player. LoadFollowerUserModel rebuilds the set
 * and UpdateFollowerUserModel upserts one entry. Follow and Unfollow are called from
 * FollowUserModule after a follow change succeeds, and they flip IsMutual between 1 and 0 on an
 * existing record.
 */
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
    public class FollowerUserModule
    {
        public FollowerUserModule()
        {
        }

	public void LoadFollowerUserModel(JsonData json){
		// A null or empty list returns before Truncate, so the previous records are kept.
		if (json == null || json.Count <= 0) {
			return;
		}
		
		FollowerUserModel.Truncate(false);
		for (int i = 0; i < json.Count; i++){
			long userId = System.Convert.ToInt64(json[i]["user_id"].ToString());
			FollowerUserModel followerUserModel = FollowerUserModel.Get(userId,true);
			followerUserModel.UserId = userId;
			followerUserModel.Level  = System.Convert.ToInt32(json[i]["level"].ToString());
			followerUserModel.Nickname = json[i]["nickname"].ToString();
			followerUserModel.IsMutual = System.Convert.ToInt32(json[i]["is_mutual"].ToString());
			// charm_master_id defaults to 0 when absent; without a leader animal, only
			// IsLeaderAnimal is reset.
			if(json[i]["leader_animal"] != null  && json[i]["leader_animal"].Count > 0){
				followerUserModel.IsLeaderAnimal = true;
				followerUserModel.AnimalMasterId = System.Convert.ToInt32(json[i]["leader_animal"]["animal_master_id"].ToString());
				followerUserModel.AnimalStep = System.Convert.ToInt32(json[i]["leader_animal"]["step"].ToString());
				followerUserModel.AnimalCharmMasterId = json[i]["leader_animal"]["charm_master_id"] != null ? System.Convert.ToInt32(json[i]["leader_animal"]["charm_master_id"].ToString()) : 0;
			}
			else{
				followerUserModel.IsLeaderAnimal = false;
			}
			followerUserModel.Save(false);
		}
}

	public void Follow(long userId){
		// Get with false returns null for an unknown id, so following someone who is not a
		// follower changes nothing here.
		FollowerUserModel followerUserModel = FollowerUserModel.Get(userId,false);
		
		if (followerUserModel == null) {
			return;
		}
		followerUserModel.IsMutual = 1;
		followerUserModel.Save(true);
	}

	public void Unfollow(long userId){
		FollowerUserModel followerUserModel = FollowerUserModel.Get(userId,false);
		
		if (followerUserModel == null) {
			return;
		}
		followerUserModel.IsMutual = 0;
		followerUserModel.Save (true);
	}

	public void UpdateFollowerUserModel(JsonData json){
		if (json == null) {
			return;
		}
		// Unlike the list load, this leaves IsLeaderAnimal and the animal fields untouched.
		long userId = System.Convert.ToInt64(json["user_id"].ToString());
		FollowerUserModel followerUserModel = FollowerUserModel.Get(userId, true);
		followerUserModel.UserId = userId;
		followerUserModel.Level  = System.Convert.ToInt32(json["level"].ToString());
		followerUserModel.Nickname = json["nickname"].ToString();
		followerUserModel.IsMutual = System.Convert.ToInt32(json["is_mutual"].ToString());
		followerUserModel.Save(true);
	}

    }
}
