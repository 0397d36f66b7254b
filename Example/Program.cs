// The start of the game: what Unity does on the device. It loads the scene, points the game at the server
// (the first argument, else EDEN_SERVER_URL) and runs frames in real time until the game quits, logging the main
// view the game shows; of the player's part it does the one tap the title waits for.
using System;
using System.Threading;
using Jalsato.Service.Eden;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] pArgs)
        {
            Scene.ServerURL = pArgs.Length > 0 ? pArgs[0] : Environment.GetEnvironmentVariable("EDEN_SERVER_URL");
            if (string.IsNullOrEmpty(Scene.ServerURL))
            {
                Console.Error.WriteLine("usage: Example.exe http://127.0.0.1:<port>/   (or EDEN_SERVER_URL)");
                return 2;
            }
            Scene.Load(0);

            int tFrameMilliseconds = (int)(PlayerLoop.FrameSeconds * 1000f);
            string tView = null;
            while (!PlayerLoop.QuitRequested)
            {
                PlayerLoop.Frame();
                if (ViewEngine.GetInstance().CurrentMainView != tView)
                {
                    tView = ViewEngine.GetInstance().CurrentMainView;
                    Console.WriteLine("[Example] view " + tView);
                }
                pressGameStart();
                Thread.Sleep(tFrameMilliseconds);
            }
            PlayerLoop.Quit();
            return 0;
        }

        /// <summary>The player's one tap on the title: the start button of Common.Download, once its start elements show.</summary>
        private static void pressGameStart()
        {
            LwfIntegration tTitle = ViewEngine.GetInstance().FindPreparedView("Common.Download");
            if (tTitle != null && PresentationCommonDownloadModel.Get().Login)
            {
                tTitle.FireEvent("GameStart", null);
            }
        }
    }
}
