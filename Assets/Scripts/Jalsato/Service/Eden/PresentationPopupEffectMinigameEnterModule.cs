/*
 * Builds the minigame entry popup from the current minigame. It looks up the minigame master, its
 * type-1 plant and the guest animal's name. It then fills the message, letter and thumbnails, sets
 * the PLAY effect and saves with Save(false).
 */
using System;
using Jalsato.Ville;
using System.Linq;

namespace Jalsato.Service.Eden
{
    public class PresentationPopupEffectMinigameEnterModule : Module
    {
        public override void Init(object obj)
        {
            var minigame = MinigameModel.Get(true);
            var minigameMaster = MasterMinigameModel.Get(minigame.MinigameMasterId);

            // FirstOrDefault returns null when no type-1 plant row matches, and reading
            // PlantMasterId then throws, so the master data needs that row for every minigame.
            var masterPlantId = MasterMinigamePlantModel.Find().Where(m => (m.MinigameMasterId == minigame.MinigameMasterId && m.Type == 1)).FirstOrDefault().PlantMasterId;

            string message = MasterTextModel.GetMessage("PopupEffectMinigameEnter_MessageAnimal");
            message = message.Replace("#{Name}", MasterAnimalModel.Get(minigameMaster.AnimalMasterId).Name);

            var model = PresentationPopupEffectMinigameEnterModel.Get(true);
            model.Effect = "PLAY";

            model.Message = message;
            // The entry letter uses story texts 1 to 3 of the minigame master.
            model.LetterSubject = minigameMaster.StoryText1;
            model.Letter1 = minigameMaster.StoryText2;
            model.Letter2 = minigameMaster.StoryText3;
            model.ThumbnailAnimal = new UIAnimalData(minigameMaster.AnimalMasterId, 3, false, true);
            model.ThumbnailPlant = new UIPlantData(masterPlantId);
            model.Save(false);
        }
    }
}
