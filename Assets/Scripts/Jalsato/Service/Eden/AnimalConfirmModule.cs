/*
 * Counts the user's animals: Count covers animals on the active island, and StoredCount covers
 * those under the stored-animal island id.
 */
using System.Linq;
using UnityEngine;
using static Jalsato.Service.Eden.Main;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// 動物確認サービスモジュールクラス
    /// </summary>
    public class AnimalConfirmModule
    {
        /// <summary>
        /// 動物数取得
        /// </summary>
        public int Count
        {
            get
            {
                int num = 0;
                var animalModels = UserAnimalModel.Find().Where(delegate(UserAnimalModel m)
                {
                    return m.IslandMasterId == EdenUserModel.Get().ActiveIslandId;
                });
                foreach (var animalModel in animalModels)
                {
                    // Records with master id 0 are skipped, and so is the friend model instance,
                    // so the count covers only real owned animals on the island.
                    if ((animalModel.AnimalMasterId != 0) && (animalModel.Id != EdenConstants.FRIEND_MODEL_INSTANCEID))
                    {
                        ++num;
                    }
                }
                return num;
            }
        }

        /// <summary>
        /// 動物を所持している数取得
        /// </summary>
        public int StoredCount
        {
            get
            {
                int num = 0;
                var animalModels = UserAnimalModel.Find().Where(delegate(UserAnimalModel m)
                {
                    // Stored animals are told apart by a fixed island master id, not by the active
                    // island.
                    return m.IslandMasterId == EdenConstants.STORED_ANIMAL_ISLAND_MASTER_ID;
                });
                foreach (var animalModel in animalModels)
                {
                    if ((animalModel.AnimalMasterId != 0))
                    {
                        ++num;
                    }
                }
                return num;
            }
        }
    }
}
