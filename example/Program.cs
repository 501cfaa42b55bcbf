// Starts the game at the menu and plays it from typed commands, one a line, until Application.Quit or the end of the input.
using System;
using UnityEngine;

Game game = new Game();
Console.WriteLine(Game.Help);
Console.WriteLine(game.Do("show"));
string line;
while (!Host.Quit && (line = Console.ReadLine()) != null)
{
    string output = game.Do(line);
    if (output != "") Console.WriteLine(output);
}
