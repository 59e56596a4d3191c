// Runs the game-server stand-in alone: `dotnet run --project stubs/GameServer [-- --port 5678]`.
// It serves the game on 127.0.0.1:5678, the pay endpoint on 6808 and the store lookup on 6809;
// with --port N, on N, N+1 and N+2.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 5678;
            for (int i = 0; i < args.Length; i++)
                if (args[i] == "--port")
                {
                    port = int.Parse(args[++i]);
                    Http.PayPort = port + 1;
                    Http.StorePort = port + 2;
                }
            StartAll(port);
            Console.WriteLine("game server on 127.0.0.1:" + port + ", pay on " + Http.PayPort + ", store on " + Http.StorePort);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>The game server and the two HTTP stand-ins, seeded afresh.</summary>
        public static Server StartAll(int port)
        {
            Server server = new Server(port, Path.Combine(AppContext.BaseDirectory, "seed.json"));
            server.Start();
            new Http(server.world).Start();
            return server;
        }
    }
}
