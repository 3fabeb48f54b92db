// The start: the game in a console, reading typed commands one a line until end of input or Application.Quit.
using System;
using UnityEngine;

var host = new Host();
for (string line; !EngineHost.QuitRequested && (line = Console.ReadLine()) != null;)
{
    if (Console.IsInputRedirected) Console.WriteLine("> " + line);
    host.Execute(line);
}
