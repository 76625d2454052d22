// The host: does the engine's part for the game code. It builds the named scene, then reads
// commands from standard input until it ends (see README.md), and prints what the stand-ins show.
using System;

namespace WarsHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length == 0)
			{
				Console.Error.WriteLine("usage: WarsHost SCENE [ARGS]  (scenes: " + string.Join(", ", Scenes.Names) + ")");
				return 2;
			}
			var host = new Host();
			host.Start(args[0], args[1..]);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				try { host.Run(line); }
				catch (Exception e) { Console.WriteLine("error: " + e.Message); }
			}
			host.Quit();
			return 0;
		}
	}
}
