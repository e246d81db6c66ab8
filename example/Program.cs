using System;
using System.IO;

// The player: starts the game and reads commands from standard input, one a line.
string data = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game-player");
Player.Boot(data);
var player = new Player();
player.Start();
player.RunFor(3f);
player.PrintChanges();
string line;
while ((line = Console.ReadLine()) != null)
{
	if (line.Trim() == "" || line.StartsWith("#")) continue;
	Console.WriteLine("> " + line);
	player.Run(line);
}
