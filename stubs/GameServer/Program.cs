// Stand-in for the game's servers (API and static file server), for running the client on this machine.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : int.Parse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "5080");
            using (var server = new Server(port))
            {
                Console.WriteLine("game server listening on " + server.BaseUrl);
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.Wait();
            }
            return 0;
        }
    }
}
