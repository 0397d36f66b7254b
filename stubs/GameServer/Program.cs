// Stands in for the game's server: starts it on 127.0.0.1 at the port given as argument or in EDEN_SERVER_PORT
// (0 or none: a free one); with "new" after the port its player is a new one, who starts with the beginner tutorial.
using System;
using System.Threading;

namespace EdenServer
{
    public static class Program
    {
        public const int FIRST_TUTORIAL = 1;

        public static int Main(string[] pArgs)
        {
            string tPort = pArgs.Length > 0 ? pArgs[0] : Environment.GetEnvironmentVariable("EDEN_SERVER_PORT");
            var tServer = new GameServer();
            if (pArgs.Length > 1 && pArgs[1] == "new") {
                tServer.Player.NextTutorial = FIRST_TUTORIAL;
            }
            tServer.Start(string.IsNullOrEmpty(tPort) ? 0 : int.Parse(tPort));
            Console.WriteLine("Eden game server on " + tServer.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
