// The host: starts the demo at a scene (default Loader) and steps frames of 1/60 s at the clock's
// pace until Application.Quit, passing keys typed in the console to Input.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

static class Program
{
	const float FrameTime = 1f / 60f;

	static int Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "Loader";
		if (Array.IndexOf(Scenes.Names, scene) < 0)
		{
			Console.WriteLine("Unknown scene " + scene + "; the scenes are " + string.Join(", ", Scenes.Names));
			return 1;
		}
		// Ctrl+C quits as closing the player would: every object is destroyed first.
		Console.CancelKeyPress += (sender, e) =>
		{
			e.Cancel = true;
			Application.Quit();
		};
		Scenes.Start(scene);
		Stopwatch clock = Stopwatch.StartNew();
		double next = 0;
		while (!Host.QuitRequested)
		{
			ReadKeys();
			Host.Step(FrameTime);
			next += FrameTime;
			double wait = next - clock.Elapsed.TotalSeconds;
			if (wait > 0)
			{
				Thread.Sleep(TimeSpan.FromSeconds(wait));
			}
		}
		return 0;
	}

	static void ReadKeys()
	{
		while (!Console.IsInputRedirected && Console.KeyAvailable)
		{
			switch (Console.ReadKey(true).Key)
			{
				case ConsoleKey.Enter: Host.Press(KeyCode.Return); break;
				case ConsoleKey.Spacebar: Host.Press(KeyCode.Space); break;
				case ConsoleKey.B: Host.Press(KeyCode.B); break;
				case ConsoleKey.UpArrow: Host.Press(KeyCode.UpArrow); break;
				case ConsoleKey.DownArrow: Host.Press(KeyCode.DownArrow); break;
			}
		}
	}
}
