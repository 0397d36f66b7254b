// Tests of the garden's jobs with plants and decorations: the scene the example builds, started into the garden
// against the server stand-in; the player presses the live views' buttons (FireEvent) and taps the map (Interaction).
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
    public class PlantsTests : IDisposable
    {
        private const int TIMEOUT_SECONDS = 60;

        private readonly GameServer mServer = new GameServer();

        /// <summary>The player starts the game, closes the news the garden opens with and is at the garden's top menu.</summary>
        public PlantsTests()
        {
            mServer.Start(0);
            PlayerLoop.Reset();
            PlayerLoop.DataPath = Path.Combine(Path.GetTempPath(), "plants-tests-" + Guid.NewGuid().ToString("N"));
            Example.Scene.ServerURL = mServer.BaseUrl;
            Example.Scene.Load(0);
            press("Common.Download", "GameStart", () => PresentationCommonDownloadModel.Get().Login);
            press("Common.Announce", "ClosePress");
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Common.Announce")));
            PlayerLoop.Run(30);
        }

        public void Dispose()
        {
            PlayerLoop.LoadScene = null;
            if (AnimalMain.Instance != null)
            {
                AnimalMain.Instance.Restart();
                runUntil(() => AnimalMain.Instance == null);
            }
            PlayerLoop.Reset();
            mServer.Stop();
        }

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

        /// <summary>The player presses a button of a view once the view shows (and the condition holds).</summary>
        private static void press(string pView, string pEvent, Func<bool> pReady = null)
        {
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared(pView) && (pReady == null || pReady())), pView + " is not shown");
            ViewEngine.GetInstance().FindPreparedView(pView).FireEvent(pEvent, null);
        }

        private static bool shows(string pMainView)
        {
            return runUntil(() => ViewEngine.GetInstance().CurrentMainView == pMainView);
        }

        [Fact]
        public void MainMenuOpensAndGoesBack()
        {
            press("Menu.Main.Top", "MenuPress");
            Assert.True(shows("Menu.Main.Menu"));
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Menu.Main.Menu.Left")));
            press("Menu.Main.Menu", "EscapePress");
            Assert.True(shows("Menu.Main.Top"));
        }
    }
}
