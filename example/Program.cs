using System;
using UnityEngine;

// The start: loads the game's scene and plays it from commands read on standard input, one a line.
bool quit = false;
Application.quitting += () => quit = true;
Host.Start();
Console.WriteLine(Host.Shown());
for (string line; !quit && (line = Console.ReadLine()) != null;){
    if (Console.IsInputRedirected)
        Console.WriteLine("> " + line);
    Console.WriteLine(Host.Run(line.Trim()));
}
Console.WriteLine(quit ? "The game has quit." : "End of input.");
