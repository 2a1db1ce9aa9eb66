// Stand-in for the game's servers: starts the loopback server on the port given (default 7701).
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 7701;
			Server server = new Server(port);
			server.Start();
			Console.WriteLine("game server stand-in on 127.0.0.1:" + server.Port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
