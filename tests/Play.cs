using System.Text;
using System.Diagnostics;

// Runs keep to real time (tips close after 2.5 s, replies time out after 6 s), so they go one
// at a time; each has its own ports, so test runs side by side don't meet.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as a player does: the host program with commands on its input, in a fresh
/// data folder; returns what it printed.
/// </summary>
static class Play
{
    public static string Run(params string[] commands) { return Start(null, new string[0], commands); }

    /// <summary>As the player with this account, logged in on an earlier run.</summary>
    public static string As(string account, params string[] commands) { return Start(account, new string[0], commands); }

    public static string Start(string account, string[] options, params string[] commands)
    {
        string data = Path.Combine(Path.GetTempPath(), "tops-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        if (account != null) File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"account\":\"s" + account + "\"}");
        // A run whose servers could not take their ports (taken meanwhile by another run) ends
        // at once with exit code 2; it is started again on other ports. Any other failed run fails.
        for (int attempt = 1; ; attempt++)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", new[] { typeof(Host).Assembly.Location, "--data", data, "--port", FreePort().ToString() }.Concat(options))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using Process p = Process.Start(start);
            Task<string> output = p.StandardOutput.ReadToEndAsync();
            Task<string> errors = p.StandardError.ReadToEndAsync();
            foreach (string c in commands) p.StandardInput.WriteLine(c);
            p.StandardInput.Close();
            if (!p.WaitForExit(120000)) { p.Kill(true); throw new TimeoutException(output.Result); }
            if (p.ExitCode == 2 && attempt < 3) continue;
            if (p.ExitCode != 0) throw new Exception("the run ended with exit code " + p.ExitCode + ":\n" + output.Result + errors.Result);
            Directory.Delete(data, true);
            return output.Result + errors.Result;
        }
    }

    /// <summary>A port that is free, with the two after it (the pay endpoint and the store).</summary>
    public static int FreePort()
    {
        while (true)
        {
            int port = Random.Shared.Next(20000, 60000);
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, port + i);
                    l.Start();
                    l.Stop();
                }
                return port;
            }
            catch (System.Net.Sockets.SocketException) { }
        }
    }

    /// <summary>What each show printed, in order.</summary>
    public static string[] Shows(string output) { return output.Split("> show").Skip(1).ToArray(); }
}

/// <summary>
/// A run that stays open, as one of two phones at once: each Do sends a batch of commands and
/// returns what the batch printed, once it has run. The first phone starts the game server on the
/// port, the second uses it.
/// </summary>
sealed class Phone : IDisposable
{
    readonly Process p;
    readonly StringBuilder output = new StringBuilder();
    readonly string data = Path.Combine(Path.GetTempPath(), "tops-test-" + Guid.NewGuid().ToString("N"));
    int batches;

    public Phone(int port, bool server, string account = null)
    {
        Directory.CreateDirectory(data);
        if (account != null) File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"account\":\"s" + account + "\"}");
        List<string> args = new List<string> { typeof(Host).Assembly.Location, "--data", data, "--port", port.ToString() };
        if (!server) args.Add("--no-server");
        p = Process.Start(new ProcessStartInfo("dotnet", args) { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true });
        p.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
        p.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
        p.BeginOutputReadLine();
        p.BeginErrorReadLine();
    }

    public string Do(params string[] commands)
    {
        int start;
        lock (output) start = output.Length;
        string mark = "> # batch " + (++batches);
        foreach (string c in commands) p.StandardInput.WriteLine(c);
        p.StandardInput.WriteLine(mark.Substring(2));
        for (DateTime end = DateTime.Now.AddSeconds(120); DateTime.Now < end; Thread.Sleep(50))
            lock (output)
            {
                int i = output.ToString().IndexOf(mark, start);
                if (i >= 0) return output.ToString(start, i - start);
            }
        throw new TimeoutException(output.ToString());
    }

    public void Dispose()
    {
        p.StandardInput.Close();
        if (!p.WaitForExit(30000)) p.Kill(true);
        Directory.Delete(data, true);
    }
}
