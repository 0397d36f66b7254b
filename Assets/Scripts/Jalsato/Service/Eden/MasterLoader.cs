/*
 * Groups every master-data table so the rest of the program can load, empty, refresh or drop them
 * with one call each. Load asks each table's loader singleton to read its file into the shared
 * Dictionary database. Truncate and NotifyAll pass straight through to the matching Master…Model
 * classes. DestroyInstance clears this singleton and every loader singleton. The name array,
 * DestroyInstance, Truncate, NotifyAll and Load all list the same tables in the same order,
 * written out by hand, so adding or removing a table means editing all five. The instance keeps no
 * state other than the name array.
 */
using Jalsato.Ville;
using Jalsato.Ville.LitJson;
using Jalsato.Ville.DB;

namespace Jalsato.Service.Eden
{
	/// <summary>
    /// マスターデータの処理をまとめて提供するクラスです
    /// </summary>
    public sealed class MasterLoader
    {
        /// <summary>
        /// マスターデータ名配列
        /// </summary>
        private string[] mMasterNames =
        {
            AssetBundleMasterLoader.NAME,
            SoundMasterLoader.NAME,
            TextMasterLoader.NAME,
            UnlockMasterLoader.NAME,
            TutorialMasterLoader.NAME,
            TutorialTextMasterLoader.NAME,
            QuestMasterLoader.NAME,
            CollectionMasterLoader.NAME,
            IslandMasterLoader.NAME,
            ObjectTypeMasterLoader.NAME,
            PlantMasterLoader.NAME,
            PlantGrowthMasterLoader.NAME,
            PlantGimmickMasterLoader.NAME,
            PlantCollectionMasterLoader.NAME,
            AnimalMasterLoader.NAME,
            AnimalActionMasterLoader.NAME,
            AnimalCollectionMasterLoader.NAME,
            AnimalBreedingMasterLoader.NAME,
            AnimalMedalMasterLoader.NAME,
            AnimalCharmMasterLoader.NAME,
            DecorationMasterLoader.NAME,
            ShopMasterLoader.NAME,
            BalanceMasterLoader.NAME,
            LogClientMasterLoader.NAME,
            MinigameMasterLoader.NAME,
            MinigameEventMasterLoader.NAME,
            MinigamePlantMasterLoader.NAME,
            MinigameIncentiveMasterLoader.NAME,
            HuntEventMasterLoader.NAME,
            HuntEventAnimalMasterLoader.NAME,
            FortuneMasterLoader.NAME,
            AnimalBreedingEventMasterLoader.NAME,
            ConcentrationIncentiveMasterLoader.NAME,
            ScheduleMasterLoader.NAME,
        };

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MasterLoader()
        {
        }

        /// <summary>
        /// シングルトンインスタンス
        /// </summary>
        private static volatile MasterLoader sInst = null;

        /// <summary>
        /// ロックオブジェクト
        /// </summary>
        private static object sLock = new object();

        /// <summary>
        /// シングルトンインスタンス
        /// </summary>
        public static MasterLoader Instance
        {
            // Lazily creates the one shared MasterLoader with double-checked locking. sInst is
            // volatile, so a thread that sees it as non-null also sees a fully constructed object.
            get 
            {
                // The first check is made without the lock, so once the instance exists, readers
                // never contend for sLock.
                if (sInst == null)
                {
                    // Only threads that saw null reach this point, and they enter one at a time.
                    lock (sLock)
                    {
                        // The check is repeated inside the lock because another thread may have
                        // created the instance while this one waited. Without it, two callers
                        // could each get a different MasterLoader.
                        if (sInst == null)
                        {
                            // The constructor does nothing, so the only per-instance state is the
                            // mMasterNames array initialiser.
                            sInst = new MasterLoader();
                        }
                    }
                }
                // Returns the shared instance. After DestroyInstance it is a new object, not the
                // one callers may still be holding.
                return sInst;
            }
        }

