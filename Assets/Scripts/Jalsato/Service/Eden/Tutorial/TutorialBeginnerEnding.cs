/*
 * Runs the closing part of the beginner tutorial. It places the plants and both animals the scenes
 * depend on, then shows a garden window with messages. Next it grants 300 gems and asks for boot
 * data from the server. The tutorial then waits for the asset download and the user load. Once the
 * player opens the quest, the island is rebuilt from the stored user_island data. The player
 * finally goes through quest, menu and shop and confirms a plant at (18,18). Hold events tie the
 * asynchronous work to the later steps that wait on them.
 */
using System;
using Jalsato.Framework;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden.Tutorial
{
    /// <summary>
    /// Uses the base OnStart but accepts every view.
    /// </summary>
    public class TutorialBeginnerEnding : TutorialBeginnerBase
    {
        /// <summary>
        /// Set inside the boot-data callback and read only in the quest-press step. That step comes
        /// after the wait on UserLoad_Completed, whose hold is added in the same post-action that
        /// sends the request.
        /// </summary>
        private JsonData userIslandResponse;

        /// <summary>
        /// Builds the step array in the order the steps are waited for.
        /// </summary>
        public TutorialBeginnerEnding()
        {

            this.mSteps = new Step[]
            {
                #region (1) letter is highlighted

                new Step.Builder()
                    .AddAction(new Girl(Dialog.Position.TopRight, Dialog.Request.Show))
                    .AddActionAsTrigger(new Message(getMessage("Ending_Letter"), Dialog.Position.TopRight))
                    .AddAction(new Simple(new Action(() => {
                        // Highlights the quest top view during the letter message.
                        new PresentationMenuSubQuestTopModule().SetTutorialEffect(true);
                    }), new Action(() => {
                        // Removes that highlight when the step ends.
                        new PresentationMenuSubQuestTopModule().SetTutorialEffect(false);
                    })))

                    .AddAction(new Simple(new Action(() => {
                        // to evaluate mushroom's glow, necessary to put completely and carefully
                        this.putCompletePlant(21, 18, this.getPlantMasterIdByShopIndex(1), 1);
                        // to evaluate animal status for beginner tutorial
                        this.putCompletePlant(21, 17, 7, 2);
                        // to evaluate animal effect
                        TutorialBeginnerAnimalEncounter.PlaceAnimalUnlessExists();
                        // to evaluate animal max effect
                        TutorialBeginnerAnimalMax.PlaceAnimalUnlessExists();
                    }), null))

                    .Build()
                ,
                #endregion (1) letter is highlighted

                #region (2)-(5) message about touring their island
                new Step.Builder()
                    .AddActionAsTrigger(new Message(getMessage("Ending_ExploreIsland"), Dialog.Position.Inherit))
                    .Build()
                ,
                new Step.Builder()
                    .AddActionAsTrigger(new Message(getMessage("Ending_Photo"), Dialog.Position.Inherit))
                    .Build()
                ,
                new Step.Builder()
                    .AddActionAsTrigger(new Message())
                    .AddAction(new Girl())
                    .Build()
                ,

                new Step.Builder()
                    .AddActionAsTrigger(new Timer(0.5f))
                    .AddAction(new Simple(new Action(() => {
                        // Adds the garden window at depth -1 after a half-second timer. It stays
                        // up through the garden messages.
                        global::ViewEngine.GetInstance().AddView("Window.Tutorial.Garden", null, -1);
                    }), null))
                    .Build()
                ,
                new Step.Builder()
                    .AddActionAsTrigger(new Message(getMessage("Ending_GrandpasNiwa"), Dialog.Position.Bottom))
                    .Build()
                ,
       		    new Step.Builder()
                    .AddActionAsTrigger(new Message(getMessage("Ending_AnimalsLookHappy"), Dialog.Position.Inherit))
		            .Build()
                ,
                new Step.Builder()
                    .AddActionAsTrigger(new Message(getMessage("Ending_MakeYours"), Dialog.Position.Inherit))
                    .AddPostAction(new Action(() => {
                        // Removes the garden window once the last garden message is dismissed.
                        global::ViewEngine.GetInstance().RemoveView("Window.Tutorial.Garden");
                    }))
                    .Build()
                ,
                new Step.Builder()
                    .AddActionAsTrigger(new Message())
                    .Build()
                ,
                #endregion (2)-(5) message about touring their island

                #region (6) quest button is high lighted

                new Step.Builder()
                    .AddAction(new Girl(Dialog.Position.TopRight, Dialog.Request.Show))
                    .AddActionAsTrigger(new Message(getMessage("Ending_Quest"), Dialog.Position.TopRight))
                    .Build()
                ,

                new Step.Builder()
                    .AddActionAsTrigger(new Message(getMessage("Ending_GivingPresent"), Dialog.Position.Inherit))
                    .Build()
                ,

                new Step.Builder()
                    .AddActionAsTrigger(new Message())
                    .AddAction(new Girl())
                    .Build()
                ,
                #endregion (6) quest button is high lighted

                #region (7) get present dialog

                new Step.Builder()
                    .AddActionAsTrigger(new Popup(
                            getMessage("Ending_ReceivedPresents")
                                .Replace("#{NUM_GEMS}", 300.ToString())
                                .Replace("#{NUM_PLANTS}", 5.ToString()),
                            getMessage("Ending_GoodJob")))
                    .AddPostAction(new Action(() => {
                        // Grants 300 gems, the same number substituted into the popup text.
                        new TutorialUserModule().AddGem(300);
                        // Registers UserLoad_Completed as a held event. A later step waits on it
                        // before the island is rebuilt.
                        TutorialEngine.GetInstance().AddHoldEvent(TutorialEvent.UserLoad_Completed);

                        // to override restore
                        TutorialEngine.GetInstance().SetBlockEvent(TutorialEvent.QuestNotification, false);

                        // Creates the communication module used to request boot data from the
                        // server.
                        var communication_ = new CommunicationModule();
                        // Boot data arrives asynchronously, so the callback runs later while the
                        // steps go on.
                        communication_.BootData(new Action<Response>(res => {
                            // Hands the whole response to the user module.
                            new EdenUserModule().Response(res);
                            // Keeps the user_island part of the response for the island reload in
                            // the quest step.
                            this.userIslandResponse = res.Data["user_island"];
                        }));
                    }))
                    .Build()
                ,
                #endregion (7) get present dialog

                #region (8) becord dialog

                new Step.Builder()
                    .AddAction(new Girl(Dialog.Position.TopRight, Dialog.Request.Show))
                    .AddActionAsTrigger(new Message(getMessage("Ending_YouAreSpecial"), Dialog.Position.TopRight))
                    .Build()
                ,
                #endregion (8) becord dialog

                #region (9) goodbye dialog

                new Step.Builder()
                    .AddActionAsTrigger(new Message(getMessage("Ending_TTYL"), Dialog.Position.Inherit))
                    .AddPostAction(new Action(() => {
                        // Holds Assetdownload_Completed so the download step waits on it.
                        TutorialEngine.GetInstance().AddHoldEvent(TutorialEvent.Assetdownload_Completed);

                        // When the background download is not used for the tutorial, the event is
                        // raised here at once. Otherwise the waiting step stays until the event
                        // arrives.
                        if (!global::AnimalMain.Instance.BackgroundDownloadForTutorial)
                        {
                            // Raises the event immediately, which releases the step waiting on the
                            // hold.
                            TutorialEngine.GetInstance().Event(TutorialEvent.Assetdownload_Completed);
                        }
                    }))
                    .Build()
                ,
                #endregion (9) goodbye dialog

                #region (10) load additional data
                new Step.Builder()
                    .AddAction(new Message(getMessage("Asset_Download"), Dialog.Position.Inherit))
                    .AddActionAsTrigger(new WaitHoldEvent(TutorialEvent.Assetdownload_Completed))
                    .Build()
                ,

                new Step.Builder()
                    .AddActionAsTrigger(new Message())
                    .AddAction(new Girl())
                    .Build()
                ,

                new Step.Builder()
                    .AddActionAsTrigger(new WaitHoldEvent(TutorialEvent.UserLoad_Completed))
                    .Build()
                ,
                #endregion (10) load additional data

                #region (11) hightlight of quest bonus4

                new Step.Builder()
                    .AddActionAsTrigger(new QuestLetter())
                    .Build()
                ,

                new Step.Builder()
                    .AddActionAsTrigger(new QuestPress())
                    .AddPostAction(new Action(() => {
                        // setup normal island
                        TutorialEngine.GetInstance().SetBlockEvent(TutorialEvent.ResetNotification, true);
                        // Holds IslandLoad_Completed so the next step waits until the island built
                        // below has loaded.
                        TutorialEngine.GetInstance().AddHoldEvent(TutorialEvent.IslandLoad_Completed);

                        // Creates the island module used to clear and rebuild the island.
                        var island = new IslandModule();
                        // Clears the current island before loading the stored response, with true
                        // passed to Clear.
                        island.Clear(true);
                        // Rebuilds the active island from the response saved by the boot-data
                        // callback.
                        island.Response(this.userIslandResponse, EdenUserModel.Get().ActiveIslandId);
                    }))
                    .Build()
                ,

                new Step.Builder()
                    .AddActionAsTrigger(new WaitHoldEvent(TutorialEvent.IslandLoad_Completed))
                    .Build()
                ,

                new Step.Builder()
                    .AddActionAsTrigger(new QuestClose())
                    .Build()
                ,

                new Step.Builder()
                    .AddActionAsTrigger(new MenuPress())
                    .Build()
                ,

                new Step.Builder()
                    .AddActionAsTrigger(new ShopPress())
                    .Build()
                ,

                new Step.Builder()
                    .AddAction(new PickItem(0, 18, 18))
                    .AddActionAsTrigger(new ConfirmPlant(TutorialEvent.MapConfirmNormal_OkPress))
                    .AddPostAction(new Action(() => {
                        // Creates the communication module used to reset the quest notification.
                        var api = new CommunicationModule();
                        // Resets the "quest" notification through the server API.
                        api.ResetNotification("quest");
                        // Then empties the local quest notification table.
                        NotificationQuestModel.Truncate(false);

                        // Logs the ENDING checkpoint.
                        Logger.Trace.Progress.Add(Logger.Trace.Progress.CheckPoint.ENDING);
                        // Marks the app as being just past the tutorial.
                        global::AnimalMain.Instance.IsImmediatelyAfterTutorial = true;
                    }))
                    .Build()
                ,

                #endregion (11) hightlight of quest bonus4
            };
        }

        /// <summary>
        /// Writes no result for this tutorial.
        /// </summary>
        public override void UpdateResult()
        {
            return;
        }

        /// <summary>
        /// Returns true, so neither of the base's hidden views is hidden here.
        /// </summary>
        public override bool ShouldAddView(string view)
        {
            return true;
        }
    }
}
