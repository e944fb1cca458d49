using System;

// Starts Mr Jumps on the engine stand-in and plays it from commands read one a line on standard input.
var host = new Host();
Console.Write(Host.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line.Trim());
    Console.Write(host.Run(line));
}
Host.Quit();
