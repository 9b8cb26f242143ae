// Stand-in for the game's server and web site: one plain program on 127.0.0.1 that answers the client.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int webPort = 8080;
            int gamePort = 55901;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--web-port") webPort = int.Parse(args[i + 1]);
                if (args[i] == "--game-port") gamePort = int.Parse(args[i + 1]);
            }
            Server server = Server.Start(webPort, gamePort);
            Console.WriteLine("GameServer: web and proxy on 127.0.0.1:" + server.WebPort + ", game on 127.0.0.1:" + server.GamePort);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
