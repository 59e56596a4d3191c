// The host's entry point: `dotnet run --project stubs/Player [-- options]`, then commands on
// standard input, one a line (README). The run ends on quit or at the end of the input.
//   --data DIR     where PlayerPrefs and the screenshot are kept (default: a folder in /tmp)
//   --verbose      also print the game's Debug.Log lines (on standard error)
//   --no-server    start no game-server stand-in (a server run alone, or none at all)
//   --store-version V   the version the store that the running build asks reports (default: the seed's)
//   --language L   the build's language, ZH_CN (default) or EN_US
//   --bind-gift    the bind-gift button shown on the home screen (GameData.isOpenBindGift, a
//                  release switch that is off in this build)
//   --port N       the game server on port N, the pay endpoint on N+1 and the store on N+2
//                  (default: 5678, 6808, 6809), so that runs side by side don't meet; a run
//                  whose servers can't take their ports ends at once with exit code 2
//   --seed N       the engine's random numbers start from seed N (the same on every run)
//   --hardware S   what the phone reports having: bit 0 NFC, bit 1 Bluetooth (default 3: both)
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Debug.quiet = true;
        Host host = new Host();
        bool server = true;
        string storeVersion = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data") Application.persistentDataPath = args[++i];
            else if (args[i] == "--verbose") Debug.quiet = false;
            else if (args[i] == "--no-server") server = false;
            else if (args[i] == "--store-version") storeVersion = args[++i];
            else if (args[i] == "--language") host.language = (Language)Enum.Parse(typeof(Language), args[++i]);
            else if (args[i] == "--bind-gift") GameData.isOpenBindGift = true;
            else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[++i]));
            else if (args[i] == "--hardware") Stubs.Device.hardwareStatus = args[++i];
            else if (args[i] == "--port")
            {
                Config.serverPort = int.Parse(args[++i]);
                GameServer.Http.PayPort = Config.serverPort + 1;
                GameServer.Http.StorePort = Config.serverPort + 2;
                WWW.hosts["127.0.0.1:6808"] = "127.0.0.1:" + GameServer.Http.PayPort;
            }
        }
        if (server)
        {
            try { host.server = GameServer.Program.StartAll(Config.serverPort); }
            catch (Exception e) when (e is System.Net.Sockets.SocketException || e is System.Net.HttpListenerException)
            {
                Console.Error.WriteLine("the servers could not take their ports: " + e.Message);
                return 2;
            }
            // the store the running build asks: the QQ store for the Chinese build, the English
            // build's Android store
            if (storeVersion != null) host.server.world.store_versions[host.language == Language.EN_US ? "com.VallaLor.MagicTopEng" : "YOUR_QQ_APP_ID"] = storeVersion;
        }
        host.Start(ServerType.LocalServer);

        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        while (!host.quit)
        {
            string line;
            if (lines.TryTake(out line))
            {
                if (line.Trim().Length == 0) continue;
                Console.WriteLine("> " + line.Trim());
                string output = host.Execute(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            else if (lines.IsCompleted) host.Execute("quit");
            else host.Frame();
        }
        return 0;
    }
}
