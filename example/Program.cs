using System;
using System.IO;
using UnityEngine;

// Starts the game at the main menu and plays it with commands typed one per line.
// GAME_DATA_PATH, when set, is where saves go (Application.persistentDataPath).
Application.persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "saves");
var player = new Example.Player("MainMenu");
Console.Write(player.Output());
string line;
while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
{
    Console.Write(player.Execute(line));
}
