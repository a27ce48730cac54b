// The start: the console player (options, the scene, the first frame with the boot event, commands from standard input).
using System;
using System.IO;
using UnityEngine;

namespace FourLetters.Player
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--data")
				{
					Application.persistentDataPath = Directory.CreateDirectory(args[i + 1]).FullName;
					Application.temporaryCachePath = Directory.CreateDirectory(Path.Combine(args[i + 1], "cache")).FullName;
				}
				else if (args[i] == "--server")
				{
					if (!File.Exists(args[i + 1]))
					{
						Console.WriteLine("error: no server data file " + args[i + 1]);
						return;
					}
					MelriLor.PCubed.PCubedManager.DataFile = args[i + 1];
				}
			}

			SceneBuilder.Build();
			Player player = new Player(Console.Out);
			player.Step();

			// The end of the input quits.
			while (player.Run(Console.ReadLine() ?? "quit"))
			{
			}
		}
	}
}
