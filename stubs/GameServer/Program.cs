// Stand-in for the game's HTTP server: `dotnet run --project stubs/GameServer -- PORT` serves http://127.0.0.1:PORT/ until killed.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Server server = Server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            Console.WriteLine("Game server stand-in listening on " + server.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
