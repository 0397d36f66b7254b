/*
 * Sets the plant menu. Init shows it, with the harvest button enabled only when PlantConfirmModule
 * allows a harvest. The other methods change the harvest button, hide the menu or show the
 * tutorial arrow.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuMainPlantModule : Module
    {
        public PresentationMenuMainPlantModule ()
        {
        }

        public void Init (long instanceId)
        {
            var plant = PresentationMenuMainPlantModel.Get(true);
            plant.Mc = "SHOW";
            if (new PlantConfirmModule().CanHarvest (instanceId)) {
                plant.HarvestButton = "ENABLED";
            } else {
                plant.HarvestButton = "DISABLED";
            }
            // TutorialArrow2 is set only when blank, so an arrow set earlier survives Init.
            if (string.IsNullOrEmpty(plant.TutorialArrow2)) {
                plant.TutorialArrow2 = "HIDDEN";
            }
            plant.Save(true);
        }

        public void SetFertilizer ()
        {
            var plant = PresentationMenuMainPlantModel.Get (true);
            // Once the menu is hidden, both setters return without changes, so they cannot reopen
            // it; only Init or SetTutorialArrow sets Mc to a shown state again.
            if (plant.Mc == "HIDE") {
                return;
            }
            plant.Mc = "SHOW_STOP";
            plant.HarvestButton = "DISABLED";
            plant.Save (true);
        }

        public void SetHarvest ()
        {
            var plant = PresentationMenuMainPlantModel.Get (true);
            if (plant.Mc == "HIDE") {
                return;
            }
            plant.Mc = "SHOW_STOP";
            plant.HarvestButton = "ENABLED";
            plant.Save (true);
        }

        public void Hide ()
        {
            var plant = PresentationMenuMainPlantModel.Get (true);
            plant.Mc = "HIDE";
            plant.Save (true);
        }

        /// <summary>
        /// Unlike the two setters, this sets Mc to SHOW_STOP even when the menu was hidden.
        /// </summary>
        public void SetTutorialArrow(bool show)
        {
            var plant = PresentationMenuMainPlantModel.Get(true);
            if (show) {
                plant.TutorialArrow2 = "BOUND";
            } else {
                plant.TutorialArrow2 = "HIDDEN";
            }
            plant.Mc = "SHOW_STOP";
            plant.Save(true);
        }
    }
}
