/*
 * Asks the server to skip the hunt on an instance. The returned user_plant is then written through
 * PlantModule, and that plant's animal icon is finished.
 */
using System;
using Jalsato.Ville.LitJson;
using static Jalsato.Service.Eden.Main;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// 動物狩猟スキップモジュールクラス
    /// </summary>
    public class AnimalHuntSkipModule
    {
        public void HuntSkip(long instanceId)
        {
            new CommunicationModule().AnimalHuntSkip( instanceId, delegate( Response res )
            {
                this.parseAnimalSkip( res.Data );
            }, null );
        }
        
        private void parseAnimalSkip( JsonData json )
        {
            var userPlant = json[ "user_plant" ];
            // A missing or non-object user_plant does nothing; the icon is finished only after the
            // plant model has been updated.
            if ( userPlant.IsObject )
            {
                var plantModel = new PlantModule();
                plantModel.UpdateModel( userPlant );

                int plantInstanceId = Convert.ToInt32( userPlant[ "id" ].ToString () );
                plantModel.FinishAnimalIcon( plantInstanceId );
            }
        }
    } 
}
