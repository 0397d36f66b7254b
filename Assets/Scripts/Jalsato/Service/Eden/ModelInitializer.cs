/*
 * Hands one shared SQLite connector to the static Initializer of each of 82 model classes, one
 * after another. In the model classes shown, each Initializer does three things: it stores the
 * connector in static state, builds its column-to-type map and registers its table with the
 * connector. So this method has to run before any model's Get, Create, Keys or Count is used.
 * Calling it again points every listed model at the connector passed that time. The calls have no
 * error handling, so an exception from one model leaves every model after it in the list without a
 * connector.
 */
namespace Jalsato.Service.Eden
{
	// モデルを初期化するサービスレイヤクラス
	public class ModelInitializer
	{
		/**
		 モデルをSQLite化するコネクタを初期化する
		 @param pConnector SQLiteへのコネクタ
		 */
		public static void Initialize(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			// For models built like those shown, a class left out of this list keeps a null
			// sConnector. Its Get and Create would then return null. Its Keys, Count, TableExists
			// and Find would dereference null, because they have no null check.
			FloatingObjectModel.Initializer(pConnector);
			IslandDisableObjectModel.Initializer(pConnector);
			IslandDisableObjectTempModel.Initializer(pConnector);
			PlantShopModel.Initializer(pConnector);
			DecorationShopModel.Initializer(pConnector);
			LpShopModel.Initializer(pConnector);
			PlantItemBoxModel.Initializer(pConnector);
			DecorationItemBoxModel.Initializer(pConnector);
			AnimalCharmStoredModel.Initializer(pConnector);
			TutorialModel.Initializer(pConnector);
			NotificationQuestModel.Initializer(pConnector);
			NotificationPlantCollectionModel.Initializer(pConnector);
			NotificationAnimalCollectionModel.Initializer(pConnector);
			NotificationMinigameModel.Initializer(pConnector);
			NotificationIslandModel.Initializer(pConnector);
			NotificationFollowerModel.Initializer(pConnector);
			DataUpdatingProgressModel.Initializer(pConnector);
			AssetBundleModel.Initializer(pConnector);
			AnimalMoveModel.Initializer(pConnector);
			AnimalMoveTempModel.Initializer(pConnector);
			EdenUserModel.Initializer(pConnector);
			UserBalanceExchangeLpModel.Initializer(pConnector);
			UserBalanceModel.Initializer(pConnector);
			UserAuthModel.Initializer(pConnector);
			UserStatusModel.Initializer(pConnector);
			UserSalePackModel.Initializer(pConnector);
			UserInvitePackModel.Initializer(pConnector);
			UserNoticeModel.Initializer(pConnector);
			InviteNoticeModel.Initializer(pConnector);
			UserUnlockModel.Initializer(pConnector);
			UserIslandModel.Initializer(pConnector);
			UserIslandTempModel.Initializer(pConnector);
			UserDecorationModel.Initializer(pConnector);
			UserDecorationTempModel.Initializer(pConnector);
			UserDeckModel.Initializer(pConnector);
			UserMinigameModel.Initializer(pConnector);
			UserMinigameEventModel.Initializer(pConnector);
			GemNeighborModel.Initializer(pConnector);
			RandomBoxNeighborModel.Initializer(pConnector);
			NeighborUserModel.Initializer(pConnector);
			UserPlantModel.Initializer(pConnector);
			UserPlantTempModel.Initializer(pConnector);
			UserBreedingModel.Initializer(pConnector);
			UserBreedingTempModel.Initializer(pConnector);
			UserAnimalModel.Initializer(pConnector);
			UserAnimalTempModel.Initializer(pConnector);
			UserFriendAnimalModel.Initializer(pConnector);
			UserFriendAnimalTempModel.Initializer(pConnector);
			UserPlantCollectionModel.Initializer(pConnector);
			UserAnimalCollectionModel.Initializer(pConnector);
			ServerTimeModel.Initializer(pConnector);
			UserPresentModel.Initializer(pConnector);
			UserRandomBoxModel.Initializer(pConnector);
			UserQuestModel.Initializer(pConnector);
			UserQuestConfigModel.Initializer(pConnector);
			InstalledAssetModel.Initializer(pConnector);
			AnimalHuntModel.Initializer(pConnector);
			AnimalBreedingModel.Initializer(pConnector);
			AnimalSellBalanceModel.Initializer(pConnector);
			AnimalGrowthBalanceModel.Initializer(pConnector);
			AnimalHuntBalanceModel.Initializer(pConnector);
			FriendInfoModel.Initializer(pConnector);
			FollowUserModel.Initializer(pConnector);
			FollowerUserModel.Initializer(pConnector);
			RecommendedUserModel.Initializer(pConnector);
			MinigameModel.Initializer(pConnector);
			MinigameFriendModel.Initializer(pConnector);
			MinigameBalanceModel.Initializer(pConnector);
			MinigameAnimalSpeedBalanceModel.Initializer(pConnector);
			MinigameAnimalGrowthBalanceModel.Initializer(pConnector);
			MinigameHelperModel.Initializer(pConnector);
			UserHuntEventModel.Initializer(pConnector);
			NoticeBannerModel.Initializer(pConnector);
			UserGemSaleModel.Initializer(pConnector);
			ShareIncentiveModel.Initializer(pConnector);
			SharePostInfoModel.Initializer(pConnector);
			HcSaleModel.Initializer(pConnector);
			UserAnimalMedalStoredModel.Initializer (pConnector);
			ConcentrationModel.Initializer (pConnector);
			ConcentrationBalanceModel.Initializer (pConnector);

			// These two models are set up after the blank line, last of all.
			// NewUserLoginBonusModel.Get returns null until this line has run, because its Get
			// checks sConnector before fetching.
			GachaInfoModel.Initializer(pConnector);
            NewUserLoginBonusModel.Initializer(pConnector);
        }
	}
}
