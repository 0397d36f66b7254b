/*
 * Builds the recommended-user list. Init makes one row for each recommended user record, numbered
 * from 0, and sets a fixed single page with both paging buttons disabled. Update re-reads each
 * row's user and moves its follow label between FOLLOW, FOLLOWING and CANCELED. GetSelectListModel
 * fetches a row by index.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationWindowMenuFriendRecommendedModule : Module
	{

		// Use this for initialization
		public void Init()
		{
			int listCount = 0;

			PresentationWindowMenuFriendRecommendedListModel.Truncate(false);
			foreach( var m in RecommendedUserModel.Find() )
			{
				var item = PresentationWindowMenuFriendRecommendedListModel.Get(listCount, true);
				item.Id             = listCount++;
				item.UserId         = m.UserId;
				item.Name           = m.Nickname;
				item.Level          = new DigitNum(m.Level, 3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
				// Init sets the label straight from IsFollow, so CANCELED can only appear after
				// Update.
				item.FollowButton   = m.IsFollow ? "FOLLOWING" : "FOLLOW";
				if( m.IsLeaderAnimal )
				{
					item.Leader         = true;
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

			var model = PresentationWindowMenuFriendRecommendedModel.Get(true);
			// Paging is fixed at page 1 of 1, and the empty message is cleared even when no rows
			// were built.
			model.CurrentPage      = new DigitNum(1, 10, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
			model.TotalPage        = new DigitNum(1, 3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
			model.EmptyMessageText = string.Empty;
			model.PrevButton = model.NextButton = "DISABLED";
			model.Save (false);
		}

		public void Update()
		{

			foreach( var item in PresentationWindowMenuFriendRecommendedListModel.Find() )
			{
				var m = RecommendedUserModel.Get( item.UserId );
				if( m != null )
				{
					// If the user is followed and the row shows FOLLOW or CANCELED, it becomes
					// FOLLOWING. If the user is not followed and the row shows FOLLOWING, it
					// becomes CANCELED. Every other case is left unchanged and the row is not
					// saved.
					if( m.IsFollow )
					{
						if( item.FollowButton == "FOLLOW" || item.FollowButton == "CANCELED" )
						{
							item.FollowButton = "FOLLOWING";
							item.Save(true);
							continue;
						}
					}
					else
					{
						if( item.FollowButton == "FOLLOWING" )
						{
							item.FollowButton = "CANCELED";
							item.Save(true);
							continue;
						}
					}
				}
			}
		}


		public PresentationWindowMenuFriendRecommendedListModel GetSelectListModel( int index )
		{
			// An index with no row throws EdenException instead of returning null.
			var model = PresentationWindowMenuFriendRecommendedListModel.Get (index);
			if( model == null )
			{
				throw new EdenException ("Selected PresentationWindowMenuFriendRecommendedListModel is not found.");
			}
			return model;
		}

	}
}
