using System;
using UnityEngine;

/// <summary>
/// Starts the game at the menu and runs its frames from the commands typed on standard input, one a
/// line; quit, or the end of the input, quits the game.
/// </summary>
public static class Program
{
	const string Help = "commands: tap X Y | down X Y | up X Y | key escape | key menu | wait N | show | quit";

	public static void Main()
	{
		Levels.Register();
		Engine.Boot("MenuScene");
		Console.WriteLine(Help);
		string line;
		while((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float x = 0;
			float y = 0;
			int frames = 0;
			bool point = words.Length == 3 && float.TryParse(words[1], out x) && float.TryParse(words[2], out y);
			string command = words.Length == 0 ? "" : words[0];
			if(command == "tap" && point)
			{
				Engine.Tap(x, y);
			}
			else if(command == "down" && point)
			{
				Engine.Down(x, y);
			}
			else if(command == "up" && point)
			{
				Engine.Up(x, y);
			}
			else if(command == "key" && words.Length == 2 && (words[1] == "escape" || words[1] == "menu"))
			{
				Engine.Key(words[1] == "escape" ? KeyCode.Escape : KeyCode.Menu);
			}
			else if(command == "wait" && words.Length == 2 && int.TryParse(words[1], out frames))
			{
				Engine.Wait(frames);
			}
			else if(command == "show")
			{
				Engine.Show().ForEach(Console.WriteLine);
			}
			else if(command != "")
			{
				Console.WriteLine(Help);
			}
		}
		Engine.Quit();
	}
}
