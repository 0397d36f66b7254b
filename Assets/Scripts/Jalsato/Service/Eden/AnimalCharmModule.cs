/*
 * Copies charm data from server JSON into AnimalCharmStoredModel, one record per charm master id.
 * When asked to, it pushes an ANIMAL_CHARM user event whenever a charm's remains count goes up.
 */
using System;
using System.Collections;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;
using static Jalsato.Service.Eden.Main;
using UnityEngine;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// 動物魅了サービスモジュールクラス
    /// </summary>
    public class AnimalCharmModule
    {
        /// <summary>
        /// 魅了モデルを更新する
        /// </summary>
        public void UpdateModels( JsonData json, bool shouldPushEvent = false )
        {
            // Only a JSON object is walked, by index over its values; an array or any other type
            // is ignored.
            if ( json.IsObject )
            {
                for ( int i = 0; i < json.Count; i ++ )
                {
                    UpdateModel( json[ i ], shouldPushEvent );
                }
            }
        }

        public void UpdateModel( JsonData objectData, bool shouldPushEvent = false )
        {
            var charmMasterResId = Convert.ToInt32 ( objectData[ "charm_master_id" ].ToString() );
            var remains = Convert.ToInt32 ( objectData[ "remains" ].ToString() );
            var pieceNum = Convert.ToInt32 ( objectData[ "piece_num" ].ToString() );

            var model = AnimalCharmStoredModel.Get ( charmMasterResId );

            // The new remains value is compared with the stored one before it is overwritten, so
            // the event fires only on an increase, for example 2 → 3; the id is sent as a string.
            if (shouldPushEvent && remains > model.Remains)
            {
                var hash = new Hashtable();
                hash.Add( "charm_master_id", charmMasterResId.ToString() );
                Game.Current.PushUserEvent( Main.UserEvent.EVENT_TYPE.ANIMAL_CHARM, hash );
            }

            model.CharmMasterId = charmMasterResId;
            model.Remains = remains;
            model.PiecesNum = pieceNum;
            
            model.Save ( isNotify: false );
        }

        public AnimalCharmModule()
        {
 
        }
    }
}
