/*
 * Rebuilds the plant, decoration and LP shop listing tables from the master shop data whenever the
 * master shop data reports an update or the user model changes. Each master shop is filtered by
 * island and closing time and given an unlock state from the unlock master and the user's level.
 * It is then grouped by category and sorted with compareShop. Finally each listing table is
 * truncated and refilled with rows whose Id is the shop's position in the sorted list.
 */
using System;
using System.Collections.Generic;

namespace Jalsato.Service.Eden
{
	public class ShopUpdater : Jalsato.Ville.DatabaseUpdater
	{
		/** マスター更新の通知(MasterShopModel.NotifyAllで最初のショップIDが届いたら) */
		private enum Status
		{
			DataUpdated = 1
		}

		/** ショップのソートで利用する情報クラス */
		private class ShopSortingData
		{
			/** ショップのマスターID */
			public int ShopId;
			/** ショップがアンロックされているか */
			public bool IsUnlocked;
			/** アンロック時の開放レベル */
			public int UnlockingLevel;
			/** ディスカウント中か */
			public bool IsDiscount;
			/** ピックアップか */
			public bool IsPickup;

			public ShopSortingData(int shopId, bool isUnlocked, int unlockingLevel, bool isDiscount, bool isPickup)
			{
				ShopId = shopId;
				IsUnlocked = isUnlocked;
				UnlockingLevel = unlockingLevel;
				IsDiscount = isDiscount;
				IsPickup = isPickup;
			}
		}

		public ShopUpdater () : base() { }

		/**
		 * Observerからの通知を受ける
		 * @param pObj MVCModelであること
		 */
		public override void Notify (object pObj)
		{
			// pObj must be a ModelNotifier; any other object throws an InvalidCastException here.
			Jalsato.Ville.ModelNotifier tNotifier = (Jalsato.Ville.ModelNotifier)pObj;
			System.Type tModelType = tNotifier.ModelType;
			if (tModelType == typeof(MasterShopModel)) {
				// The first primary value carries the status; only DataUpdated (1) triggers a
				// rebuild, and other statuses are ignored.
				int tStatus = (int)tNotifier.PrimaryValues[0];
				if (tStatus == (int)Status.DataUpdated) {
					updateShopModels();
				}
			} else if (tModelType == typeof(EdenUserModel)) {
				// Any user model notification rebuilds, since the user's level and active island
				// decide visibility and unlock state.
				updateShopModels();
			}
		}

