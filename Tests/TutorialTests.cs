// Tests of the tutorial: a new player's first launch in the example's scene, run frame by frame against the server
// stand-in, the player pressing the views' buttons as an LWF button press does.
using System;
using System.IO;
using System.Threading;
using EdenServer;
using Jalsato.Service.Eden;
using Jalsato.Service.Eden.Tutorial;
using Jalsato.Ville;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TutorialTests : IDisposable
    {
        private const int TIMEOUT_SECONDS = 60;

        private readonly GameServer mServer = new GameServer();

        public TutorialTests()
        {
            mServer.Player.NextTutorial = (int)TutorialId.BeginnerIntroduction;
            mServer.Start(0);
            PlayerLoop.Reset();
            PlayerLoop.DataPath = Path.Combine(Path.GetTempPath(), "tutorial-tests-" + Guid.NewGuid().ToString("N"));
            Example.Scene.ServerURL = mServer.BaseUrl;
            Example.Scene.Load(0);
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

        /// <summary>Once the view shows (and what it waits for is there), it fires the event as its LWF does.</summary>
        private static void fire(string pView, string pEvent, Func<bool> pReady = null)
        {
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared(pView) && (pReady == null || pReady())), pView + " is not shown");
            ViewEngine.GetInstance().FindPreparedView(pView).FireEvent(pEvent, null);
        }

        /// <summary>The title's start, the opening movie played to its end, the letter tapped, its fade-out ended: the tutorial is on.</summary>
        private static void firstLaunch()
        {
            fire("Common.Download", "GameStart", () => PresentationCommonDownloadModel.Get().Login);
            fire("Window.Movie.Opening", "Done");
            fire("Window.Letter", "Press");
            fire("Common.Fade", "FadeOutEnd");
            Assert.True(runUntil(() => TutorialEngine.GetInstance().IsBusy));
        }

        /// <summary>The player taps the tutorial's message whenever it shows.</summary>
        private static void tapMessages()
        {
            if (ViewEngine.GetInstance().IsPrepared("Tutorialplus.Message"))
            {
                ViewEngine.GetInstance().FindPreparedView("Tutorialplus.Message").FireEvent("MessagePress", null);
            }
        }

        [Fact]
        public void FinishedPartSendsTutorialEndWithItsId()
        {
            firstLaunch();
            Assert.Equal((int)TutorialId.BeginnerIntroduction, TutorialModel.Get().Id);

            // the introduction: the island, the girl's greetings tapped through
            Assert.True(runUntil(() => { tapMessages(); return mServer.RequestsOf("api_tutorial_end").Count > 0; }));
            Assert.Equal(((int)TutorialId.BeginnerIntroduction).ToString(), Assert.Single(mServer.RequestsOf("api_tutorial_end"))["tutorial_id"]);
            Assert.Equal((int)TutorialId.BeginnerPlanting, TutorialModel.Get().Id);
            Assert.Equal((int)TutorialId.BeginnerPlanting, mServer.Player.NextTutorial);
        }
    }
}
