using System;
using UnityEngine;

/// <summary>
/// Does Unity's part: builds the scenes, runs frames and hands the player's input, one command a
/// line from standard input, to the game. The end of the input quits.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Start();
		Engine.Run(1f);

		string line;
		while((line = Console.ReadLine()) != null)
		{
			if(!Commands.Run(line))
			{
				return;
			}
		}
		Commands.Run("quit");
	}
}
