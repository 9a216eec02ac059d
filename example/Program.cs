// The start: plays the engine's part. It builds the scenes, loads the logo, runs the frames and takes the player's
// taps as typed commands, one a line, from standard input.
using System;
using System.IO;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string saveDir = Environment.GetEnvironmentVariable("SAVE_DIR") ?? Path.Combine(Environment.CurrentDirectory, "save");
			Host.Start(saveDir);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Console.WriteLine("> " + line);
				if (line == "quit") break;
				try
				{
					foreach (var output in Host.Command(line)) Console.WriteLine(output);
				}
				catch (Exception e)
				{
					Console.WriteLine("error: " + e.Message);
				}
			}
		}
	}
}
