using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// The console start: sets the engine's folders, builds the scene (or a Dropbox demo page), then
/// runs frames and turns typed commands into touches, clicks and keys.
/// </summary>
static class Program
{
	const float FrameTime = 1f / 30f;
	/// <summary>
	/// Frames run after each command: long enough for a window's 0.2 s fade to end.
	/// </summary>
	const int FramesPerCommand = 10;

	static int Main(string[] args)
	{
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		string data = null, dropbox = null, demo = null;
		try
		{
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--data": data = args[++i]; break;
					case "--dropbox": dropbox = args[++i]; break;
					case "--version": Scene.version = (NativeAPIVersionType)Enum.Parse(typeof(NativeAPIVersionType), args[++i], true); break;
					case "--target": Scene.target = (NativeAPITarget)Enum.Parse(typeof(NativeAPITarget), args[++i], true); break;
					case "--debug": Scene.debug = true; break;
					case "--demo": demo = args[++i]; break;
					case "--feed": NativeAPI.urlSpaceFeedXML = args[++i]; break;
					// NativeAPI keeps this address private; it adds the store's file name (googleplay.xml) to it.
					case "--moreapps": typeof(NativeAPI).GetField("urlMoreAppsXML", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, args[++i]); break;
					case "--catalogue": Scene.catalogue = Path.GetFullPath(args[++i]); break;
					default: throw new ArgumentException(args[i]);
				}
			}
			if (demo != null && demo != "GetMetaData" && demo != "Restore") throw new ArgumentException(demo);
		}
		catch (Exception)
		{
			Console.Error.WriteLine("usage: App [--data DIR] [--dropbox DIR] [--version Free|IAP|Full] [--target NAME] [--debug] [--feed URL] [--moreapps URL] [--catalogue FILE] [--demo GetMetaData|Restore]");
			return 2;
		}

		data = Path.GetFullPath(data ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "program"));
		dropbox = Path.GetFullPath(dropbox ?? Path.Combine(data, "Dropbox"));
		Directory.CreateDirectory(data);
		Directory.CreateDirectory(dropbox);
		Application.persistentDataPath = data;
		string shipped = Path.Combine(AppContext.BaseDirectory, "data");
		Resources.folder = shipped;
		Language.folder = Path.Combine(shipped, "lang");
		Boxit.BoxitClient.accountFolder = dropbox;
		Screen.width = 1280;
		Screen.height = 800;

		if (demo == null) Scene.Build();
		else new GameObject(demo).AddComponent(demo == "Restore" ? typeof(Restore) : typeof(GetMetaData));

		Frames(3);
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (line == "quit") break;
			try
			{
				if (!Commands.Run(line)) Console.WriteLine("unknown command: " + line);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
			Frames(FramesPerCommand);
		}
		if (Engine.quitRequested) Console.WriteLine("quit");
		// The engine writes the preferences out when the application ends.
		PlayerPrefs.Save();
		return 0;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.quitRequested; i++)
		{
			try
			{
				Engine.Frame(FrameTime);
			}
			catch (Exception e)
			{
				Console.WriteLine("error in frame: " + e);
			}
		}
	}

	public static void Wait(float seconds)
	{
		Frames(Mathf.RoundToInt(seconds / FrameTime));
	}
}
