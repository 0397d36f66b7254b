/*
 * Holds the follow and follower counts and turns them into page counts for lists shown 20 per
 * page. AddFollowCount and SubstractFollowCount run after a follow or unfollow succeeds, so the
 * count tracks the server without a reload.
 */
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
    public class FriendInfoModule
    {
        public FriendInfoModule()
        {
        }

        public void UpdateFriendInfoModel(JsonData json){
		if (json == null) {
			return;
		}
		FriendInfoModel friendInfoModel = FriendInfoModel.Get(true);

		// Each count is overwritten only if its key is present, so a partial response keeps the
		// other value.
		if (json["follow_count"] != null) {
			friendInfoModel.FollowCount = System.Convert.ToInt32(json["follow_count"].ToString());
		} 
		
		if (json["follower_count"] != null) {
			friendInfoModel.FollowerCount = System.Convert.ToInt32(json["follower_count"].ToString());
		}
		friendInfoModel.Save (false);
	}
	
	public void AddFollowCount(){
		FriendInfoModel friendInfoModel = FriendInfoModel.Get(true);
		friendInfoModel.FollowCount++;
		friendInfoModel.Save (false);
	}

	public void SubstractFollowCount(){
		FriendInfoModel friendInfoModel = FriendInfoModel.Get(true);
		friendInfoModel.FollowCount--;
		friendInfoModel.Save (false);
	}

	public int GetFollowTotalPage(){
		FriendInfoModel friendInfoModel = FriendInfoModel.Get(true);
		int totalPage = 1;
		// A count of 0 still reports one page; a count of 20 gives (19 / 20) + 1 = 1 and a count
		// of 21 gives 2.
		if ((friendInfoModel.FollowCount) != 0) {
			totalPage = ((friendInfoModel.FollowCount - 1) / FollowUserModule.OFFSET_LENGTH) + 1;
		}
		return totalPage;
	}

	public int GetFollowerTotalPage(){
		FriendInfoModel friendInfoModel = FriendInfoModel.Get(true);
		int totalPage = 1;
		if ((friendInfoModel.FollowerCount) != 0) {
			totalPage = ((friendInfoModel.FollowerCount - 1) / 20) + 1;
		}
		return totalPage;
	}

    }
}
