// The game's start: loads the scene, then plays the commands typed on standard input, one a line.
using System;
using UnityEngine;

Scene scene = Scene.Load();
bool quit = false;
Application.quitting += () => quit = true;
string line;
while (!quit && (line = Console.ReadLine()) != null) {
	try {
		scene.Run(line);
	} catch (ArgumentException unread) {
		Console.Error.WriteLine(unread.Message);
	}
}
