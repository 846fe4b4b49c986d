// The start: plays the Unity player's part. Builds the scenes, starts "Title", runs about 30
// frames a second and applies one typed command a frame, once the frame's new objects have
// started; end of input quits.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program {
	const float FrameTime = 1.0f / 30.0f;

	public static void Main() {
		ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
		bool ended = false;
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) {
				commands.Enqueue(line);
			}
			ended = true;
		}) { IsBackground = true }.Start();

		Scenes.Register();
		Application.LoadLevel("Title");
		Engine.Frame(FrameTime);
		float holdUntil = 0;
		while (!(ended && commands.IsEmpty && Time.unscaledTime >= holdUntil)) {
			Engine.Frame(FrameTime, () => {
				string line;
				if (Time.unscaledTime >= holdUntil && commands.TryDequeue(out line)) {
					holdUntil = Time.unscaledTime + Apply(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
				}
			});
			Thread.Sleep((int)(FrameTime * 1000));
		}
		Engine.Quit();
	}

	// Applies one command; returns how long to hold the next ones.
	static float Apply(string[] words) {
		string command = words.Length == 0 ? string.Empty : words[0];
		string name = words.Length > 1 ? words[1] : string.Empty;
		int n = words.Length > 2 ? int.Parse(words[2]) : 1;
		try {
			switch (command) {
				case "":
					break;
				case "click":
					if (!Host.Click(name, n)) {
						Console.WriteLine("> no active object named " + name);
					}
					break;
				case "drag":
					if (!Host.Drag(name)) {
						Console.WriteLine("> no active object named " + name);
					}
					break;
				case "wait":
					return float.Parse(name, CultureInfo.InvariantCulture);
				case "screen":
					Console.Write("> screen (" + Engine.loadedLevel + ")\n" + Host.Screen());
					break;
				default:
					Console.WriteLine("> unknown command: " + command + " (click NAME [N], drag NAME, wait SECONDS, screen)");
					break;
			}
		} catch (Exception e) {
			Console.WriteLine("> " + e.Message);
		}
		return 0;
	}
}
