// Plain stand-in of the game's server: console entry.
// dotnet run --project stubs/GameServer -- [--port N] [--data <tables folder>] [--players <players.json>] [--bundles <folder>] [--quiet]
// The port comes from --port, else env GAME_SERVER_PORT, else 8777; 0 picks a free port (printed).
using System;
using System.Threading;

namespace StandInServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8777";
            string data = null, players = null, bundles = null;
            bool quiet = false;
            for (int i = 0; i < args.Length; i++)
            {
                string next = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--port": port = next; i++; break;
                    case "--data": data = next; i++; break;
                    case "--players": players = next; i++; break;
                    case "--bundles": bundles = next; i++; break;
                    case "--quiet": quiet = true; break;
                }
            }
            GameServer server = new GameServer(data, players, bundles);
            if (!quiet) server.Log = Console.WriteLine;
            server.Start(int.Parse(port));
            Console.WriteLine("GameServer listening on " + server.BaseUrl + " (tables: " + server.TablesFolder + ")");

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.WaitOne();
            server.Stop();
        }
    }
}
