/*
 * Boots the game from the parsed options, then runs each line of the script file (or standard
 * input) through Host.Execute until it returns false or the input ends.
 */
using System;
using System.IO;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Settings settings = Settings.Parse(args);
			Host.Boot(settings);
			TextReader input = settings.Script != null ? new StreamReader(settings.Script) : Console.In;
			string line;
			while ((line = input.ReadLine()) != null)
			{
				try
				{
					if (!Host.Execute(line)) break;
				}
				catch (ArgumentException e)
				{
					// A bad command is reported and skipped; any other exception ends the run.
					Console.WriteLine("error: " + e.Message);
				}
			}
			return 0;
		}
	}
}
