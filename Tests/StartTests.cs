// Tests of the start-up: the scene the example builds, run frame by frame against the server stand-in, the player
// tapping the title's start button as an LWF button press does.
using System;
using System.IO;
using System.Threading;
using EdenServer;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : IDisposable
    {
        private const int TIMEOUT_SECONDS = 60;

        private readonly GameServer mServer = new GameServer();

        public StartTests()
        {
            mServer.Start(0);
            PlayerLoop.Reset();
            PlayerLoop.DataPath = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
            Example.Scene.ServerURL = mServer.BaseUrl;
            Example.Scene.Load(0);
        }

        /// <summary>What the end of the process is on the device: the game's own restart destroys its engines (the
        /// maintenance flag is the process's), and no scene is loaded again.</summary>
        public void Dispose()
        {
            PlayerLoop.LoadScene = null;
            if (AnimalMain.Instance != null)
            {
                AnimalMain.Instance.IsMaintenance = false;
                AnimalMain.Instance.Restart();
                runUntil(() => AnimalMain.Instance == null);
            }
            PlayerLoop.Reset();
            mServer.Stop();
        }

        /// <summary>Runs frames as the device does, the server answering in real time, until the condition holds.</summary>
        private static bool runUntil(Func<bool> pCondition)
        {
            DateTime tEnd = DateTime.Now.AddSeconds(TIMEOUT_SECONDS);
            while (!pCondition())
            {
                if (DateTime.Now > tEnd)
                {
                    return false;
                }
                PlayerLoop.Frame();
                Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>The player taps the start button of the title once it shows it.</summary>
        private static void pressGameStart()
        {
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Common.Download") && PresentationCommonDownloadModel.Get().Login));
            ViewEngine.GetInstance().FindPreparedView("Common.Download").FireEvent("GameStart", null);
        }

        [Fact]
        public void StartUpReachesTheGardenWithTheBootData()
        {
            pressGameStart();

            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Menu.Main.Top")));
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
            Assert.Single(mServer.RequestsOf("api_server_load"));
            Assert.Empty(mServer.RequestsOf("login"));
        }
    }
}
