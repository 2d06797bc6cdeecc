// The start: the host's part of Unity. Loads the scene, runs frames, turns typed lines into
// touches and keyboard text, and prints what the screen shows.
//   touch NAME   touch the active object of that name (as the list of touchables names it)
//   type TEXT    type text on the keyboard
//   wait N       run N frames (and print the screen then, without waiting for it to settle)
//   quit
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		gmScript gm = mainScene.Load();
		Host.Settle();
		show(gm);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "quit") break;
			// A touch with no match prints a message and skips the settle and reprint; a matched
			// touch falls through to the settle at the bottom.
			if (line.StartsWith("touch ") && !Host.Touch(line.Substring(6).Trim()))
			{
				Console.WriteLine("nothing to touch named " + line.Substring(6).Trim());
				continue;
			}
			else if (line.StartsWith("type ")) Host.TypeText(line.Substring(5));
			else if (line.StartsWith("wait ") && int.TryParse(line.Substring(5), out int n))
			{
				// The screen is printed straight after the frames, so animations may still be
				// running.
				Host.Frames(n);
				show(gm);
				continue;
			}
			else if (!line.StartsWith("touch "))
			{
				Console.WriteLine("touch NAME | type TEXT | wait N | quit");
				continue;
			}
			// Touch and type both end here: frames run until the scene settles, then the screen is
			// printed.
			Host.Settle();
			show(gm);
		}
	}

	static void show(gmScript gm)
	{
		Console.WriteLine("== " + gm.windowMode);
		foreach (string text in Host.Texts()) Console.WriteLine("  " + text.Replace("\n", " / "));
		Console.WriteLine("touch: " + string.Join(" ", Host.Touchables()));
	}
}
