// What the job tests share: the server stand-in each test starts and stops, the example's scene loaded against it, the
// frames run until something holds, and the player's presses on the live views (FireEvent) and taps on the map; the
// harvest puzzle's art's cues.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using EdenServer;
using Jalsato.Service.Eden;
using Jalsato.Service.Eden.MiniGame.Harvest;
using Jalsato.Ville;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public abstract class GameTest : IDisposable
    {
        protected const int TIMEOUT_SECONDS = 60;

        protected readonly GameServer mServer = new GameServer();

        protected GameTest()
        {
            mServer.Start(0);
        }

        /// <summary>The game's own restart destroys its engines, no scene is loaded again, and the server stops.</summary>
        public virtual void Dispose()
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

        /// <summary>The example's scene loaded against the server stand-in, with nothing left of a test before and a new data folder.</summary>
        protected void loadScene()
        {
            PlayerLoop.Reset();
            PlayerLoop.DataPath = Path.Combine(Path.GetTempPath(), GetType().Name + "-" + Guid.NewGuid().ToString("N"));
            Example.Scene.ServerURL = mServer.BaseUrl;
            Example.Scene.Load(0);
        }

        /// <summary>The player starts the game and closes the news the garden opens with: the garden's top menu takes presses.</summary>
        protected static void enterGarden()
        {
            press("Common.Download", "GameStart", () => PresentationCommonDownloadModel.Get().Login);
            press("Common.Announce", "ClosePress");
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Common.Announce")));
            PlayerLoop.Run(30);
        }

        /// <summary>The player (whose state the test has set on the server) starts the game from the example's scene and is at the garden's top menu.</summary>
        protected void start()
        {
            loadScene();
            enterGarden();
        }

        /// <summary>The player has four more animals (2 to 5) on island 1 like her first, beside it: five, a full team.</summary>
        protected void addAnimals()
        {
            JArray tAnimals = (JArray)mServer.Player.State["user_island"][0]["object_list"]["animal"];
            for (int i = 2; i <= 5; i++)
            {
                JObject tAnimal = (JObject)tAnimals[0].DeepClone();
                tAnimal["id"] = i;
                tAnimal["x"] = 8 + i;
                tAnimals.Add(tAnimal);
            }
        }

        /// <summary>Runs frames as the device does, the server answering in real time, until the condition holds (or the seconds pass).</summary>
        protected static bool runUntil(Func<bool> pCondition, int pSeconds = TIMEOUT_SECONDS)
        {
            DateTime tEnd = DateTime.Now.AddSeconds(pSeconds);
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

        /// <summary>Runs frames until the server has received the action that many times and the game has its answer.</summary>
        protected bool answered(string pAction, int pCount = 1)
        {
            return runUntil(() => mServer.RequestsOf(pAction).Count == pCount && !CommunicationEngine.GetInstance().IsBusy());
        }

        /// <summary>The player presses a button of a view once the view shows (and the condition holds).</summary>
        protected static void press(string pView, string pEvent, Func<bool> pReady = null, object pData = null)
        {
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared(pView) && (pReady == null || pReady())), pView + " is not shown");
            ViewEngine.GetInstance().FindPreparedView(pView).FireEvent(pEvent, pData);
        }

        /// <summary>The player presses a button of the popup; its closing animation ends (the LWF's "Done").</summary>
        protected static void answer(string pButton)
        {
            press("Popup.Window", pButton);
            ViewEngine.GetInstance().FindPreparedView("Popup.Window").FireEvent("Done", null);
        }

        /// <summary>Runs frames until the main view is that one.</summary>
        protected static bool shows(string pMainView)
        {
            return runUntil(() => ViewEngine.GetInstance().CurrentMainView == pMainView);
        }

        /// <summary>A command of the page shown in the web view.</summary>
        protected static void pageSends(string pCommand, string pParams)
        {
            WebView.SharedInstance().CallFromJS("{\"command\":\"" + pCommand + "\",\"params\":" + pParams + "}");
        }

        /// <summary>The player taps the map at a point of the world: a touch down and up where the main camera shows it.</summary>
        protected static void tap(Vector3 pWorld)
        {
            Vector3 tScreen = Camera.main.WorldToScreenPoint(pWorld);
            PlayerLoop.QueueInput(null, tScreen, true);
            PlayerLoop.QueueInput(null, tScreen, false);
            PlayerLoop.Run(2);
        }

        /// <summary>The player taps the map at a tile, on the point the main camera shows its centre at.</summary>
        protected static void tap(int pX, int pY)
        {
            tap(new GridPosition(pX, pY).ToCenterPosition());
        }

        /// <summary>The puzzle's LWF of that name (under MiniGameRoot once loaded).</summary>
        protected static LWF.LWF harvestLwf(string pName)
        {
            GameObject tRoot = HarvestTarget.MiniGameRoot;
            Transform tObject = tRoot == null ? null : tRoot.transform.Cast<Transform>().FirstOrDefault(t => t.name == pName);
            return tObject == null ? null : tObject.gameObject.GetComponent<LWFObject>().lwf;
        }

        /// <summary>A cue of the puzzle's art (an animation's end), given once the game has sent that movie to that label.</summary>
        protected static void harvestCue(string pName, string pMovie, string pLabel, string pEvent)
        {
            Assert.True(runUntil(() => harvestLwf(pName) != null && harvestLwf(pName)[pMovie].currentLabel == pLabel), pName + " is not at " + pLabel + ": " + string.Join("\n", PlayerLoop.Errors));
            harvestLwf(pName).DispatchEvent(pEvent);
        }
    }
}
