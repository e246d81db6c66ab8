using System;
using System.IO;
using System.Linq;

// The player: starts the game and reads commands from standard input, one a line.
// Arguments: --debug for a debug build (GlobalTools.GameDebug), then the data folder.
GlobalTools.GameDebug = args.Contains("--debug");
string[] folders = args.Where(a => a != "--debug").ToArray();
Player.Boot(folders.Length > 0 ? folders[0] : Path.Combine(Path.GetTempPath(), "game-player"));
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
