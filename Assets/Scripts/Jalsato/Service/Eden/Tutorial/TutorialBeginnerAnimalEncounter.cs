/*
 * Runs the animal-encounter part of the beginner tutorial. The player places the plant from shop
 * index 1 at grid (21,18), picks it up, gets a gem effect, taps the animal icon and captures an
 * animal. The tutorial then shows the collection highlight in the plant shop and returns to the
 * main menu. The constructor fills mSteps with an ordered array of steps. In each step, the action
 * added as trigger decides when the step ends, the other actions run with it, and post-actions run
 * after it. UpdateResult writes the tutorial's cost and disabled objects straight to user data.
 * PlaceAnimalUnlessExists is public static, so the AnimalMax and Ending tutorials can also make
 * sure this captured animal exists.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Jalsato.Framework;
using Jalsato.Ville;

namespace Jalsato.Service.Eden.Tutorial
{
    /// <summary>
    /// Inherits OnStart from TutorialBeginnerBase, which rebuilds the plant shop list these steps
    /// pick from, but replaces its view filter.
    /// </summary>
    public class TutorialBeginnerAnimalEncounter : TutorialBeginnerBase
    {
        /// <summary>
        /// Step order is the tutorial order, so moving a step changes which event the tutorial
        /// waits for next.
        /// </summary>
        public TutorialBeginnerAnimalEncounter()
        {
            this.mSteps = new Step[]
            {
                #region (1) initial output and camera movement to animal
                new Step.Builder()
                    .AddActionAsTrigger(new MoveCamera(22, 19))

                    .AddAction(new Simple(new Action(() => {
                        // Writes the disabled-object records at the very start, the same records
                        // UpdateResult writes.
                        this.SetDisableObjects();
                    }), null))

                    .Build()
                ,
                #endregion (1) initial output and camera movement to animal

                #region (2) shop sort button is displayed

                new Step.Builder()
                    .AddActionAsTrigger(new MenuPress())
                    .Build()
                ,
                #endregion (2) shop sort button is displayed

                #region (3) shop button to select playground plant is displayed

                new Step.Builder()
                    .AddActionAsTrigger(new ShopPress())
                    .Build()
                ,
                #endregion (3) shop button to select playground plant is displayed

                #region (4) place mushroom on animal and confirm

                new Step.Builder()
                    .AddActionAsTrigger(new PickItem(1, 21, 18))
                    .Build()
                ,

                new Step.Builder()
                    .AddActionAsTrigger(new ConfirmPlant(TutorialEvent.MapConfirmNormal_OkPress))
                    .AddPostAction(new Action(() => {
                        // Places the plant at the cell the PickItem step targeted (21,18), using
                        // the master ID of shop index 1, only after the OK event of the confirm
                        // dialog.
                        this.putPlant(21, 18, this.getPlantMasterIdByShopIndex(1), 1, prepare: false);
                    }))
                    .Build()
                ,
                new Step.Builder()
                    .AddActionAsTrigger(new ConfirmPlant(TutorialEvent.MapConfirmNormal_CancelPress))
                    .Build()
                ,

                #endregion (4) place mushroom on animal and confirm

                #region (5) show 'Flower' tho mushroom pickup effect

                new Step.Builder()
                    .AddActionAsTrigger(new PickPlant(21, 18, 1))
                    .Build()
                ,
                new Step.Builder()
                    .AddActionAsTrigger(new MagicberryPress())
                    .AddAction(new Simple(new Action(() => {
                        // Turns off the tutorial frame on the plant sub-info view while the
                        // plant-time action runs.
                        var presentation_ = new PresentationMenuSubInfoPlantModule();
                        presentation_.SetTutorialFrame(false);
                    }), null))
                    .AddAction(new FakePlantTime())
                    .Build()
                ,
                #endregion (5) show 'Flower' tho mushroom pickup effect

                #region (6) acquire gem call animal

                new Step.Builder()
                    .AddActionAsTrigger(new PlantGemEffect())
                    .AddPostAction(new Action(() => {
                        // Passes false for the animal-hunt interaction here, before the icon step
                        // passes true to UnlockInteraction. The animal icon is then added for the
                        // encounter with argument 1.
                        global::ViewEngine.GetInstance().BlockInteraction(EdenConstants.ANIMAL_HUNT, false);
                        var presentation_ = new PlantModule();
                        presentation_.AddAnimalIconAction(1);
                    }))
                    .Build()
                ,
                new Step.Builder()
                    .AddActionAsTrigger(new Timer(2.8f))
                    .Build()
                ,

                #endregion (6) acquire gem call animal

                #region (7) animal icon is tap

                new Step.Builder()
                    .AddAction(new Message(string.Empty, Dialog.Position.BottomLeft))
                    .AddActionAsTrigger(new Girl(Dialog.Position.BottomLeft, Dialog.Request.Show))
                    .Build()
                ,

                new Step.Builder()
                    .AddAction(new Message(getMessage("Animal_TapIcon"), Dialog.Position.Inherit))
                    .AddActionAsTrigger(new AnimalIconPress())
                    .AddAction(new Simple(new Action(() => {
                        // Computes the arrow position from the same grid cell the plant was placed
                        // on.
                        var coordinates_ = new GridPosition(21, 18);
                        // ToPosition turns the grid cell into a world position so the element can
                        // be placed in screen space.
                        UnityEngine.Vector3 elementPosition_ = coordinates_.ToPosition();
                        // need offset to avoid honey pot effect cover arrow's view
                        float animalIconOffsetY_ = GridPosition.MAP_GRID_HEIGHT * 7f;
                        // Moves the arrow up by seven grid heights. For example, with
                        // MAP_GRID_HEIGHT of 10 the arrow sits 70 units above the cell.
                        elementPosition_.y += animalIconOffsetY_;
                        // Creates tutorial element 2 at the raised position. The end action below
                        // removes the element by that same ID, so the two IDs must match.
                        new PresentationTutorialElementModule().Set(2, 0, "S", elementPosition_.x, elementPosition_.y);

                        // Opens the animal-hunt interaction so that the icon press this step waits
                        // for can happen.
                        global::ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT, true);
                    }), new Action(() => {
                        // Cleanup for this step: removes element 2 once the icon press ends the
                        // step.
                        new PresentationTutorialElementModule().Remove(2);
                    })))
                    .Build()
                ,
                #endregion (7) animal icon is tap

                #region (8) throw box is tap

                new Step.Builder()
                    .AddActionAsTrigger(new WaitEvent(TutorialEvent.Animal_Start))
                    .AddAction(new Message())
                    .AddAction(new Girl())
                    .Build()
                ,

                new Step.Builder()
                    .AddActionAsTrigger(new AnimalEvent(TutorialEvent.WindowAnimalEncounter_ShowAnimalEnd))
                    .Build()
                ,
                new Step.Builder()
                    .AddActionAsTrigger(new Timer(2))
                    .Build()
                ,
                #endregion (8) throw box is tap

                #region (9) congraturation of capture animal

                new Step.Builder()
                    .AddActionAsTrigger(new Message(getMessage("Animal_GotAnimal"), Dialog.Position.BottomLeft))
                    .AddAction(new Girl(Dialog.Position.BottomLeft, Dialog.Request.Clap))
                    .Build()
                ,
                #endregion (9) congraturation of capture animal

                #region (10) show animal gone to home effect

                new Step.Builder()
                    .AddActionAsTrigger(new Message(getMessage("Animal_GoHome"), Dialog.Position.BottomLeft))
                    .AddAction(new Girl(Dialog.Position.BottomLeft, Dialog.Request.Clap))
                    .Build()
                ,
                #endregion (10) show animal gone to home effect

                #region (11) tap close button to end animal getting tutorial

                new Step.Builder()
                    .AddActionAsTrigger(new AnimalGetSuccessClosePress())
                    .AddAction(new Message())
                    .AddAction(new Girl())

                    .AddAction(new Simple(new Action(() => {
                        // Enables the close button of the success window; without it the
                        // AnimalGetSuccessClosePress trigger could not fire.
                        new PresentationWindowAnimalEncounterModule().EnableGetSuccessCloseButton();
                    }), null))

                    .AddPostAction(new Action(() => {
                        // to stop animal, set as captured before tutorial
                        PlaceAnimalUnlessExists();
                    }))
                    .Build()
                ,

                new Step.Builder()
                // wait old close event end.
                // bad pattern but old code
                    .AddActionAsTrigger(new WaitEvent(TutorialEvent.Animal_End))
                    .AddPostAction(new Action(() => {
                        // Runs only after Animal_End has arrived, so the hunt engine is finalised
                        // after its own close handling.
                        AnimalHuntEngine.GetInstance().FinalizeTutorial();
                    }))
                    .Build()
                ,

                new Step.Builder()
                    .AddActionAsTrigger(new Timer(1))
                    .Build()
                ,
                #endregion (11) tap close button to end animal getting tutorial

                #region (12) collection animal izs explain

                new Step.Builder()
                    .AddAction(new Girl(Dialog.Position.TopLeft, Dialog.Request.Show))
                    .AddActionAsTrigger(new Message(getMessage("Animal_EncourageCollection"), Dialog.Position.TopLeft))
                    .Build()
                ,
                #endregion (12) collection animal izs explain

                #region (13) move left. display land animal category

                new Step.Builder()
                    .AddActionAsTrigger(new Message(getMessage("Animal_AnimalIcon"), Dialog.Position.Inherit))
                    .AddAction(new Simple(new Action(() => {
                        // Builds the argument table passed to the shop view when the view changes.
                        var args_ = new Hashtable();

                        // no need tutorial check. but still there

                        args_["isShown"] = false;

                        // Switches to the plant shop while the collection message is shown.
                        var ve = global::ViewEngine.GetInstance();
                        // Passes the argument table with isShown set to false.
                        ve.ChangeView("Menu.Main.Shop.Plant", args_);
                        var presentation_ = new PresentationMenuMainShopPlantModule();
                        // Highlights shop index 1 while the message is up. The paired end action
                        // below clears the same index.
                        presentation_.SetIndexEffect(1, true);
                    }), new Action(() => {
                        // End action of the pair: runs when the message step finishes.
                        var presentation_ = new PresentationMenuMainShopPlantModule();
                        // Removes the highlight set on index 1 when this step ends.
                        presentation_.SetIndexEffect(1, false);
                    })))

                    .AddPostAction(new Action(() => {
                        // Post-action that runs after the message has been dismissed.
                        var ve = global::ViewEngine.GetInstance();
                        // Returns to the main top view once the message is dismissed, so the
                        // tutorial does not end inside the shop.
                        ve.ChangeView("Menu.Main.Top", null);
                    }))
                    .Build()
                ,
                #endregion (13) move left. display land animal category

                #region (14) dialog hide and tutorial end

                new Step.Builder()
                    .AddActionAsTrigger(new Message())
                    .AddAction(new Girl())
                    .AddPostAction(new Action(() => {
                        // Logs the ANIMAL progress checkpoint as the last act of this tutorial.
                        Logger.Trace.Progress.Add(Logger.Trace.Progress.CheckPoint.ANIMAL);
                    }))
                    .Build()
                ,
                #endregion (14) dialog hide and tutorial end
            };
        }

        /// <summary>
        /// Applies the tutorial's result directly, without running the steps.
        /// </summary>
        public override void UpdateResult()
        {
            // Looks up the same plant master ID (shop index 1) that step 4 places.
            int plantMasterId = this.getPlantMasterIdByShopIndex(1);

            // Price of the plant from shop index 1, requested with a second argument of 1.
            int plantPrice = this.getPrice(plantMasterId, 1);
            // Subtracts that price from the user's points.
            new TutorialUserModule().SubPoint(plantPrice);
            // Subtracts one gem from the user.
            new TutorialUserModule().SubGem(1);

            // Writes the same disabled-object records as the first step.
            this.SetDisableObjects();
        }

        /// <summary>
        /// Does not call the base version, so only Menu.Sub.Quest.Top is rejected. Menu.Sub.Back,
        /// which the base hides, may be added during this tutorial.
        /// </summary>
        public override bool ShouldAddView(string view)
        {
            string[] hideViews = new string[] {
                "Menu.Sub.Quest.Top"
            };
            foreach (var hideView in hideViews)
            {
                // Plain string equality: a view whose name differs in any way is allowed.
                if (view == hideView)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Makes sure user animal record 1 exists with fixed values. It returns early when the
        /// record's Id is already 1, so an existing record is left unchanged.
        /// </summary>
        public static void PlaceAnimalUnlessExists()
        {
            // Fetches user animal record 1.
            var model = UserAnimalModel.Get(1);
            // An Id of 1 means the record was already written, so the fields below are not reset.
            if (model.Id == 1)
            {
                return;
            }

            // First run only: writes animal master 1 at grid (21,20), facing direction 0, at step
            // 1, and saves with true.
            model.Id = 1;
            model.X = 21;
            model.Y = 20;
            model.AnimalMasterId = 1;
            model.Direction = 0;
            model.Step = 1;

            // Saves the record, passing true.
            model.Save(true);
        }

        /// <summary>
        /// Writes one disabled-object record for island 1 at each position in
        /// TutorialDefine.DISABLE_OBJECT, copying that position into the record and saving with
        /// false.
        /// </summary>
        private void SetDisableObjects()
        {
            foreach (var pos in TutorialDefine.DISABLE_OBJECT)
            {
                // Fetches the record keyed by island 1 and the current position.
                var model = IslandDisableObjectModel.Get(
                            1,
                            pos.x, pos.y);

                // Sets the island and position fields to the same values used to fetch the record.
                model.IslandMasterId = 1;
                model.X = pos.x;
                model.Y = pos.y;
                // Saves each record, passing false.
                model.Save(false);
            }
        }
    }
}
