// The start: dotnet run --project example -- PREFS_FILE, then one command a line (see README.md).
using System;
using UnityEngine;

Host.Boot(args.Length > 0 ? args[0] : null);
Console.WriteLine(Host.Screen());
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
	try
	{
		Host.Run(line);
	}
	catch (FormatException)
	{
		Debug.Log("not a number in: " + line);
	}
	Console.WriteLine(Host.Screen());
}
