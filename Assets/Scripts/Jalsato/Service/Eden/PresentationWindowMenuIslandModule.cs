/*
 * Builds the island selection list for either the user's own garden or a neighbor's, then fills
 * the header model. Init walks every island master id in order and writes one row for each,
 * skipping islands missing from the user island list when the place is a neighbor garden. Owned
 * islands are unlocked and may carry a NEW mark and an animal count. Other islands are locked as
 * coming soon or with an unlock condition. Island notifications shown as NEW are removed and then
 * sent in one reset call after the loop.
 */
using Jalsato.Ville;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalsato.Service.Eden
{
	public class PresentationWindowMenuIslandModule : Module
	{
		/// <summary>
		/// 島選択画面の情報取得
		/// </summary>
		/// <returns>表示するリストの行数</returns>
		/// <param name="obj">移動先の種類</param>
		public int Init( object obj )
		{
			// obj must be a boxed int, which is cast to IslandMovePlace.
			var movePlace = (IslandMovePlace)((int)obj);

			PresentationWindowMenuIslandListModel.Truncate (false);

			var islands = UserIslandModel.GetAllIslandMasterId();
			int activeIslandId;
			// The NOW icon compares each island against the neighbor's active island or the user's
			// own, depending on the place.
			if( movePlace == IslandMovePlace.NEIGHBOR_GARDEN ) {
				activeIslandId = NeighborUserModel.Get(true).ActiveIslandId;
			} else {
				activeIslandId = EdenUserModel.Get(true).ActiveIslandId;
			}
			int listCnt = 0;

			var newIslandList = new List<int>();

			foreach( var masterId in MasterIslandModel.GetAllId() )
			{
				if( movePlace == IslandMovePlace.NEIGHBOR_GARDEN && !islands.Contains(masterId) ) {
					continue;
				}

				var master = MasterIslandModel.Get (masterId);

				var item = PresentationWindowMenuIslandListModel.Get( listCnt, true );
				var island = UserIslandModel.Get( masterId, true );
				item.Id               = listCnt;
				item.IslandMasterId   = masterId;
				item.IslandNameText   = master.Name;

				item.NowIcon          = (activeIslandId == item.IslandMasterId) ? true : false;

				// 島取得済みか?
				if (islands.Contains(masterId))
				{
					item.Locked = false;
					item.Unknown = false;
					// A pending island notification turns NEW on. The record is removed here and
					// its id is queued for the single ResetNotification call after the loop.
					var notificationIslandData = NotificationIslandModel.Get(masterId);
					if(notificationIslandData != null) {
						item.NewIcon = true;
						newIslandList.Add(masterId);
						notificationIslandData.Remove();
					} else {
						item.NewIcon = false;
					}
					item.ComingSoon = false;

					if( movePlace == IslandMovePlace.MY_GARDEN ) {
						item.CountIcon    = "ANIMAL";
						int count;
						var friendData = UserAnimalModel.Get( EdenConstants.FRIEND_MODEL_INSTANCEID, true );
						// The animal stored at the friend instance id is left out of the count
						// when it sits on this island. For example, 5 animals there including it
						// show as 4.
						if( friendData != null ) {
							if( friendData.IslandMasterId == masterId ) {
								count = UserAnimalModel.Find().Where( m => m.IslandMasterId == masterId ).Count() - 1;
							} else {
								count = UserAnimalModel.Find().Where( m => m.IslandMasterId == masterId ).Count();		
							}
						} else {
							count = UserAnimalModel.Find().Where( m => m.IslandMasterId == masterId ).Count();	
						}
						item.CountNumber  = new DigitNum(count, 3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
						// The maximum shown comes from the user island record fetched for this
						// master id.
						item.CountMax     = new DigitNum(island.AnimalMax,3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
					} else {
						item.CountIcon    = "NONE";
					}

					item.Banner        = new UIEdenBannerData("island/banner_island", masterId);
				}
				else
				{
					// Unowned islands are always locked. An island that is not yet open shows
					// coming soon and unknown, with no banner or unlock text. An open island shows
					// its description as the unlock condition.
					if( !master.IsOpen() )
					{
						item.ComingSoon = true;
						item.Unknown    = true;
					}
					else
					{
						item.ComingSoon = false;
						item.Unknown    = false;
						item.UnlockCondition = master.Description;
						item.Banner     = new UIEdenBannerData("island/banner_island", masterId);
                    }
					item.CountIcon    = "NONE";
					item.Locked       = true;
					item.NewIcon      = false;

				}
				item.Save(false);

				++listCnt;
			}

			if(newIslandList.Count > 0) {
				new CommunicationModule().ResetNotification("island", newIslandList);
			}

			var model = PresentationWindowMenuIslandModel.Get(true);
			// 隣人の島でのみ表示する
			if( movePlace == IslandMovePlace.NEIGHBOR_GARDEN ) {
				var user = NeighborUserModel.Get(true);
				string userName = user.Nickname;

				model.UserName = true;
				// All three name fields are cleared first, so only the one picked below ends up
				// non-empty.
				model.UserName1Text = string.Empty;
				model.UserName2Text = string.Empty;
				model.UserName3Text = string.Empty;

				try {
					string replacedName1 = userName + MasterTextModel.GetMessage("InfoMain_NeighborNickname");
					// The pattern matches printable ASCII from space to tilde, plus half-width
					// katakana. replacedName2 therefore keeps only the other, wide characters, and
					// adding its length counts each wide character twice.
					string pattern = @"[ -~\uFF61-\uFF9F]+";
					string replacedName2 = System.Text.RegularExpressions.Regex.Replace(replacedName1, pattern, string.Empty);

					int totalLength = replacedName1.Length + replacedName2.Length;
		        //PixelOperator.BMFont は余白が入るので、20文字(20*2)が限界だった。UI論外文字数を増やす方向で調整したので、25,30文字にする。
					if( totalLength < 25 )
					{
						model.UserName3Text = replacedName1;
					}
					else if( totalLength < 30 )
					{
						model.UserName2Text = replacedName1;
					}
					else
					{
						model.UserName1Text = replacedName1;
					}
				} catch( Exception e ) {
					// If the replacement throws, the combined name goes to the first field and the
					// error is logged.
					model.UserName1Text = userName + MasterTextModel.GetMessage("InfoMain_NeighborNickname");
					ErrorEngine.LogError("Neighbor Name Replace Failed At WindowMenuIsland {0} {1}", userName, e.ToString());
				}
				model.Level = new DigitNum(user.Level, 2, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
			} else {
				// The header name block is hidden for the user's own garden.
				model.UserName = false;
			}

			model.Save(true);

			// The result is the list model's Count, not listCnt.
			return PresentationWindowMenuIslandListModel.Count;
		}

		public int GetSelectIslandId( int index )
		{
			var model = PresentationWindowMenuIslandListModel.Get (index);
			// A locked row returns -1, and an unlocked row returns its island master id.
			if (model.Locked)
			{
				// 取得データ無し
				return -1;
			}

			return model.IslandMasterId;
		}

	}
}
