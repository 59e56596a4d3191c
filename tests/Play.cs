using System.Diagnostics;

/// <summary>
/// Runs the game as a player does: the host program with commands on its input, in a fresh
/// data folder; returns what it printed.
/// </summary>
static class Play
{
    public static string Run(params string[] commands)
    {
        string data = Path.Combine(Path.GetTempPath(), "tops-test-" + Guid.NewGuid().ToString("N"));
        ProcessStartInfo start = new ProcessStartInfo("dotnet", new[] { typeof(Host).Assembly.Location, "--data", data })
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
}

// Each run starts the game and its servers on fixed local ports, so runs go one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
