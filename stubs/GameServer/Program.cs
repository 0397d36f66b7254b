// Stands in for the game's server: starts it on 127.0.0.1 at the port given as argument or in EDEN_SERVER_PORT.
using System;
using System.Threading;

namespace EdenServer
{
    public static class Program
    {
        public static int Main(string[] pArgs)
        {
            string tPort = pArgs.Length > 0 ? pArgs[0] : Environment.GetEnvironmentVariable("EDEN_SERVER_PORT");
            var tServer = new GameServer();
            tServer.Start(string.IsNullOrEmpty(tPort) ? 0 : int.Parse(tPort));
            Console.WriteLine("Eden game server on " + tServer.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