		/**
		 * ショップモデルを更新する
		 */
		private void updateShopModels ()
		{
			// チュートリアル中は何もしない
			if (TutorialEngine.GetInstance().IsBusy == true) { return; }

			// 植物１、物１、レジャー１
			List<ShopSortingData> tPlantSortList = new List<ShopSortingData>();
			List<ShopSortingData> tDecorationSortList = new List<ShopSortingData>();
			List<ShopSortingData> tSeedSortList = new List<ShopSortingData>();
			List<ShopSortingData> tLpSortList = new List<ShopSortingData>();
			// 各ショップにアンロック条件に使用する情報を付与し、リストに追加
			EdenUserModel tUser = EdenUserModel.Get (true);
			int tUserLevel = tUser.Level;
			int tUserTopIslandId = tUser.ActiveIslandId;
			long tNow = new TimeModule ().GetCurrentTime ().Ticks;
			foreach (MasterShopModel tMasterShop in MasterShopModel.Find ()) {
				bool tIsUnlocked = true;
				int tLevel = 0;

				// 現在の島でしか表示されないアイテムの場合
				if (!(tMasterShop.IslandMasterId == 0) && !(tUserTopIslandId == tMasterShop.IslandMasterId)) {
					continue;
				}
				
				long tClosedAt = tMasterShop.GetClosedAtTime ().Ticks;
				// ゼロでない、かつ、現在時刻以下の時刻でクローズされているなら、そのショップは出さない
				if (0 < tClosedAt && tClosedAt <= tNow) {
					continue;
				}

				MasterShopModel.CategoryType tCategory = (MasterShopModel.CategoryType)tMasterShop.Category;
				MasterUnlockModel.UnlockType tUnlockType;
				// If the category has no unlock type or no unlock record exists, the shop stays
				// unlocked with level 0.
				if (new UserCommonModule ().TryGetUnlockType (tCategory, out tUnlockType)) {
					MasterUnlockModel tMasterUnlock = MasterUnlockModel.Get ((int)tUnlockType, tMasterShop.MasterId);
					if (tMasterUnlock != null) {
						tIsUnlocked = false;
						// Only ConditionType 1 is read as a level condition; any other type leaves
						// the shop locked at level 0. For example, ConditionValue 10 with user
						// level 12 gives unlocked at level 10.
						if (tMasterUnlock.ConditionType == 1) {
							tLevel = tMasterUnlock.ConditionValue;
							if (tLevel <= tUserLevel) {
								tIsUnlocked = true;
							}
						}
					}
				}

				bool tIsDiscount = (tMasterShop.IsDiscount == 1) ? true : false;

				ShopSortingData tShopSortingData =
					new ShopSortingData (
						tMasterShop.Id, tIsUnlocked, tLevel, tIsDiscount,
						Convert.ToBoolean (tMasterShop.IsPickup)
					);

				// Shops of any other category are dropped after their unlock state is computed.
				switch (tCategory)
				{
				case MasterShopModel.CategoryType.PLANT:
					tPlantSortList.Add(tShopSortingData);
					break;
				case MasterShopModel.CategoryType.DECORATION:
					tDecorationSortList.Add(tShopSortingData);
					break;
				case MasterShopModel.CategoryType.LP:
					tLpSortList.Add(tShopSortingData);
					break;
				default:
					break;
				}
			}

			// 各カテゴリ分の情報群のリストを作る
			List<List<ShopSortingData>> tShopSortingDatasList = new List<List<ShopSortingData>> ();
			tShopSortingDatasList.Add (tPlantSortList);
			tShopSortingDatasList.Add (tDecorationSortList);
			tShopSortingDatasList.Add (tSeedSortList);
			tShopSortingDatasList.Add (tLpSortList);
			// 順番にソートをかける
			foreach (List<ShopSortingData> tShopSortingDatas in tShopSortingDatasList) {
				tShopSortingDatas.Sort (compareShop);
			}

			// DBの初期化（ソート以前のデータが残っていると不正値になるので）
			PlantShopModel.Truncate (false);
			DecorationShopModel.Truncate (false);
			LpShopModel.Truncate (false);

			// 取得された順番に、Idを付与したショップモデルを保存していくループ
			int tTableId;
			// Ids restart at 0 per table and follow sorted order, so the third sorted plant shop
			// is saved with Id 2.
			tTableId = 0;
			foreach (ShopSortingData tShopSortingData in tPlantSortList) {
				PlantShopModel tPlantShop = PlantShopModel.Get (tTableId, true);
				tPlantShop.Id = tTableId;
				tPlantShop.ShopMasterId = tShopSortingData.ShopId;
				tPlantShop.Save (false);
				tTableId += 1;
			}

			tTableId = 0;
			foreach (ShopSortingData tShopSortingData in tDecorationSortList) {
				DecorationShopModel tDecorationShop = DecorationShopModel.Get (tTableId, true);
				tDecorationShop.Id = tTableId;
				tDecorationShop.ShopMasterId = tShopSortingData.ShopId;
				tDecorationShop.Save (false);
				tTableId += 1;
			}

			tTableId = 0;
			foreach (ShopSortingData tShopSortingData in tLpSortList) {
				LpShopModel tLpShop = LpShopModel.Get (tTableId, true);
				tLpShop.Id = tTableId;
				tLpShop.ShopMasterId = tShopSortingData.ShopId;
				tLpShop.Save (false);
				tTableId += 1;
			}
		}

		/**
		 * ショップモデルの比較を実行する
		 * @params a 比較用のショップモデル
		 * @params b 比較用のショップモデル
		 * @return 比較結果（aが大きいと正、bが大きいと負、一緒なら0
		 */
		private static int compareShop (ShopSortingData a, ShopSortingData b) {
			// Unlocked shops sort before locked ones.
			if (a.IsUnlocked != b.IsUnlocked) {
				return a.IsUnlocked ? -1 : 1;
			}
			
			// Discount, then pickup, only separate two unlocked shops; locked pairs skip straight
			// to the level comparison.
			if (a.IsUnlocked && b.IsUnlocked && (a.IsDiscount != b.IsDiscount)) {
				return a.IsDiscount ? -1 : 1;
			}

			if (a.IsUnlocked && b.IsUnlocked && (a.IsPickup != b.IsPickup)) {
				return a.IsPickup ? -1 : 1;
			}

			// Lower unlock level sorts first: locked shops at levels 5 and 8 give 5 - 8 = -3, so
			// the level 5 shop comes first.
			if (a.UnlockingLevel != b.UnlockingLevel) {
				return a.UnlockingLevel - b.UnlockingLevel;
			}

			// Shop Id is the final tiebreaker, lower Id first.
			return a.ShopId - b.ShopId; 
		}
	}
}
