/*
 * Init fills the neighbor ticker with a message about the friend animal stored under
 * EdenConstants.FRIEND_MODEL_INSTANCEID. When the presentation model exists, it is shown, and its
 * text is that animal's master name followed by a fixed message from the text master.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuSubTickerNeighborModule : global::Jalsato.Ville.Module
    {
        /// <summary>
        /// メールメニューを表示する為の演出
        /// </summary>
        public void Init(object obj)
        {
            PresentationMenuSubTickerNeighborModel tModel = PresentationMenuSubTickerNeighborModel.Get(true);
            
            UserAnimalModel tUserAnimalModel = UserAnimalModel.Get(EdenConstants.FRIEND_MODEL_INSTANCEID, true);

            if (tModel != null) {
                // 表示
                tModel.Mc = "SHOW";
                
                MasterAnimalModel tMasterAnimalModel = MasterAnimalModel.Get(tUserAnimalModel.AnimalMasterId);

                string message = MasterTextModel.GetMessage("Presentation_MenuSubTickerNeighbor_FixedText");
                // The animal name comes first and the fixed text is appended directly, with no
                // separator.
                tModel.MessageText = tMasterAnimalModel.Name + message;
                
            } else {
                tModel.Mc = "HIDE_STOP";
            }
            
            tModel.Save(true);
        }
    }
}
