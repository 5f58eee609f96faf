// Stand-in for the game's server, as a console program: `GameServer [port] [settings]`. The port
// comes from the argument or from the hostName of the client's settings asset.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var configPath = (args.Length > 1) ? args[1] : Server.FindClientConfig();
            var port = (args.Length > 0) ? int.Parse(args[0]) : Server.ConfigPort(configPath);
            var server = Server.FromClientConfig(configPath, null, Path.Combine(AppContext.BaseDirectory, "accounts.json"));
            server.Log = Console.WriteLine;
            server.Start(port);
            Console.WriteLine("game server stand-in listening on " + server.BaseUrl);

            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.Wait();
            server.Stop();
        }
    }
}
