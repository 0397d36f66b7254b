/*
 * Hunt sends a hunt request for the current hunt id. UpdateAnimalHunt writes the server's hunt
 * state into AnimalHuntModel and applies any hunt result: collection, unlocks, user animal and
 * quest, minigame event, and the gimmick animals in the plant collection. ShowResult then drives
 * the encounter window from the saved HuntStatus. When the hunt has a gimmick property id, the
 * presents are stored and the window thumbnail is filled from the first present. The popup text
 * and thumbnail helpers read that same first present.
 */
using System;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;
using static Jalsato.Service.Eden.Main;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// 動物狩猟モジュールクラス
    /// </summary>
    public class AnimalHuntModule
    {
        /// <summary>
        /// 狩猟
        /// </summary>
        public void Hunt()
        {
            // UpdateAnimalHunt must run before ShowResult, because ShowResult reads HuntStatus
            // back from the saved model.
            var model = AnimalHuntModel.Get();
            var comm = new CommunicationModule();
            comm.AnimalHunt( model.HuntId, delegate( Response res )
            {
                UpdateAnimalHunt( res.Data );
                ShowResult();
            }, null );
        }

        /// <summary>
        /// 現在の動物狩り情報の更新
        /// </summary>
        public static void UpdateAnimalHunt( JsonData json )
        {
            // Get the data from the server
            int huntStatus        = Convert.ToInt32 ( json [ "hunt_status" ].ToString () );

            // hunt_status sits at the top level of the response, while the remaining fields are
            // read from the nested animal_hunt object; every key is read with no check that it is
            // there.
            JsonData animalHunt   = json[ "animal_hunt" ];
            string huntId               = animalHunt[ "hunt_id" ].ToString();
            int    animalMasterId       = Convert.ToInt32( animalHunt[ "animal_master_id" ].ToString() );
            long   plantInstanceId      = Convert.ToInt64( animalHunt[ "plant_instance_id" ].ToString() );
            int    requiredRemains      = Convert.ToInt32( animalHunt[ "required_remains" ].ToString() );
            int    isEscaping           = Convert.ToInt32( animalHunt[ "is_escaping" ].ToString() );
            int plantGimmickPropertyMasterId = Convert.ToInt32( animalHunt[ "plant_gimmick_property_master_id" ].ToString() );

            // Update the data
            AnimalHuntModel model       = AnimalHuntModel.Get();
            model.HuntStatus            = huntStatus;
            model.HuntId                = huntId;
            model.AnimalMasterId        = animalMasterId;
            model.PlantInstanceId       = plantInstanceId;
            model.RequiredRemains       = requiredRemains;
            model.IsEscaping            = isEscaping;
            model.PlantGimmickPropertyMasterId = plantGimmickPropertyMasterId;

            // The hunt model is saved before the results are applied, and the present check below
            // reads PlantGimmickPropertyMasterId back from it.
            model.Save ( isNotify: false );


            // Save the animal
            JsonData hunt               = json[ "hunt_result" ];
            // A missing or non-object hunt_result skips the collection, unlock, animal, minigame
            // and plant collection updates.
            if ( hunt.IsObject )
            {
                new UserCommonModule().UpdateAnimalCollection( hunt, false );
                new UserCommonModule().UpdateUserUnlockData(hunt["unlock_list"]);

                JsonData tUserAnimalData = hunt[ "user_animal" ];
                if( tUserAnimalData.IsObject )
                {
                    // The quest data is read from inside the user_animal object and applied only
                    // when that object is present.
                    new AnimalModule().UpdateModel( tUserAnimalData );
                    new UserCommonModule().UpdateQuest(tUserAnimalData["quest"]);
                }

                // Save minigame
                JsonData minigame = hunt["minigame_event"];
                if (minigame.IsObject)
                {
                    new MinigameEventModule().UpdateModel(minigame);
                }

                // plant callection にギミック動物を登録
                JsonData plantCollection = hunt["user_plant_collection"];
                // The plant collection entry is written through UpdateUserPlantCollectionData,
                // which saves it with notification.
                if (plantCollection.IsObject)
                {
                    UpdateUserPlantCollectionData(plantCollection);
                }
            }

            // Save the present if exist
            if ( model.PlantGimmickPropertyMasterId > 0 )
            {
                // Presents are handled only when the hunt has a gimmick property id above 0 and
                // user_present is an array; the thumbnail is set after every present has been
                // stored.
                var presents = json[ "user_present" ];
                if ( presents != null && presents.IsArray )
                {
                    var userCommonModule = new UserCommonModule ();
                    for ( int i = 0; i < presents.Count; i++ )
                    {
                        userCommonModule.UpdatePresent ( presents[ i ] );
                    }
                    ShowPresentThumbnail();
                } 
            }
        }

        /// <summary>
        /// 動物狩り報酬のモデル取得
        /// </summary>
        public static string GetPresentPopupText()
        {
            // Returns an empty string when there are no presents, or when the present type is not
            // one of the five handled. Otherwise "#{Contents}" in the type's message is replaced
            // with a plant, decoration or medal name, or with the gem or LP amount.
            string retString = string.Empty;
            if(UserPresentModel.Count == 0)
            {
                return retString;
            }

            // The same ElementAt(0, "Id", false) call is used by both popup methods and by
            // ShowPresentThumbnail, so the text and the image describe the same present.
            var userPresentModel = UserPresentModel.ElementAt( 0, "Id", false );
            switch ((UserPresentModel.PresentType)userPresentModel.ItemType)
            {
                    case UserPresentModel.PresentType.PLANT:
                        retString = MasterTextModel.GetMessage( "WindowAnimalEncounter_Message_Incentive_Seed" );
                        retString = retString.Replace( "#{Contents}" , MasterPlantModel.Get( userPresentModel.ItemValue ).Name );
                    break;
                    case UserPresentModel.PresentType.DECORATION:
                        retString = MasterTextModel.GetMessage( "WindowAnimalEncounter_Message_Incentive_Decoration" );
                        retString = retString.Replace( "#{Contents}" , MasterDecorationModel.Get( userPresentModel.ItemValue ).Name );
                    break;
                    case UserPresentModel.PresentType.GEM:
                        retString = MasterTextModel.GetMessage( "WindowAnimalEncounter_Message_Incentive_Gem" );
                        retString = retString.Replace( "#{Contents}" , userPresentModel.ItemValue.ToString ());
                    break;
                    case UserPresentModel.PresentType.LOCAL_POINT:
                        retString = MasterTextModel.GetMessage( "WindowAnimalEncounter_Message_Incentive_LP" );
                        retString = retString.Replace( "#{Contents}" , userPresentModel.ItemValue.ToString ());
                    break;
                    case UserPresentModel.PresentType.MEDAL:
                        retString = MasterTextModel.GetMessage( "WindowAnimalEncounter_Message_Incentive_Medal" );
                        retString = retString.Replace( "#{Contents}" , MasterAnimalMedalModel.Get( userPresentModel.ItemValue ).Name );
                    break;
            }

            return retString;
        }

        public static object GetPresentPopupThumbnail()
        {
            // Returns null when there are no presents or the type is not handled. Gem and LP use
            // fixed images with value 0, while a medal image carries the medal id.
            object thumbnailData = null;
            if(UserPresentModel.Count == 0)
            {
                return null;
            }

            var userPresentModel = UserPresentModel.ElementAt( 0, "Id", false );
            switch ((UserPresentModel.PresentType)userPresentModel.ItemType)
            {
                case UserPresentModel.PresentType.PLANT:
                    thumbnailData = new UIPlantData( userPresentModel.ItemValue );
                    break;
                case UserPresentModel.PresentType.DECORATION:
                    thumbnailData = new UIDecorationData( userPresentModel.ItemValue );
                    break;
                case UserPresentModel.PresentType.GEM:
                    thumbnailData = new UIEdenImageData ( "gem", 0 );
                    break;
                case UserPresentModel.PresentType.LOCAL_POINT:
                    thumbnailData = new UIEdenImageData ( "lp", 0 );
                    break;
                case UserPresentModel.PresentType.MEDAL:
                    thumbnailData = new UIEdenImageData ( "animalmedal", userPresentModel.ItemValue );
                    break;
            }

            return thumbnailData;
        }

        public static void ShowPresentThumbnail()
        {
            // Unlike the popup helpers, this does not check Count first; UpdateAnimalHunt calls it
            // only after storing at least the array's presents.
            var userPresentModel = UserPresentModel.ElementAt( 0, "Id", false );
            int type = userPresentModel.ItemType;
            int itemValue = userPresentModel.ItemValue;

            PresentationWindowAnimalEncounterModel pModel = PresentationWindowAnimalEncounterModel.Get();

            // All three thumbnails are cleared first so that only the one matching the present
            // type is left set.
            pModel.ThumbnailDecoration = null;
            pModel.ThumbnailImage = null;
            pModel.ThumbnailPlant = null;
            

            switch ( (UserPresentModel.PresentType)type )
            {
                    case UserPresentModel.PresentType.PLANT:			pModel.ThumbnailPlant = new UIPlantData( itemValue );				break;
                    case UserPresentModel.PresentType.DECORATION:		pModel.ThumbnailDecoration = new UIDecorationData( itemValue );		break;
                    case UserPresentModel.PresentType.GEM:				pModel.ThumbnailImage = new UIEdenImageData ( "gem", 0 );					break;
                    case UserPresentModel.PresentType.LOCAL_POINT:		pModel.ThumbnailImage = new UIEdenImageData ( "lp", 0 );					break;
                    case UserPresentModel.PresentType.MEDAL:			pModel.ThumbnailImage = new UIEdenImageData ( "animalmedal", itemValue );		break;
            }

            pModel.Save (false);
        }

        public static void ShowResult()
        {
            // HuntStatus 1 shows a failure, 2 a heart throw, 3 a critical heart and 4 an escape
            // failure; any other value logs nothing and shows nothing.
            var model = AnimalHuntModel.Get();
            var module = new PresentationWindowAnimalEncounterModule();
            switch ( model.HuntStatus )
            {
                case 2:
                    ErrorEngine.Log("Hit");
                    module.ThrowHeart();
                    break;
                case 3:
                    ErrorEngine.Log("CriticalHit");
                    module.ShowCriticalHeart();
                    break;
                    
                case 1:
                    ErrorEngine.Log("Failure");
                    module.ShowFailure();
                    break;
                case 4:
                    ErrorEngine.Log("MissOut");
                    module.ShowFailureEscape();
                    break;
            }
        }

        /// <summary>
        /// Overwrites the plant collection entry keyed by plant_master_id; all five keys are read
        /// with no check that each one is there.
        /// </summary>
        public static void UpdateUserPlantCollectionData(JsonData plantCollectionJson)
        {
            // Get the data from the server
            int    plantMasterId     = Convert.ToInt32(plantCollectionJson["plant_master_id"].ToString());
            int    totalCount        = Convert.ToInt32(plantCollectionJson["total_count"].ToString());
            int    gimmickAnimal1    = Convert.ToInt32(plantCollectionJson["gimmick_animal1"].ToString());
            int    gimmickAnimal2    = Convert.ToInt32(plantCollectionJson["gimmick_animal2"].ToString());
            int    gimmickAnimal3    = Convert.ToInt32(plantCollectionJson["gimmick_animal3"].ToString());
            

            // Update the data
            UserPlantCollectionModel model  = UserPlantCollectionModel.Get( plantMasterId );
            model.PlantMasterId             = plantMasterId;
            model.TotalCount                = totalCount;
            model.GimmickAnimal1            = gimmickAnimal1;
            model.GimmickAnimal2            = gimmickAnimal2;
            model.GimmickAnimal3            = gimmickAnimal3;
            model.Save ( isNotify: true );  //マップ検出を行う動物狩りの計算を行う為、isNotifyをtrueに
        }
    } 
}