        /// <summary>
        /// インスタンスの破棄
        /// </summary>
        public static void DestroyInstance()
        {
            // Setting the field to null makes the next Instance access build a fresh MasterLoader.
            // References already handed out remain usable. The check guards only the assignment,
            // so calling this when nothing was created is harmless.
            if (sInst != null)
            {
                sInst = null;
            }
            // The per-table loader singletons are dropped as well. The next Load therefore goes
            // through newly created loaders. None of these calls touches the models or the
            // database contents. Truncate is the separate step that empties them.
            AssetBundleMasterLoader.DestroyInstance();
            SoundMasterLoader.DestroyInstance();
            TextMasterLoader.DestroyInstance();
            UnlockMasterLoader.DestroyInstance();
            TutorialMasterLoader.DestroyInstance();
            TutorialTextMasterLoader.DestroyInstance();
            QuestMasterLoader.DestroyInstance();
            CollectionMasterLoader.DestroyInstance();
            IslandMasterLoader.DestroyInstance();
            ObjectTypeMasterLoader.DestroyInstance();
            PlantMasterLoader.DestroyInstance();
            PlantGrowthMasterLoader.DestroyInstance();
            PlantGimmickMasterLoader.DestroyInstance();
            PlantCollectionMasterLoader.DestroyInstance();
            AnimalMasterLoader.DestroyInstance();
            AnimalActionMasterLoader.DestroyInstance();
            AnimalCollectionMasterLoader.DestroyInstance();
            AnimalBreedingMasterLoader.DestroyInstance();
            AnimalMedalMasterLoader.DestroyInstance();
            AnimalCharmMasterLoader.DestroyInstance();
            DecorationMasterLoader.DestroyInstance();
            ShopMasterLoader.DestroyInstance();
            BalanceMasterLoader.DestroyInstance();
            LogClientMasterLoader.DestroyInstance();
            MinigameMasterLoader.DestroyInstance();
            MinigameEventMasterLoader.DestroyInstance();
            MinigamePlantMasterLoader.DestroyInstance();
            MinigameIncentiveMasterLoader.DestroyInstance();
            HuntEventMasterLoader.DestroyInstance();
            HuntEventAnimalMasterLoader.DestroyInstance();
            FortuneMasterLoader.DestroyInstance();
            AnimalBreedingEventMasterLoader.DestroyInstance();
            ConcentrationIncentiveMasterLoader.DestroyInstance();
            ScheduleMasterLoader.DestroyInstance();
        }

        /// <summary>
        /// マスターデータ名配列を取得する
        /// </summary>
        public string[] MasterNames
        {
            // Exposes the table names in the order that Load, Truncate and NotifyAll process them.
            get 
            {
                // Returns the field's own array, not a copy, so assigning to an element changes
                // what every later caller sees.
                return mMasterNames;
            }
        }

        /// <summary>
        /// マスターデータを空にする
        /// </summary>
        public void Truncate(bool pNotify = true)
        {
            // pNotify is passed unchanged to each model, so Truncate() forwards true and
            // Truncate(false) forwards false. False is also the value each loader's own Load uses
            // on its model before refilling it.
            MasterAssetBundleModel.Truncate(pNotify);
            MasterSoundModel.Truncate(pNotify);
            MasterTextModel.Truncate(pNotify);
            MasterUnlockModel.Truncate(pNotify);
            MasterTutorialModel.Truncate(pNotify);
            MasterTutorialTextModel.Truncate(pNotify);
            MasterQuestModel.Truncate(pNotify);
            MasterCollectionModel.Truncate(pNotify);
            MasterIslandModel.Truncate(pNotify);
            MasterObjectTypeModel.Truncate(pNotify);
            MasterPlantModel.Truncate(pNotify);
            MasterPlantGrowthModel.Truncate(pNotify);
            MasterPlantGimmickModel.Truncate(pNotify);
            MasterPlantCollectionModel.Truncate(pNotify);
            MasterAnimalModel.Truncate(pNotify);
            MasterAnimalActionModel.Truncate(pNotify);
            MasterAnimalCollectionModel.Truncate(pNotify);
            MasterAnimalBreedingModel.Truncate(pNotify);
            MasterAnimalMedalModel.Truncate(pNotify);
            MasterAnimalCharmModel.Truncate(pNotify);
            MasterDecorationModel.Truncate(pNotify);
            MasterShopModel.Truncate(pNotify);
            MasterBalanceModel.Truncate(pNotify);
            MasterLogClientModel.Truncate(pNotify);
            MasterMinigameModel.Truncate(pNotify);
            MasterMinigameEventModel.Truncate(pNotify);
            MasterMinigamePlantModel.Truncate(pNotify);
            MasterMinigameIncentiveModel.Truncate(pNotify);
            MasterHuntEventModel.Truncate(pNotify);
            MasterHuntEventAnimalModel.Truncate(pNotify);
            MasterFortuneModel.Truncate(pNotify);
            MasterAnimalBreedingEventModel.Truncate(pNotify);
            MasterConcentrationIncentiveModel.Truncate(pNotify);
            MasterScheduleModel.Truncate(pNotify);
        }

