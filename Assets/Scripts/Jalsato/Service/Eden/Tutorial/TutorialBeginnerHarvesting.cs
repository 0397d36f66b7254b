/*
 * Runs the harvesting tutorial. Three completed plants are placed at (21,18), (21,17) and (21,16),
 * and their times are set to zero. The steps explain the point and EXP fields, then the player
 * harvests three times and levels up to NextLevel. The newly unlocked items are shown by name and
 * then recorded as unlocked for the user. getUnlockedItems and unlock run the same master unlock
 * query, so the items shown match the ones written. UpdateResult adds the outcome of the three
 * harvests and the unlocks without running the steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Jalsato.Framework;
using Jalsato.Ville;

namespace Jalsato.Service.Eden.Tutorial
{
    public class TutorialBeginnerHarvesting : TutorialBeginnerBase
    {
        /// <summary>
        /// Level the player reaches in this tutorial. It is also the condition value in both unlock
        /// queries.
        /// </summary>
        const int NextLevel = 2;
        const int TargetShopPlant = 1; // beginner tutorial specified
        /// <summary>
        /// Condition type that stands for a level in the unlock master and user records.
        /// </summary>
        const int ConditionTypeLevel = 1;

        public TutorialBeginnerHarvesting()
        {
            this.mSteps = new Step[]
            {
                #region (2) ページをめくると花壇のストロベリーを収穫するようにナビゲートする

                new Step.Builder()
                    .SetState("Menu.Main.Top")
                    .AddActionAsTrigger(new Message(getMessage("Harvesting_Start"), Dialog.Position.TopLeft))
                    .AddAction(new Girl(Dialog.Position.TopLeft, Dialog.Request.Show))

                    .AddAction(new Simple(new Action(() => {
                        // All three plants share the first plant master ID, which UpdateResult
                        // also uses.
                        var firstPlantMasterId_ = this.getFirstPlantMasterId();
                        // Places a completed plant at (21,18), slot 1.
                        this.putCompletePlant(21, 18, firstPlantMasterId_, 1);
                        // Places a completed plant at (21,17), slot 2.
                        this.putCompletePlant(21, 17, firstPlantMasterId_, 2);
                        // Places a completed plant at (21,16), slot 3.
                        this.putCompletePlant(21, 16, firstPlantMasterId_, 3);

                        // set time to zero to get gem
                        new TutorialUserModule().SetTime(1, new DateTime(0L));
                        // Sets the time for slot 2 to zero, like slot 1 above.
                        new TutorialUserModule().SetTime(2, new DateTime(0L));
                        // Sets the time for slot 3 to zero, so all three plants are ready.
                        new TutorialUserModule().SetTime(3, new DateTime(0L));
                    }), null))

                    .AddAction(new MoveCamera(21, 18))
                    .Build()
                ,

		        #endregion (2) ページをめくると花壇のストロベリーを収穫するようにナビゲートする

                #region (3) コインマークから収穫でコインが貰えることを説明する

                new Step.Builder()
                    .AddActionAsTrigger(new Message(getMessage("Harvesting_CoinField"), Dialog.Position.Inherit))
                    .AddAction(new Simple(new Action(() => {
                        // Highlights the point field while the coin message is shown.
                        new PresentationInfoMainModule().SetTutorialEffectLp(true);
                    }), new Action(() => {
                        // Clears that highlight when the step ends.
                        new PresentationInfoMainModule().SetTutorialEffectLp(false);
                    })))
                    .Build()
                ,

		        #endregion (3) コインマークから収穫でコインが貰えることを説明する

                #region (4) 収穫でEXPが得られ、EXPが溜まるとレベルアップすることを説明する

                new Step.Builder()
                    .AddActionAsTrigger(new Message(getMessage("Harvesting_ExpField"), Dialog.Position.Inherit))
                    .AddAction(new Simple(new Action(() => {
                        // Highlights the EXP field during the EXP message.
                        new PresentationInfoMainModule().SetTutorialEffectExp(true);
                    }), new Action(() => {
                        // Clears the EXP highlight when the step ends.
                        new PresentationInfoMainModule().SetTutorialEffectExp(false);
                    })))
                    .Build()
                ,

		        #endregion (4) 収穫でEXPが得られ、EXPが溜まるとレベルアップすることを説明する

                #region (5) もぎんとする説明

                new Step.Builder()
                    .AddAction(new Message(getMessage("Harvesting_PickPlant"), Dialog.Position.Inherit))
                    .AddActionAsTrigger(new PickPlant(21, 18, 1))
                    .Build()
                ,

		        #endregion (5) もぎんとする説明

                #region (6) 収穫ボタンを押すように促す

                new Step.Builder()
                    .AddAction(new Message(getMessage("Harvesting_TapHarvestButton"), Dialog.Position.Inherit))
                    .AddActionAsTrigger(new HarvestPress())
                    .Build()
                ,

                new Step.Builder()
                    .AddActionAsTrigger(new Message())
                    .AddAction(new Girl())
                    .Build()
                ,

                new Step.Builder()
                    .AddActionAsTrigger(new HarvestPress())
                    .Build()
                ,

		        #endregion (6) 収穫ボタンを押すように促す

                #region (7) 収穫２回でレベルアップ

                new Step.Builder()
                    .AddActionAsTrigger(new HarvestPress())
                    .Build()
                ,

                new Step.Builder()
                    .SetName("showing levelup window")
                    .AddActionAsTrigger(new Levelup(NextLevel, this.getUnlockedItems()))
                    .AddAction(new Simple(new Action(() => {
                        // Turns off tutorial interactivity while the level-up window is shown.
                        TutorialEngine.GetInstance().IsInteractive = false;
                    }), null))

                    .AddPostAction(new Action(() => {
                        // Raises the user to NextLevel only after the level-up trigger completes.
                        new TutorialUserModule().SetLevel(NextLevel);
                    }))
                    .Build()
                ,
                new Step.Builder()
                    .SetName("levelup congratulation")
                    .AddActionAsTrigger(new Message(getMessage("Harvesting_Congratulation"), Dialog.Position.BottomLeft))
                    .AddAction(new Girl(Dialog.Position.BottomLeft, Dialog.Request.Clap))
                    .Build()
                ,
                new Step.Builder()
                    .SetName("waiting for unlock window to be closed")
                    .AddActionAsTrigger(new Message((Message msg) => {
                        // Reads the unlocked items when the message is built, so the text reflects
                        // the master data at that moment.
                        var unlockedItems = this.getUnlockedItems();
                        // Turns the unlocked entries into plant names.
                        var unlockedItemNames = this.getUnlockedItemNames(unlockedItems);
                        // Joins the names into one string with the text model.
                        var concatted = MasterTextModel.GetJoinedItems(unlockedItemNames);
                        // Fills #{UnlockedItems} in the message with the joined names.
                        msg.SetMessage(getMessage("Harvesting_Unlock").Replace("#{UnlockedItems}", concatted));
                    }, Dialog.Position.Inherit))
                    .Build()
                ,
                new Step.Builder()
                    .AddAction(new Message(getMessage("Harvesting_CanBuyUnlockedItems"), Dialog.Position.Inherit))
                    .AddActionAsTrigger(new Unlock())
                    .Build()
                ,
                new Step.Builder()
                    .AddActionAsTrigger(new Message())
                    .AddAction(new Girl())
                    .Build()
                ,

		        #endregion (7) 収穫２回でレベルアップ

                #region (8) マジベリーが手に入ったことを伝える

                new Step.Builder()
                    .AddActionAsTrigger(new Timer(0.4f))
                    .Build()
                ,

                new Step.Builder()
                    .AddActionAsTrigger(new Message(getMessage("Harvesting_SomethingHappen"), Dialog.Position.Inherit))
                    .AddAction(new Girl(Dialog.Position.BottomLeft, Dialog.Request.Show))
                    .Build()
                ,

                #endregion (8) マジベリーが手に入ったことを伝える

                #region (9) 終了

                new Step.Builder()
                    .AddActionAsTrigger(new Message())
                    .AddAction(new Girl())
                    .AddPostAction(new Action(() => {
                        // Saves the unlocks before logging the HARVESTING checkpoint.
                        unlock();
                        // Logs the HARVESTING checkpoint after the unlocks are saved.
                        Logger.Trace.Progress.Add(Logger.Trace.Progress.CheckPoint.HARVESTING);
                    }))
                    .Build()
                ,
		        #endregion (9) 終了
            };
        }

        /// <summary>
        /// Applies the result of harvesting three plants directly, without running the steps.
        /// </summary>
        public override void UpdateResult()
        {
            // results are not to be reset
            int plantMasterId = this.getFirstPlantMasterId();
            // Looks up the harvest yield of one plant of the first master ID.
            var cultivate = new PlantConfirmModule().GetHarvestPointFromMasterId(plantMasterId);

            TutorialUserModule user = new TutorialUserModule();
            // Multiplies by 3 for the three harvested plants. For example, an Lp of 10 adds 30
            // points.
            user.AddPoint((int)cultivate["Lp"] * 3);
            // Multiplies EXP by 3 in the same way. For example, an Exp of 5 adds 15 EXP.
            user.AddExp((int)cultivate["Exp"] * 3);
            // Adds three plants of that master ID to the collection.
            user.AddPlantCollection(plantMasterId, 3);
            // Sets the level to NextLevel, as the level-up step does.
            user.SetLevel(NextLevel);

            // Writes the same unlock records as the last step.
            unlock();
        }

        /// <summary>
        /// Lists every master unlock with target type 1 whose condition is level NextLevel. Each
        /// match becomes a table with unlock_type and master_id.
        /// </summary>
        List<Hashtable> getUnlockedItems()
        {
            // Collects one table per matching unlock.
            List<Hashtable> unlockedItems = new List<Hashtable>();

            var searchQuery_ = from unlock in MasterUnlockModel.Find()
                               where unlock.TargetType == 1 &&
                                    unlock.ConditionType == ConditionTypeLevel &&
                                    unlock.ConditionValue == NextLevel
                               select unlock;

            // Turns each query result into an entry.
            foreach (var q_ in searchQuery_)
            {
                var unlockItem_ = new Hashtable();
#pragma warning disable 612
                // Stores the target type under unlock_type.
                unlockItem_.Add("unlock_type", q_.TargetType);
                // Stores the target value under master_id.
                unlockItem_.Add("master_id", q_.TargetValue);
#pragma warning restore 612
                unlockedItems.Add(unlockItem_);
            }

            // overall unlockedItems should not be zero but in this tutorial only TargetShopPlant is acceptable.
            if (unlockedItems.Count == 0)
            {
                // An empty result is only logged, and the empty list is still returned.
                ErrorEngine.LogError("no item unlocked in the beginner tutorial");
            }

            return unlockedItems;
        }

        /// <summary>
        /// Resolves each entry to a plant name. Entries from getUnlockedItems are all type 1, so
        /// each one reaches the plant lookup. Any other type is logged and skipped.
        /// </summary>
        List<string> getUnlockedItemNames(List<Hashtable> unlockedItems)
        {
            List<string> unlockedItemNames = new List<string>();
            foreach (var unlockedItem in unlockedItems)
            {
                // Unboxes unlock_type as an int.
                var unlockType = (int)unlockedItem["unlock_type"];

                // Only target type 1 is resolved to a name.
                if (unlockType != 1)
                {
                    ErrorEngine.LogError("unexpected target type. only shop plant is expected");
                }
                else
                {
                    // Looks up the plant by the master_id stored in the entry.
                    var plant = MasterPlantModel.Get((int)unlockedItem["master_id"]);
                    unlockedItemNames.Add(plant.Name);
                }
            }
            return unlockedItemNames;
        }

        /// <summary>
        /// Saves one user unlock record per master row matching the getUnlockedItems query. Each
        /// record carries the target and a level condition of NextLevel. The last step and
        /// UpdateResult both call it.
        /// </summary>
        void unlock()
        {
            var searchQuery_ = from unlock in MasterUnlockModel.Find()
                               where unlock.TargetType == 1 &&
                                    unlock.ConditionType == ConditionTypeLevel &&
                                    unlock.ConditionValue == NextLevel
                               select unlock;

            foreach (var q_ in searchQuery_)
            {
                // Fetches the user unlock record keyed by target type and value.
                var user_unlock = UserUnlockModel.Get(q_.TargetType, q_.TargetValue);
                user_unlock.TargetType = q_.TargetType;
                user_unlock.Targetvalue = q_.TargetValue;
                user_unlock.ConditionType = ConditionTypeLevel;
                user_unlock.ConditionValue = NextLevel;
                // Saves each unlock record, passing false.
                user_unlock.Save(false);
            }
        }
    }
}
