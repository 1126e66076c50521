using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;

// The game is single-threaded (ExternalData shares one hash object), so tests that touch it in-process run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>The server stand-in on a free loopback port, and the player run as a person runs it.</summary>
    public sealed class Harness : IDisposable
    {
        public GameServer.Server Server { get; }
        public string DataDir { get; } = Directory.CreateTempSubdirectory("game-test-").FullName;

        /// <param name="masterPath">The server's masters, when not the seeded ones.</param>
        public Harness(string masterPath = null)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new GameServer.Server(port, masterPath: masterPath);
        }

        /// <summary>A harness whose server has the seeded masters as change leaves them.</summary>
        public static Harness WithMasters(Action<JsonNode> change)
        {
            var master = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "master.json")));
            change(master);
            // Beside the seeded masters, whose scenario folder the server reads the stories from.
            var path = Path.Combine(AppContext.BaseDirectory, Path.GetRandomFileName() + ".json");
            File.WriteAllText(path, master.ToJsonString());
            try { return new Harness(path); }
            finally { File.Delete(path); }
        }

        /// <summary>
        /// Runs the player with these commands (one a line) and returns what it printed; paid: started by the tests'
        /// own PaidPlayer, whose billing stand-in answers paid.
        /// </summary>
        public string Play(string commands, bool debugBuild = false, bool paid = false)
        {
            var start = new ProcessStartInfo("dotnet", paid ? typeof(PaidPlayer).Assembly.Location : Path.Combine(AppContext.BaseDirectory, "Player.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = DataDir,
            };
            start.Environment["GAME_HOST_OVERRIDE"] = Server.BaseUrl;
            start.Environment["GAME_DATA_DIR"] = DataDir;
            start.Environment["GAME_DEBUG_BUILD"] = debugBuild ? "1" : "0";
            using (var player = Process.Start(start))
            {
                var error = player.StandardError.ReadToEndAsync();
                player.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
                player.StandardInput.Close();
                var output = player.StandardOutput.ReadToEnd();
                if (!player.WaitForExit(120000)) player.Kill();
                return output + error.Result;
            }
        }

        public void Dispose()
        {
            Server.Dispose();
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }

    /// <summary>The tests' own start of the player (Harness.Play with paid): the billing stand-in answers paid.</summary>
    public static class PaidPlayer
    {
        public static int Main(string[] args)
        {
            UnityEngine.Purchasing.UnityPurchasing.TestAnswersPaid = true;
            return Player.Program.Main(args);
        }
    }
}
