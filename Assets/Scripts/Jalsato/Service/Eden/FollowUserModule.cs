/*
 * Keeps local records of the users the player follows in step with the server. LoadFollowUserModel
 * replaces the whole set from a list response, and UpdateFollowUserModel upserts one entry. Both
 * set IsFollow to true and copy an optional leader animal. After a successful request,
 * SendFollowAdd and SendFollowRemove also update the follower list, the recommended list and the
 * follow count in FriendInfoModule, so all of these agree on who is followed. Completion callbacks
 * wait until any popup is closed.
 */
using System;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
	public class FollowUserModule
	{
		/// <summary>
		/// Page size for the follow list: FriendInfoModule.GetFollowTotalPage divides by it, so 45
		/// follows give (44 / 20) + 1 = 3 pages.
		/// </summary>
		public const int OFFSET_LENGTH = 20;

		public FollowUserModule()
		{

		}

	public void LoadFollowUserModel(JsonData json){
		// A null or empty list returns before Truncate, so the stored follow records stay as they
		// were.
		if (json == null || json.Count <= 0) {
			return;
		}
		// Clears the old records so that users missing from the new list do not linger.
		FollowUserModel.Truncate(false);
		for (int i = 0; i < json.Count; i++){
			long userId = System.Convert.ToInt64(json[i]["user_id"].ToString());
			FollowUserModel followUserModel = FollowUserModel.Get(userId,true);
			followUserModel.UserId = userId;
			followUserModel.Level  = System.Convert.ToInt32(json[i]["level"].ToString());
			followUserModel.Nickname = json[i]["nickname"].ToString();
			followUserModel.IsMutual = System.Convert.ToInt32(json[i]["is_mutual"].ToString());
			followUserModel.IsFollow = true;
			// A missing or empty leader_animal only resets IsLeaderAnimal and leaves the earlier
			// animal ids on the record; charm_master_id falls back to 0 when absent.
			if(json[i]["leader_animal"] != null  && json[i]["leader_animal"].Count > 0){
				followUserModel.IsLeaderAnimal = true;
				followUserModel.AnimalMasterId = System.Convert.ToInt32(json[i]["leader_animal"]["animal_master_id"].ToString());
				followUserModel.AnimalStep = System.Convert.ToInt32(json[i]["leader_animal"]["step"].ToString());
				followUserModel.AnimalCharmMasterId = json[i]["leader_animal"]["charm_master_id"] != null ? System.Convert.ToInt32(json[i]["leader_animal"]["charm_master_id"].ToString()) : 0;
			}
			else{
				followUserModel.IsLeaderAnimal = false;
			}
			followUserModel.Save(false);
		}
		
	}

	public void UpdateFollowUserModel(JsonData json){
		if (json == null) {
			return;
		}
		// Same field mapping as one pass of the list loop, but other records are not cleared and
		// the save passes true.
		long userId = System.Convert.ToInt64(json["user_id"].ToString());
		FollowUserModel followUserModel = FollowUserModel.Get(userId,true);
		followUserModel.UserId = userId;
		followUserModel.Level  = System.Convert.ToInt32(json["level"].ToString());
		followUserModel.Nickname = json["nickname"].ToString();
		followUserModel.IsMutual = System.Convert.ToInt32(json["is_mutual"].ToString());
		followUserModel.IsFollow = true;
		if (json["leader_animal"] != null && json["leader_animal"].Count > 0){
			followUserModel.IsLeaderAnimal = true;
			followUserModel.AnimalMasterId = System.Convert.ToInt32(json["leader_animal"]["animal_master_id"].ToString());
			followUserModel.AnimalStep = System.Convert.ToInt32(json["leader_animal"]["step"].ToString());
			followUserModel.AnimalCharmMasterId = json["leader_animal"]["charm_master_id"] != null ? System.Convert.ToInt32(json["leader_animal"]["charm_master_id"].ToString()) : 0;
		}
		else{
			followUserModel.IsLeaderAnimal = false;
		}
		followUserModel.Save(true);
	}

	public void SendFollowAdd(long userId,string userName, bool isFollowMessage, Action<bool> completed = null) {
		bool isSuccess = false;
		// The limit is checked locally before any request: at FriendMax follows, error 31503 is
		// shown and completed receives false once the popup closes.
		if(FriendInfoModel.Get(true).FollowCount >= EdenUserModel.Get(true).FriendMax){
			ViewEngine.GetInstance().ShowPopup(		global::LwfPopupWindow.WindowType.S,
													global::LwfPopupWindow.BackgroundType.NORMAL,
													global::LwfPopupWindow.Label.SHOW,
													MasterTextModel.GetErrorMessage(31503),
													string.Empty,
													string.Empty,
													string.Empty,
													0,0,0,0,0,0,-1,-1,
													null,
													null,
													null,
													delegate
													{
														if (completed != null) completed(isSuccess);
													});
			return;
		}
		var module = new CommunicationModule();
		module.FollowAdd
		(	
			followUserId:			userId,
			onResponse:		(Response res) =>
			{
				if(res.IsStatusOK){
					// Marks the user as mutual in the follower list and as followed in the
					// recommended list, and bumps the count, before the server's follow entry is
					// stored.
					new FollowerUserModule().Follow(userId);
					new RecommendedUserModule().Follow(userId);
					new FriendInfoModule().AddFollowCount();
					// res.Data["follow"] holds the followed user's entry; if it is null,
					// UpdateFollowUserModel does nothing.
					UpdateFollowUserModel(res.Data["follow"]);
					isSuccess = true;
					// With the message on, completed waits for the popup to close; without it,
					// control falls through to the call at the end.
					if(isFollowMessage){
						string text = MasterTextModel.GetMessage("PopupWindow_Follow_Message");
						text = text.Replace("#{Name}", userName);
						
						ViewEngine.GetInstance().ShowPopup(	global::LwfPopupWindow.WindowType.S,
															global::LwfPopupWindow.BackgroundType.NORMAL,
															global::LwfPopupWindow.Label.SHOW_OK,
															text,
															string.Empty,
															string.Empty,
															string.Empty,
															0,0,0,0,0,0,-1,-1,
															null,
															null,
															null,
															delegate
															{
																if (completed != null) completed(isSuccess);
															});
						return;
					}
				}else{
					// The failure text comes from the error code with #{Name} replaced by the
					// target's name, and completed gets false after the popup.
					ViewEngine.GetInstance().ShowPopup(	global::LwfPopupWindow.WindowType.S,
													global::LwfPopupWindow.BackgroundType.NORMAL,
													global::LwfPopupWindow.Label.SHOW,
													MasterTextModel.GetErrorMessage(res.ErrorCode).Replace("#{Name}", userName),
													string.Empty,
													string.Empty,
													string.Empty,
													0,0,0,0,0,0,-1,-1,
													null,
													null,
													null,
													delegate
													{
														if (completed != null) completed(isSuccess);
													});
					return;
				}
				if (completed != null) completed(isSuccess);
			},
			errors: new System.Collections.Generic.List<int>(){31503, 31506, 31901}
		);
	}


	public void SendFollowRemove(long userId, Action completed = null){
		var module = new CommunicationModule();
		module.FollowRemove
		(
			followUserId:				userId,
			onResponse:			(Response res) => 
			{
				// Only a successful response touches the models or calls completed; on failure
				// neither happens.
				if(res.IsStatusOK){
					new FollowerUserModule().Unfollow(userId);
					new RecommendedUserModule().Unfollow(userId);
					new FriendInfoModule().SubstractFollowCount();
					unfollow(userId);
					if(completed != null)completed();
				}
			}
		);
	}

	/// <summary>
	/// Keeps the record but sets IsFollow to false; an id with no record is ignored.
	/// </summary>
	public void unfollow (long userId)
	{
		FollowUserModel followUserModel = FollowUserModel.Get(userId,false);

		if (followUserModel == null) {
			return;
		}
		followUserModel.IsFollow = false;
		followUserModel.Save(true);
	}


	}
}
