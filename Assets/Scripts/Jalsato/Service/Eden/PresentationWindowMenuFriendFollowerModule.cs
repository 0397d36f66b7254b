/*
 * Builds and refreshes the follower list screen. Init makes one list row for each follower user
 * record, numbering rows from 0. It then fills the header model with the follower count, the page
 * numbers and the paging button states. Update later walks those rows and re-reads each follower
 * by UserId to refresh the mutual icon and the follow button label. GetSelectListModel reads a row
 * back by the list index that Init stored as its Id.
 */
using System.Linq;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationWindowMenuFriendFollowerModule : Module
	{


		/// <summary>
		/// フォロワー一覧の情報を作成する
		/// </summary>
		/// <returns>表示するリストの行数</returns>
		/// <param name="obj">現在のページ番号</param>
		public int Init(object obj)
		{
			int listCount = 0;

			// The list is truncated before it is rebuilt, and row ids restart at 0, so they run
			// from 0 to listCount - 1.
			PresentationWindowMenuFriendFollowerListModel.Truncate(false);

			foreach (var m in FollowerUserModel.Find() )
			{

				var item = PresentationWindowMenuFriendFollowerListModel.Get(listCount, true);
				item.Id           = listCount++;
				item.UserId       = m.UserId;
				item.Level        = new Jalsato.Ville.DigitNum(m.Level, 3, Jalsato.Ville.DigitNum.BlankDigitType.Blank, Jalsato.Ville.DigitNum.AlignType.LEFT);
				// IsMutual is an int flag, and only the value 1 counts as mutual. A mutual
				// follower shows the icon and the FOLLOWING label; any other value gives FOLLOW.
				bool mutual       = (m.IsMutual == 1) ? true : false;
				item.MutualIcon   = mutual;
				item.Name         = m.Nickname;
				item.FollowButton = mutual ? "FOLLOWING" : "FOLLOW";
				// The NEW icon is on when any follower notification has this UserId. The
				// notification records are searched again for every follower.
				item.NewIcon      = NotificationFollowerModel.Find().Where( mo => mo.UserId == m.UserId ).Any();
				if( m.IsLeaderAnimal )
				{
					item.Leader      = true;
					var animal          = MasterAnimalModel.Get( m.AnimalMasterId );
					item.Rarity        = new Jalsato.Ville.DigitNum(animal.Rarity, 1, Jalsato.Ville.DigitNum.BlankDigitType.Blank, Jalsato.Ville.DigitNum.AlignType.RIGHT);
					item.ThumbnailAnimal = new UIAnimalData (m.AnimalMasterId, m.AnimalStep, false, true, m.AnimalCharmMasterId);
				}
				else
				{
					// A non-leader row clears the thumbnail and uses a zero rarity value.
					item.Leader         = false;
					item.ThumbnailAnimal   = null;
					item.Rarity         = new Jalsato.Ville.DigitNum(0, 2, Jalsato.Ville.DigitNum.BlankDigitType.Blank, Jalsato.Ville.DigitNum.AlignType.LEFT);
				}

				item.Save (false);
			}

			var friend = FriendInfoModel.Get(true);
			var model = PresentationWindowMenuFriendFollowerModel.Get(true);
			model.Follower         = new DigitNum(friend.FollowerCount, 10, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
			// obj must be a boxed int holding the current page number; any other type makes this
			// cast throw.
			var current = (int)obj;
			model.CurrentPage      = new DigitNum(current, 10, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
			var total = 1;   // 全データが0だった時のみ、1ページとして扱う
			// This is ceiling division by 20. For example, 45 followers give (44 / 20) + 1 = 3
			// pages, and 40 give (39 / 20) + 1 = 2.
			if (friend.FollowerCount != 0) {
				total = ((friend.FollowerCount - 1) / 20 + 1);
			}
			model.TotalPage        = new DigitNum(total, 3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);

			model.EmptyMessageText = string.Empty;
			// The empty message is set only when no rows were built.
			if( listCount == 0 )
			{
				model.EmptyMessageText = MasterTextModel.GetMessage( "WindowMenuFriendFollower_EmptyMessageText" );
			}


			// Both buttons start enabled. On page 1 of 1 both end disabled; on page 2 of 3 both
			// stay enabled.
			model.NextButton = model.PrevButton = "ENABLED";
			if( current >= total )
			{
				model.NextButton = "DISABLED";
			}
			if( current <= 1 )
			{
				model.PrevButton = "DISABLED";
			}

			model.Save (false);


			return listCount;
		}


		public void Update()
		{

			// Only rows whose follower still exists are updated. A mutual follower shows
			// FOLLOWING, and a row that showed FOLLOWING but is no longer mutual becomes CANCELED.
			// A row showing FOLLOW keeps its label.
			foreach( var item in PresentationWindowMenuFriendFollowerListModel.Find() )
			{
				var m = FollowerUserModel.Get( item.UserId );
				if( m != null )
				{
					bool mutual = (m.IsMutual == 1) ? true : false;
					item.MutualIcon = mutual;

					if( mutual )
					{
						item.FollowButton = "FOLLOWING";
					}
					else
					{
						if( item.FollowButton == "FOLLOWING" )
						{
							item.FollowButton = "CANCELED";
						}
					}
					item.Save(true);
				}

			}
		}


		public PresentationWindowMenuFriendFollowerListModel GetSelectListModel( int index )
		{
			// An index with no row throws EdenException instead of returning null.
			var model = PresentationWindowMenuFriendFollowerListModel.Get (index);
			if( model == null )
			{
				throw new EdenException ("Selected PresentationWindowMenuFriendFollowerListModel is not found.");
			}
			return model;
		}

	}
}
