using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using FourLetters.Player;
using MelriLor.PCubed;
using UnityEngine;
using Xunit;

namespace FourLetters.Tests
{
	// The app as the player starts it: the scene it builds, driven by its commands. A command that prints an
	// error, or a script that logs one (exceptions included), fails the test.
	public class Game
	{
		readonly StringWriter output = new StringWriter();
		readonly FourLetters.Player.Player player;

		public string DataFolder { get; private set; }

		public Game(string data_folder = null)
		{
			DataFolder = data_folder ?? App.NewDataFolder();
			Application.persistentDataPath = DataFolder;
			Application.temporaryCachePath = Directory.CreateDirectory(Path.Combine(DataFolder, "cache")).FullName;
			SceneBuilder.Build();
			player = new FourLetters.Player.Player(output);
		}

		// Runs the commands and returns what they printed.
		public string Run(params string[] lines)
		{
			int start = output.GetStringBuilder().Length;
			foreach (string line in lines)
			{
				player.Run(line);
			}
			string printed = output.ToString().Substring(start);
			Assert.DoesNotContain("error:", printed);
			Assert.Empty(UnityEngine.Debug.Errors);
			return printed;
		}

		// Runs a command that the player must refuse.
		public void Refused(string line)
		{
			int start = output.GetStringBuilder().Length;
			player.Run(line);
			Assert.StartsWith("error:", output.ToString().Substring(start));
		}

		public string Show(string path)
		{
			return Run("show " + path);
		}

		// The first word of the letters in play.
		public string Answer
		{
			get { return GameController.Instance.GetLastEntry().words[0].letters; }
		}

		// Taps the cross letters that spell the word, as the player's finger would.
		public string Spell(string word)
		{
			char[] letters = GameController.Instance.GetLastEntryLetterOrder();
			bool[] tapped = new bool[letters.Length];
			List<string> taps = new List<string>();
			foreach (char letter in word)
			{
				int index = 0;
				while (letters[index] != letter || tapped[index])
				{
					++index;
				}
				tapped[index] = true;
				taps.Add("call Menu/Game OnButtonPress_CrossLetter " + index);
			}
			return Run(taps.ToArray());
		}

		// Boots a fresh profile and plays the tutorial's word; the timed game goes on.
		public void PlayTutorial()
		{
			Run("wait 2");
			Spell("PLAY");
			Run("wait 1");
		}

		// Lets the game in play run out of time (at most the 30 s of a full timer) and waits for the game over screen.
		public void EndGame()
		{
			Run("wait 30", "wait 4");
		}

		// The Play button of the main menu.
		public void StartGame()
		{
			Run("call Menu/MainMenu OnButtonPress_GameStart", "call Menu/MainMenu SetMainFlowTrigger mainMenu_to_game", "wait 3");
		}

		public static GameObject Ui(string path)
		{
			return GameObject.Find("UI").transform.Find(path).gameObject;
		}

		// Serves a copy of the game server stand-in's data file, in the folder, with these remote config values.
		public static void ServeConfig(string folder, params string[] keys_and_values)
		{
			string json = File.ReadAllText(PCubedManager.DataFile);
			for (int i = 0; i < keys_and_values.Length; i += 2)
			{
				json = Regex.Replace(json, "\"" + keys_and_values[i] + "\": [0-9.]+", "\"" + keys_and_values[i] + "\": " + keys_and_values[i + 1]);
			}
			PCubedManager.DataFile = Path.Combine(folder, "server.json");
			File.WriteAllText(PCubedManager.DataFile, json);
		}
	}
}
