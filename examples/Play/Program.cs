// The start: does the engine's part. Builds the title scene, then SCENE if given, and plays it
// from typed commands, one a line, printing a status line after each.
using System;

Console.WriteLine(Host.Start(args.Length > 0 ? args[0] : null));
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine(Host.Do(line));
}
