/*
 * Follows the animal encounter when the thrown item ends and the encounter UI shows. It puts the
 * window into its tutorial state and makes sure plants and animal record 1 exist. The player then
 * sees capture messages and closes the rare success window. After that the tutorial explains what
 * "max" means while highlighting the animal field on the main info view. The steps run in array
 * order, like the encounter tutorial. UpdateResult does nothing, ShouldAddView accepts every view,
 * and a separate static PlaceAnimalUnlessExists writes animal record 2.
 */
using System;
using Jalsato.Framework;
using Jalsato.Ville;

namespace Jalsato.Service.Eden.Tutorial
{
    /// <summary>
    /// Shares the step machinery and OnStart of TutorialBeginnerBase.
    /// </summary>
    public class TutorialBeginnerAnimalMax : TutorialBeginnerBase
    {
        public TutorialBeginnerAnimalMax()
        {
            // Array order is the order the steps are waited for.
            this.mSteps = new Step[]
            {
                new Step.Builder()
                    .AddActionAsTrigger(new AnimalEvent(TutorialEvent.WindowAnimalEncounter_UIShowAfterThrowEnd))
                    .AddAction(new Simple(new Action(() => {
                        // Reads the encounter window model to check the state of its UI.
                        var presentation_ = PresentationWindowAnimalEncounterModel.Get();
                        // Sets up the tutorial animal-max state only when the UI is not already
                        // "SHOW", so a window that is already visible is left alone.
                        if (presentation_.UI != "SHOW")
                        {
                            new PresentationWindowAnimalEncounterModule().SetForTutorialAnimalMax();
                        }

                        // Puts completed plants at (21,18) using shop index 1 and at (21,17) using
                        // master 7, with slots 1 and 2. These are the same cells and arguments the
                        // Ending tutorial uses.
                        this.putCompletePlant(21, 18, this.getPlantMasterIdByShopIndex(1), 1);
                        this.putCompletePlant(21, 17, 7, 2);
                        // Calls the encounter class explicitly, so animal record 1 is written
                        // here. The unqualified call in the close step resolves to this class's
                        // own method.
                        TutorialBeginnerAnimalEncounter.PlaceAnimalUnlessExists();

                    }), null))

                    .Build()
                ,

                #region (8) throw box is tap

                new Step.Builder()
                    .AddActionAsTrigger(new AnimalEvent(TutorialEvent.WindowAnimalEncounter_ShowAnimalEnd))
                    .Build()
                ,
                new Step.Builder()
                    .AddActionAsTrigger(new Timer(2))
                    .Build()
                ,
                #endregion (8) throw box is tap

                #region (9) special animal acquisition

                new Step.Builder()
                    .AddActionAsTrigger(new Message(getMessage("AnimalMax_AnimalCaptured"), Dialog.Position.BottomLeft))
                    .AddAction(new Girl(Dialog.Position.BottomLeft, Dialog.Request.Show))
                    .Build()
                ,
                new Step.Builder()
                    .AddActionAsTrigger(new Message(getMessage("AnimalMax_AnimalsLoveGem"), Dialog.Position.BottomLeft))
                    .AddAction(new Girl(Dialog.Position.BottomLeft, Dialog.Request.Show))
                    .Build()
                ,
                #endregion (9) special animal acquisition

                #region (10) tap close button to end animal getting tutorial

                new Step.Builder()
                    .AddActionAsTrigger(new AnimalGetSuccessClosePress())
                    .AddAction(new Message())
                    .AddAction(new Girl())

                    .AddAction(new Simple(new Action(() => {
                        // Enables the rare variant of the success close button so the close-press
                        // trigger can fire.
                        new PresentationWindowAnimalEncounterModule().EnableGetSuccessCloseButtonRare();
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
                        // Finalises the hunt only after Animal_End has arrived.
                        AnimalHuntEngine.GetInstance().FinalizeTutorial();
                    }))
                    .Build()
                ,
                #endregion (10) tap close button to end animal getting tutorial

                #region (12) what is max

                new Step.Builder()
                    .AddActionAsTrigger(new Timer(0.7f))
                    .Build()
                ,
                new Step.Builder()
                    .AddAction(new Girl(Dialog.Position.TopLeft, Dialog.Request.Show))
                    .AddActionAsTrigger(new Message(getMessage("AnimalMax_WhatMaxIs"), Dialog.Position.TopLeft))
                    .AddAction(new Girl(Dialog.Position.TopLeft, Dialog.Request.Show))
                    .Build()
                ,
                #endregion (12) what is max

                #region (13) animal max effect

                new Step.Builder()
                    .AddAction(new Girl(Dialog.Position.TopLeft, Dialog.Request.Show))
                    .AddActionAsTrigger(new Message(getMessage("AnimalMax_AnimalMaxField"), Dialog.Position.TopLeft))
                    .AddAction(new Girl(Dialog.Position.TopLeft, Dialog.Request.Show))

                    .AddAction(new Simple(new Action(() => {
                        // Switches the tutorial effect on the animal field on for the "max field"
                        // message.
                        new PresentationInfoMainModule().SetTutorialEffectAnimal(true);
                    }), new Action(() => {
                        // Switches the same effect off when the message step ends.
                        new PresentationInfoMainModule().SetTutorialEffectAnimal(false);
                    })))

                    .AddPostAction(new Action(() => {
                        // Logs the ANIMAL_MAX checkpoint after the last message is dismissed.
                        Logger.Trace.Progress.Add(Logger.Trace.Progress.CheckPoint.ANIMAL_MAX);
                    }))
                    .Build()
                ,

                #endregion (13) animal max effect
            };
        }

        /// <summary>
        /// Overrides the base filter without calling it, so Menu.Sub.Back and Menu.Sub.Quest.Top
        /// are both allowed here.
        /// </summary>
        public override bool ShouldAddView(string view)
        {
            return true;
        }

        /// <summary>
        /// Writes no result for this tutorial.
        /// </summary>
        public override void UpdateResult()
        {
            // donot anything
        }

        /// <summary>
        /// Writes user animal record 2 unless its Id is already 2. The record is placed at (22,20)
        /// with animal master 22, direction 0 and step 1. The unqualified call in the close step
        /// reaches this method, and the Ending tutorial also calls it.
        /// </summary>
        public static void PlaceAnimalUnlessExists()
        {
            // Fetches user animal record 2.
            var model = UserAnimalModel.Get(2);
            // An Id of 2 means the record exists, so nothing is overwritten.
            if (model.Id == 2)
            {
                return;
            }

            // Writes the fixed values for animal 2 only on the first call.
            model.Id = 2;
            model.X = 22;
            model.Y = 20;
            model.AnimalMasterId = 22;
            model.Direction = 0;
            model.Step = 1;

            // Saves the record, passing true.
            model.Save(true);
        }
    }
}
