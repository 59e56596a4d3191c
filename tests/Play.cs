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
        string port = Random.Shared.Next(20000, 60000).ToString();
        ProcessStartInfo start = new ProcessStartInfo("dotnet", new[] { typeof(Host).Assembly.Location, "--data", data, "--port", port }.Concat(options))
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
        Directory.Delete(data, true);
        return output.Result + errors.Result;
    }

    /// <summary>What each show printed, in order.</summary>
    public static string[] Shows(string output) { return output.Split("> show").Skip(1).ToArray(); }
}
