using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the Player's scenes in the tests: frames of a fixed 1/60 s, no clock; what the program prints is kept.
/// </summary>
static class Demo
{
	public const float Frame = 1f / 60f;
	public static StringWriter Log = new StringWriter();
	static readonly CultureInfo MachineCulture = CultureInfo.CurrentCulture;

	/// <summary>A fresh program start: no objects, and the scripts' static lists empty, as in a new player.</summary>
	public static void Fresh()
	{
		Host.Reset();
		CultureInfo.CurrentCulture = MachineCulture;
		CityHouse.allCityHouses = null;
		CityPalm.allPalms = null;
		CityShoutOut.allShout = null;
		CityWireFrameFlash.allCityWireFrameFlash = null;
		EKGPulse.theFollowInstance = null;
		EKG.pulses = null;
		Log = new StringWriter();
		Console.SetOut(Log);
	}

	/// <summary>Starts the demo at that scene as the Player does; the scene is built at the end of the first frame.</summary>
	public static void Start(string scene)
	{
		Fresh();
		Scenes.Start(scene);
		Host.Step(Frame);
	}

	public static void Run(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / Frame); i++)
		{
			Host.Step(Frame);
		}
	}

	/// <summary>The key goes down in each of the next frames, which are stepped.</summary>
	public static void Press(KeyCode key, int frames = 1)
	{
		for (int i = 0; i < frames; i++)
		{
			Host.Press(key);
			Host.Step(Frame);
		}
	}

	/// <summary>Steps until done, at most maxSeconds; says whether it got done.</summary>
	public static bool RunUntil(Func<bool> done, float maxSeconds)
	{
		for (int i = 0; i < maxSeconds / Frame && !done(); i++)
		{
			Host.Step(Frame);
		}
		return done();
	}

	public static bool Loaded(string scene)
	{
		return Log.ToString().Contains("] scene " + scene + Environment.NewLine);
	}

	/// <summary>Every live component of that type in the scene.</summary>
	public static List<T> All<T>()
	{
		List<T> found = new List<T>();
		foreach (GameObject go in Engine.objects)
		{
			foreach (Component c in go.components)
			{
				if (c is T)
				{
					found.Add((T)(object)c);
				}
			}
		}
		return found;
	}

	public static GameObject Named(string name)
	{
		return Engine.objects.Find(go => go.name == name);
	}

	/// <summary>Runs in a fresh working folder holding "C:/dump", where the scripts write their timings.</summary>
	public static void InDumpFolder(Action run)
	{
		string before = Directory.GetCurrentDirectory();
		string folder = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(Path.Combine(folder, "C:/dump"));
		Directory.SetCurrentDirectory(folder);
		try
		{
			run();
		}
		finally
		{
			Directory.SetCurrentDirectory(before);
			Directory.Delete(folder, true);
		}
	}

	/// <summary>Nothing the scripts call threw.</summary>
	public static void AssertNoErrors()
	{
		Assert.DoesNotContain("Exception", Log.ToString());
		Assert.DoesNotContain("Error:", Log.ToString());
	}
}
