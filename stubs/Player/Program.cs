// The host's entry point: `dotnet run --project stubs/Player [-- options]`, then commands on
// standard input, one a line (README). The run ends on quit or at the end of the input.
//   --data DIR     where PlayerPrefs and the screenshot are kept (default: a folder in /tmp)
//   --verbose      also print the game's Debug.Log lines (on standard error)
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
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data") Application.persistentDataPath = args[++i];
            else if (args[i] == "--verbose") Debug.quiet = false;
        }
        Host host = new Host();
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
