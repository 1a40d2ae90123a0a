// Stand-in for the game's server: starts it on 127.0.0.1 at the port given (default 18080)
// and prints one line for each request it answers.
using System;
using System.Threading;

public static class Program
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
		using (GameServer server = new GameServer(port, AppContext.BaseDirectory, Console.Out))
		{
			Console.WriteLine("game server stand-in on 127.0.0.1:" + port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
