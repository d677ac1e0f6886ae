using System.Diagnostics;
using System.Text.RegularExpressions;

// Runs the start as a user would: typed commands in, the printed screen out.
public static class GameRun
{
    // Closes the help screen a first run opens, leaving the main menu unlocked.
    public const string CloseHelp = "wait 0.5\nclick UGUI_Help/board/back\nwait 0.5\n";

    public static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string Run(string script, string dataDir = null, string scene = null, Dictionary<string, string> env = null)
    {
        dataDir ??= NewDataDir();
        var psi = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        foreach (var e in env ?? new()) psi.Environment[e.Key] = e.Value;
        psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Start.dll"));
        if (scene != null) psi.ArgumentList.Add(scene);
        psi.ArgumentList.Add("--data");
        psi.ArgumentList.Add(dataDir);
        using var p = Process.Start(psi);
        var err = p.StandardError.ReadToEndAsync();
        var output = p.StandardOutput.ReadToEndAsync();
        p.StandardInput.Write(script.Replace("\r", "") + "\nquit\n");
        p.StandardInput.Close();
        if (!p.WaitForExit(120000)) { p.Kill(true); throw new TimeoutException(output.Result); }
        return output.Result + err.Result;
    }

    // One part per `show`, each ending with its cherries line.
    public static string[] Shows(string script, string dataDir = null, Dictionary<string, string> env = null) =>
        Regex.Split(Run(script, dataDir, null, env), @"(?<=cherries: \d+)\n");

    // The text a `show` prints for the object at PATH.
    public static string Text(string show, string path) => Regex.Match(show, Regex.Escape(path) + ": \"([^\"]*)\"").Groups[1].Value;
}
