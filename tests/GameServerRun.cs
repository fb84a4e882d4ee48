/*
 * Starts GameServer.dll in its own process on a free local port, with a fresh data folder, and
 * exposes Post for synchronous JSON requests. Disposing the object kills the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;

// The game's server stand-in, started as its own process on a free port with a data folder of its own.
public class GameServerRun : IDisposable
{
    /// <summary>
    /// One HttpClient is shared by every instance and every Post.
    /// </summary>
    static readonly HttpClient client = new HttpClient();
    readonly Process process;
    public readonly string Url;

    public GameServerRun()
    {
        // Binding to port 0 makes the operating system pick a free port; the listener is stopped
        // again so that the server can take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "GameServer.dll")) { RedirectStandardOutput = true };
        info.Environment["GAME_SERVER_URL"] = Url;
        info.Environment["GAME_SERVER_DATA"] = HostRun.NewDataDir();
        process = Process.Start(info);
        // This blocks until the server writes its first line, so a test cannot Post before then.
        process.StandardOutput.ReadLine();
        // Discards the rest of the output so the server never blocks on a full pipe.
        process.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
    }

    public (int status, string body) Post(string page, string json)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, Url + page) { Content = new StringContent(json, Encoding.UTF8, "application/json") };
        HttpResponseMessage response = client.Send(request);
        // Returns the status and body even on an error status, so tests can assert error bodies.
        return ((int)response.StatusCode, response.Content.ReadAsStringAsync().Result);
    }

    public void Dispose()
    {
        process.Kill();
        process.WaitForExit();
    }
}
