// The start: opens the menu and runs the typed commands, one a line, from standard input or from the
// file named as the argument, until the input ends.
using System;
using System.IO;

var commands = Commands.Open(Console.Out);
var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
for (string line; (line = input.ReadLine()) != null;)
    commands.Run(line);
