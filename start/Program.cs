/*
 * Builds the scene once, then runs each input line as a command until input ends.
 */
using System;

Scene.Build();
string line;
while ((line = Console.ReadLine()) != null)
{
    Commands.Run(line);
}