        /// <summary>
        /// すべてのマスターを更新する
        /// </summary>
        public void NotifyAll()
        {
            // Calls NotifyAll on every model in the fixed table order. Load here never calls it,
            // so loading and notifying are separate steps that the caller sequences.
            MasterAssetBundleModel.NotifyAll();
            MasterSoundModel.NotifyAll();
            MasterTextModel.NotifyAll();
            MasterUnlockModel.NotifyAll();
            MasterTutorialModel.NotifyAll();
            MasterTutorialTextModel.NotifyAll();
            MasterQuestModel.NotifyAll();
            MasterCollectionModel.NotifyAll();
            MasterIslandModel.NotifyAll();
            MasterObjectTypeModel.NotifyAll();
            MasterPlantModel.NotifyAll();
            MasterPlantGrowthModel.NotifyAll();
            MasterPlantGimmickModel.NotifyAll();
            MasterPlantCollectionModel.NotifyAll();
            MasterAnimalModel.NotifyAll();
            MasterAnimalActionModel.NotifyAll();
            MasterAnimalCollectionModel.NotifyAll();
            MasterAnimalBreedingModel.NotifyAll();
            MasterAnimalMedalModel.NotifyAll();
            MasterAnimalCharmModel.NotifyAll();
            MasterDecorationModel.NotifyAll();
            MasterShopModel.NotifyAll();
            MasterBalanceModel.NotifyAll();
            MasterLogClientModel.NotifyAll();
            MasterMinigameModel.NotifyAll();
            MasterMinigameEventModel.NotifyAll();
            MasterMinigamePlantModel.NotifyAll();
            MasterMinigameIncentiveModel.NotifyAll();
            MasterHuntEventModel.NotifyAll();
            MasterHuntEventAnimalModel.NotifyAll();
            MasterFortuneModel.NotifyAll();
            MasterAnimalBreedingEventModel.NotifyAll();
            MasterConcentrationIncentiveModel.NotifyAll();
            MasterScheduleModel.NotifyAll();
        }

        /// <summary>
        /// 全マスターデータの読み込み処理
        /// </summary>
        public void Load()
        {
            // Loads each table in sequence. Each loader empties its model and then replaces its
            // entry under the "Master" node. If one loader throws, the later ones are not run, and
            // tables loaded before it stay in place.
            AssetBundleMasterLoader.Instance.Load();
            SoundMasterLoader.Instance.Load();
            TextMasterLoader.Instance.Load();
            UnlockMasterLoader.Instance.Load();
            TutorialMasterLoader.Instance.Load();
            TutorialTextMasterLoader.Instance.Load();
            QuestMasterLoader.Instance.Load();
            CollectionMasterLoader.Instance.Load();
            IslandMasterLoader.Instance.Load();
            ObjectTypeMasterLoader.Instance.Load();
            PlantMasterLoader.Instance.Load();
            PlantGrowthMasterLoader.Instance.Load();
            PlantGimmickMasterLoader.Instance.Load();
            PlantCollectionMasterLoader.Instance.Load();
            AnimalMasterLoader.Instance.Load();
            AnimalActionMasterLoader.Instance.Load();
            AnimalCollectionMasterLoader.Instance.Load();
            AnimalBreedingMasterLoader.Instance.Load();
            AnimalMedalMasterLoader.Instance.Load();
            AnimalCharmMasterLoader.Instance.Load();
            DecorationMasterLoader.Instance.Load();
            ShopMasterLoader.Instance.Load();
            BalanceMasterLoader.Instance.Load();
            LogClientMasterLoader.Instance.Load();
            MinigameMasterLoader.Instance.Load();
            MinigameEventMasterLoader.Instance.Load();
            MinigamePlantMasterLoader.Instance.Load();
            MinigameIncentiveMasterLoader.Instance.Load();
            HuntEventMasterLoader.Instance.Load();
            HuntEventAnimalMasterLoader.Instance.Load();
            FortuneMasterLoader.Instance.Load();
            AnimalBreedingEventMasterLoader.Instance.Load();
            ConcentrationIncentiveMasterLoader.Instance.Load();
            ScheduleMasterLoader.Instance.Load();
        }
    }
}
