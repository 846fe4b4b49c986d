// Each test starts the player on an empty device, in English on Android, with the content
// server at stubs/content/, and drives it through example/'s scenes as a player would.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a new temporary device folder. Dispose deletes it and fails the test if the game
/// logged an exception.
/// </summary>
public abstract class GameTest : IDisposable {
	protected const float FrameTime = 1.0f / 30.0f;
	/// <summary>
	/// Goes up four folders from the test build output to reach stubs/content.
	/// </summary>
	protected static readonly string Content = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "stubs", "content"));
	protected readonly string folder = Path.Combine(Path.GetTempPath(), "aha-test-" + Guid.NewGuid().ToString("N"));
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	protected GameTest() {
		// Output is captured before the game starts, so log holds all of it. Dispose puts the
		// console back.
		Console.SetOut(output);
		Serve(Content);
		Scenes.Register();
		Restart();
	}

	protected static AppManager am {
		get { return AppManager.Instance; }
	}

	protected static GameController game {
		get { return Host.Find("GameController").GetComponent<GameController>(); }
	}

	// What the game logged since the last start or ClearLog.
	protected string log {
		get { return output.ToString(); }
	}

	protected void ClearLog() {
		// Checks for exceptions before clearing, so clearing never hides one.
		Assert.DoesNotContain("Exception:", log);
		output.GetStringBuilder().Clear();
	}

	protected void Serve(string contentFolder) {
		// WebConfig appends file names to this base, so the trailing "/" is needed. AbsoluteUri
		// turns the folder into a file URI.
		Environment.SetEnvironmentVariable("AHA_URLBASE", new Uri(contentFolder + "/").AbsoluteUri);
	}

	// Quits and launches the game again on the same device.
	protected void Restart(SystemLanguage language = SystemLanguage.English, RuntimePlatform platform = RuntimePlatform.Android) {
		ClearLog();
		Engine.Reset(folder);
		Application.systemLanguage = language;
		Application.platform = platform;
		// Static fields live on past Engine.Reset, so they are reset here. Otherwise one launch's
		// values would carry into the next.
		WebConfig.isLatestIndexFileVersion = 1;
		AppManager.InterstitialAdflag = false;
		Application.LoadLevel("Title");
		Run(0.5f);
	}

	protected static void Run(float seconds) {
		// At 30 frames a second, 0.5 s rounds to 15 frames.
		for (int i = 0; i < Math.Round(seconds / FrameTime); i++) {
			Engine.Frame(FrameTime);
		}
	}

	protected static void Click(string name, int n = 1) {
		Assert.True(Host.Click(name, n), "no active " + name);
		Engine.Frame(FrameTime);
	}

	protected static bool Active(string name) {
		return Host.Find(name) != null;
	}

	protected static string Text(string name, int n = 1) {
		return Host.Find(name, n).GetComponent<Text>().text;
	}

	protected static void OpenPack(int n) {
		Click("OnClickPlay");
		Run(0.5f);
		Click("PackButton(Clone)", n);
		Run(0.5f);
	}

	// Opens a question of a pack and waits until the game is playing.
	protected static void Play(int pack, int question) {
		OpenPack(pack);
		Click("Thumbnail(Clone)", question);
		// Waits at most 90 frames, that is 3 s, for the question to start.
		for (int i = 0; i < 90 && am.gamestate != AppManager.GameState.Playing; i++) {
			Engine.Frame(FrameTime);
		}
		Assert.Equal(AppManager.GameState.Playing, am.gamestate);
	}

	public void Dispose() {
		Engine.Quit();
		Console.SetOut(console);
		Directory.Delete(folder, true);
		Assert.DoesNotContain("Exception:", log);
	}
}
