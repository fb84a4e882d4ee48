/*
 * Runs Host.dll in its own process inside a given data folder, with the platform, language, server
 * URL and Steam id set as environment variables. It writes the commands to standard input, returns
 * standard output and keeps standard error in Errors.
 */
using System;
using System.Diagnostics;
using System.IO;

// Starts the game as a player would: the host program, in a process of its own, fed typed commands.
static class HostRun
{
    public static string NewDataDir()
    {
        // A GUID name gives each test its own empty folder, so saves never mix between tests.
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>
    /// Holds the standard error of the last Run only; each call overwrites it.
    /// </summary>
    public static string Errors;

    public static string Run(string dataDir, string commands, string scene = null, string platform = "LinuxPlayer", string language = "en_US.UTF-8", string server = "http://127.0.0.1:9", string steamId = "76561197960265729")
    {
        // A scene, when given, is passed as the host's command-line argument.
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll") + (scene == null ? "" : " " + scene))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            WorkingDirectory = dataDir,
        };
        info.Environment["GAME_DATA_DIR"] = dataDir;
        info.Environment["GAME_PLATFORM"] = platform;
        info.Environment["LANG"] = language;
        info.Environment["GAME_SERVER_URL"] = server;
        info.Environment["STEAM_USER_ID"] = steamId;
        using (Process process = Process.Start(info))
        {
            var errors = new System.Text.StringBuilder();
            // Error lines arrive on another thread, hence the lock around the builder.
            process.ErrorDataReceived += (s, e) => { lock (errors) errors.AppendLine(e.Data); };
            process.BeginErrorReadLine();
            process.StandardInput.Write(commands);
            // Closing standard input ends the command stream for the host.
            process.StandardInput.Close();
            // Standard output is read to the end before waiting, so the host cannot block on a
            // full output pipe.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit(120000);
            // The untimed wait also waits for the asynchronous error reading to finish, so Errors
            // is complete when it is copied.
            process.WaitForExit();
            Errors = errors.ToString();
            return output;
        }
    }
}
