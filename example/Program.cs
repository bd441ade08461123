// Starts the game as a Unity build would: the first scene, then one command a line from standard input.
using System;
using UnityEngine;

static class Program
{
	static void Main()
	{
		Example.Start();
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
			Console.Write(Example.Run(line));
		if (!Host.quit) Application.Quit();
	}
}
