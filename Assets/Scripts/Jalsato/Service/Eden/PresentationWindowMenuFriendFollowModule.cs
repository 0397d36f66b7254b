/*
 * Builds the followed-users page of the friend menu. Init rebuilds up to 20 list rows from
 * FollowUserModel, then fills the follow counter, the page numbers, the empty message and the
 * paging buttons, and returns the number of rows written. Update refreshes the follow state of the
 * existing rows and the follow count without rebuilding the list. GetSelectListModel returns the
 * row at an index written by Init.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationWindowMenuFriendFollowModule : Module
	{	
		public PresentationWindowMenuFriendFollowModule ()
		{
		}
		
		/// <summary>
		/// obj must be a boxed int holding the current page; any other type makes the cast below
		/// throw. The return value is the number of rows written, at most 20.
		/// </summary>
		public int Init (object obj)//カウント関係はviewでの初期化が安定しないので、ここで初期化
		{
			int tFriendsCount = 0;
			
			PresentationWindowMenuFriendFollowListModel.Truncate (false);
			
			foreach (FollowUserModel item in FollowUserModel.Find()) {
				if (tFriendsCount >= 20) {
					break;
				}
				
				PresentationWindowMenuFriendFollowListModel model = PresentationWindowMenuFriendFollowListModel.Get (tFriendsCount, true);
				// The post-increment gives this row the old count as its Id and makes the next row
				// use the next index, so the ids run from 0 to 19.
				model.Id = tFriendsCount++;
				model.UserId = item.UserId;
				
				model.Level = new DigitNum (item.Level, 3, 
					                            DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);

				// IsMutual is an int flag, and only the value 1 counts as mutual.
				model.MutualIcon = item.IsMutual == 1 ? true : false;

				model.Name = item.Nickname;
				model.FollowButton = item.IsFollow ? "FOLLOWING" : "CANCELED";
				
				// Only a user with a leader animal shows an animal thumbnail and a one-digit
				// rarity.
				if (item.IsLeaderAnimal == true) {
					model.Leader = true;
					MasterAnimalModel tAnimaleMaster = MasterAnimalModel.Get (item.AnimalMasterId);
					model.Rarity = new DigitNum (tAnimaleMaster.Rarity, 
						                             1, 
						                             DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
					model.ThumbnailAnimal = new UIAnimalData (item.AnimalMasterId, item.AnimalStep, 
						                                          false, true, item.AnimalCharmMasterId);
				} else {
					model.Leader = false;
					model.ThumbnailAnimal = null;
					model.Rarity = new DigitNum (0, 
						                             2, 
						                             DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
				}
				
				model.Save (false);
			}
			
			//現在のフォロー数を算出
			FriendInfoModel tFriendInfoModel = FriendInfoModel.Get (true);
			int tFollowCount = tFriendInfoModel.FollowCount;
			
			//Modelの作成
			PresentationWindowMenuFriendFollowModel tFollowViewModel = PresentationWindowMenuFriendFollowModel.Get (true);
			tFollowViewModel.Follow = new DigitNum (tFollowCount, 
				                                        10, 
				                                        DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
			tFollowViewModel.FollowMax = new DigitNum (EdenUserModel.Get (true).FriendMax, 
				                                           3, 
				                                           DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
			
			int tCurrentPage = (int)obj;
			tFollowViewModel.CurrentPage = new DigitNum (tCurrentPage, 
				                                             10, 
				                                             DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
			int tTotalPage = new FriendInfoModule ().GetFollowTotalPage ();
			tFollowViewModel.TotalPage = new DigitNum (tTotalPage, 
				                                           3, 
				                                           DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
			
			//FriendsCountが0なら空メッセージを表示
			tFollowViewModel.EmptyMessageText = string.Empty;
			// The empty message appears only when no rows were written.
			if (tFriendsCount == 0) {
				tFollowViewModel.EmptyMessageText = MasterTextModel.GetMessage ("WindowMenuFriendFollow_EmptyMessageText");
			}
			
			//ボタンのenable制御
			tFollowViewModel.NextButton = tFollowViewModel.PrevButton = "ENABLED";
			// For example, page 1 of 1 disables both buttons, and page 2 of 3 enables both. With a
			// total of 0, page 1 disables both buttons as well.
			if (tCurrentPage >= tTotalPage) {
				tFollowViewModel.NextButton = "DISABLED";
			}
			if (tCurrentPage <= 1) {
				tFollowViewModel.PrevButton = "DISABLED";
			}
			
			tFollowViewModel.Save (false);
			
			return tFriendsCount;
		}

		/// <summary>
		/// For each existing row, the mutual icon shows only while the user is still followed;
		/// unfollowing clears it along with the button state.
		/// </summary>
		public void Update ()
		{
			//friend一覧表示用初期化
			foreach (var model in PresentationWindowMenuFriendFollowListModel.Find ()) {
				FollowUserModel tFollowUserModel = FollowUserModel.Get (model.UserId, false);

				if (tFollowUserModel.IsFollow) {
					model.FollowButton = "FOLLOWING";
					model.MutualIcon = tFollowUserModel.IsMutual == 1 ? true : false;
				} else {
					model.MutualIcon = false;
					model.FollowButton = "CANCELED";
				}
				
				model.Save (true);
			}
			
			//viewにフォロー数表示
			PresentationWindowMenuFriendFollowModel tFollowViewModel = PresentationWindowMenuFriendFollowModel.Get (true);
			int tFollowCount = FriendInfoModel.Get (true).FollowCount;
			tFollowViewModel.Follow = new DigitNum (tFollowCount, 
				                                        10, 
				                                        DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
			tFollowViewModel.Save (true);
		}

		//どのfriendが選択されてるかを調べる
		public PresentationWindowMenuFriendFollowListModel GetSelectListModel (int index)
		{
			// An index with no row throws EdenException instead of returning null.
			var model = PresentationWindowMenuFriendFollowListModel.Get (index, false);
			if (model == null) {
				throw new EdenException ("Selected PresentationWindowMenuFriendFollowListModel is not found.");
			}
			return model;
		}
	}
}
