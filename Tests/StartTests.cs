// Tests of the start-up: the scene the example builds, run frame by frame against the server stand-in, the player
// tapping the title's start button as an LWF button press does; then the session around the garden: the old app's
// removal, quitting from the top menu and the user events the game shows as modals.
using System;
using System.Reflection;
using EdenServer;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        public StartTests()
        {
            loadScene();
        }

        /// <summary>What the end of the process is on the device: beside the game's own restart, the process's flags (maintenance,
        /// the update needed) go, as do the apps installed.</summary>
        public override void Dispose()
        {
            // The instance can be null here, when the test restarted the game and no new one came
            // up; the flags are reset only when there is one.
            if (AnimalMain.Instance != null)
            {
                AnimalMain.Instance.IsMaintenance = false;
                // The flag is a private static field, so it outlives the scene and would hold the
                // next test at the new-app popup unless it is cleared here.
                typeof(Main).GetField("applicationNeedUpdate", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            }
            base.Dispose();
            // The installed apps are static and shared by every test, so a test that adds an app
            // must not leave it to the next one.
            NativeMisc.InstalledApps.Clear();
        }

        /// <summary>The player taps the start button of the title once it shows it.</summary>
        private static void pressGameStart()
        {
            // The press waits for the title's Login flag, so the start is never fired before the
            // title takes it.
            press("Common.Download", "GameStart", () => PresentationCommonDownloadModel.Get().Login);
        }

        /// <summary>The popup's opening animation ends, the player answers it (OK or cancel) and its closing animation ends.</summary>
        private static void answerPopup(string pButton)
        {
            // The popup's buttons only answer once its opening animation has ended, so ShowEnd
            // goes first; after Done, two frames let the close run.
            press("Popup.Window", "ShowEnd");
            LwfIntegration tPopup = ViewEngine.GetInstance().FindPreparedView("Popup.Window");
            tPopup.FireEvent(pButton, null);
            tPopup.FireEvent("Done", null);
            PlayerLoop.Run(2);
        }

        /// <summary>The player taps the map at a tile, on the point the main camera shows its position (a corner, not the centre) at.</summary>
        private static new void tap(int pX, int pY)
        {
            // This hides the inherited tap of a screen point; the grid position gives the tile's
            // corner, not its centre as drag's ToCenterPosition does.
            GameTest.tap(new GridPosition(pX, pY).ToPosition());
        }

        [Fact]
        public void StartUpReachesTheGardenWithTheBootData()
        {
            pressGameStart();

            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Menu.Main.Top")));
            // The boot is asked for once only; everything checked below comes from that one
            // answer.
            Assert.Single(mServer.RequestsOf("api_boot"));
            var tState = mServer.Player.State;
            Assert.Equal(tState["user"].Value<long>("user_id"), EdenUserModel.Get().UserId);
            Assert.Equal(tState["user"].Value<int>("active_island_id"), EdenUserModel.Get().ActiveIslandId);
            Assert.Equal(tState.Value<int>("local_point"), UserStatusModel.Get().Point);
            Assert.Equal(tState.Value<int>("gem"), UserStatusModel.Get().Gem);
            var tPlant = tState["user_island"][0]["object_list"]["plant"][0];
            Assert.Equal(tPlant.Value<int>("plant_master_id"), UserPlantModel.Get(tPlant.Value<long>("id"), false).PlantMasterId);
        }

        [Fact]
        public void MaintenanceAnswerBringsUpTheMaintenancePopup()
        {
            mServer.SetError(null, GameServer.CODE_MAINTENANCE);
            pressGameStart();

            // the answer restarts the game; after the next tap it shows the maintenance popup instead of going on
            Assert.True(runUntil(() => mServer.RequestsOf("api_server_load").Count > 0));
            pressGameStart();
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.Equal(LwfPopupWindow.Label.SHOW_STOP.ToString(), LwfPopupWindow.mData.Label);
            // Exactly one server load: the restart's, and no login after it.
            Assert.Single(mServer.RequestsOf("api_server_load"));
            Assert.Empty(mServer.RequestsOf("login"));
        }

        [Fact]
        public void ForcedUpdateAnswerBringsUpTheNewAppPopupThatOpensTheStore()
        {
            mServer.SetError(null, GameServer.CODE_REQUIRE_VERSION);
            pressGameStart();

            // as maintenance: a restart, then after the next tap the new-app popup, whose OK opens the store page
            Assert.True(runUntil(() => mServer.RequestsOf("api_server_load").Count > 0));
            pressGameStart();
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.Equal(LwfPopupWindow.Label.SHOW_OK_STOP.ToString(), LwfPopupWindow.mData.Label);
            Assert.Empty(mServer.RequestsOf("login"));
            LwfIntegration tPopup = ViewEngine.GetInstance().FindPreparedView("Popup.Window");
            tPopup.FireEvent("OkPress", null);
            tPopup.FireEvent("Done", null);
            // Only the update URL is opened, and only once.
            Assert.Equal(new[] { mServer.AppUpdateUrl }, PlayerLoop.OpenedUrls);
        }

        [Fact]
        public void ResumeChecksWithTheServerAndAResumeAfterTooLongIdleRestarts()
        {
            pressGameStart();
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Menu.Main.Top")));

            PlayerLoop.Pause(true);
            PlayerLoop.Pause(false);
            // A resume sends api_check with skip_plant_growth set to "1".
            Assert.True(runUntil(() => mServer.RequestsOf("api_check").Exists(r => r["skip_plant_growth"] == "1")));

            // idle longer than the reboot interval: the resume restarts the game from its scene to the title
            AnimalMain tMain = AnimalMain.Instance;
            // A zero interval makes any pause count as too long.
            tMain.RebootInterval = 0;
            PlayerLoop.Pause(true);
            PlayerLoop.Pause(false);
            // The old instance is held in tMain, so a new instance is what shows the restart.
            Assert.True(runUntil(() => AnimalMain.Instance != null && AnimalMain.Instance != tMain));
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Common.Download")));
        }

        [Fact]
        public void TheTitlesInquiryButtonOpensTheSupportMailAndNeitherItNorTakeOverLogsIn()
        {
            // The title's buttons only take events once it is prepared and its Login flag is set.
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Common.Download") && PresentationCommonDownloadModel.Get().Login));
            LwfIntegration tTitle = ViewEngine.GetInstance().FindPreparedView("Common.Download");
            tTitle.FireEvent("TakeoverPress", null);
            tTitle.FireEvent("InquiryPress", null);
            // Not asserted: this stops on either a server load or an opened URL, and the next line
            // tells which.
            runUntil(() => mServer.RequestsOf("api_server_load").Count > 0 || PlayerLoop.OpenedUrls.Count > 0);
            Assert.Equal(new[] { EdenConstants.INQUIRY_URL }, PlayerLoop.OpenedUrls);

            // After those two buttons, the start still goes on to log in.
            pressGameStart();
            Assert.True(runUntil(() => mServer.RequestsOf("login").Count > 0));
        }

        [Fact]
        public void TheOldAppStillInstalledIsDeletedBeforeTheTitle()
        {
            const string OLD_APP = "com.melrator.vividruntime.33";
            NativeMisc.InstalledApps.Add(OLD_APP);

            // By the time the title takes a start, the old app has been removed.
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Common.Download") && PresentationCommonDownloadModel.Get().Login));
            Assert.DoesNotContain(OLD_APP, NativeMisc.InstalledApps);
        }

        [Fact]
        public void EscapeAtTheTopMenuAsksAndQuitsOnOkOnly()
        {
            enterGarden();

            press("Menu.Main.Top", "EscapePress");
            answerPopup("CancelPress");
            Assert.False(PlayerLoop.QuitRequested);
            // A cancel does not quit and leaves the game taking input again.
            Assert.True(ViewEngine.GetInstance().IsInteractive);

            press("Menu.Main.Top", "EscapePress");
            answerPopup("OkPress");
            Assert.True(PlayerLoop.QuitRequested);
        }

        /// <summary>The boot plant has blossomed and its animal has come: the player starts, taps it and harvests it.</summary>
        private void harvestTheBootPlant()
        {
            mServer.Player.State["user_island"][0]["object_list"]["plant"][0]["step"] = (int)UserPlantModel.StepType.BLLOSOM_COME_ANIMAL;
            enterGarden();
            tap(5, 5);
            press("Menu.Main.Plant", "HarvestPress");
            // The harvest sends exactly one remove.
            Assert.True(runUntil(() => mServer.RequestsOf("api_plant_remove").Count == 1));
        }

        [Fact]
        public void AHarvestThatLevelsUpShowsTheLevelUpAndClosingItGoesBackToTheTopMenu()
        {
            // one experience short of level 2, which unlocks a decoration
            mServer.Player.State["user_status"]["exp"] = mServer.Masters.Table("master_balance")["2"].Value<int>("exp") - 1;
            // For example, a level-2 threshold of 100 experience starts the player at 99, so the
            // harvest's experience levels them up.
            harvestTheBootPlant();

            press("Window.Message.User.Levelupunlock", "UnlockFinish");
            // The unlock window closes only after its UnlockFinish.
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Window.Message.User.Levelupunlock")));
            Assert.Equal(2, EdenUserModel.Get().Level);
            press("Menu.Main.Top", "MenuPress");
            // The top menu takes input again once the window has gone.
            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Menu"));
        }

        [Fact]
        public void TheEventsOfOneHarvestShowOneAfterTheOther()
        {
            // level 3 one experience short of level 4, which unlocks nothing, and one harvest short of mastering the plant
            JObject tState = mServer.Player.State;
            tState["user"]["level"] = 3;
            tState["user_status"]["exp"] = mServer.Masters.Table("master_balance")["4"].Value<int>("exp") - 1;
            // For example, a border of 10 gives a collection total of 9, so this harvest is the
            // one that masters plant 1.
            int tBorder = mServer.Masters.Table("master_plant_growth")["1"].Value<int>("border_count");
            ((JArray)tState["user_plant_collection"]).Add(new JObject { { "plant_master_id", 1 }, { "total_count", tBorder - 1 }, { "gimmick_animal1", 0 }, { "gimmick_animal2", 0 }, { "gimmick_animal3", 0 } });
            harvestTheBootPlant();

            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Message.Plant.Maxexp")));
            // The events are queued: ten more frames still show only the first.
            PlayerLoop.Run(10);
            Assert.False(ViewEngine.GetInstance().IsPrepared("Window.Message.User.Levelup"));
            press("Window.Message.Plant.Maxexp", "FinishEvent");
            press("Window.Message.User.Levelup", "FinishEvent");
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Window.Message.User.Levelup")));
            // Closing the mastery window brings up the level-up; the level-up is closed last, and
            // neither is left.
            Assert.False(ViewEngine.GetInstance().IsPrepared("Window.Message.Plant.Maxexp"));
            press("Menu.Main.Top", "MenuPress");
            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Menu"));
        }
    }
}
