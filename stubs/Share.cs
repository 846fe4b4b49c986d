// Stand-ins for the share plug-in (a device service): the iOS post reports success, the
// Android share intent is logged.
using System;
using UnityEngine;

public class ISN_Result {
	public ISN_Result(bool succeeded) {
		IsSucceeded = succeeded;
	}

	public bool IsSucceeded { get; private set; }
}

public class IOSSocialManager {
	public static readonly IOSSocialManager instance = new IOSSocialManager();
	public Action<ISN_Result> OnTwitterPostResult;
	public Action<ISN_Result> OnFacebookPostResult;

	public void TwitterPost(string text, Texture2D texture) {
		Debug.Log("[Share] Twitter post: " + text);
		// Always reports success at once, and nothing is posted.
		OnTwitterPostResult(new ISN_Result(true));
	}

	public void FacebookPost(string text, Texture2D texture) {
		Debug.Log("[Share] Facebook post: " + text);
		OnFacebookPostResult(new ISN_Result(true));
	}
}

public static class AndroidSocialGate {
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern) {
		StartShareIntent(caption, message, packageNamePattern);
	}

	public static void StartShareIntent(string caption, string message, string packageNamePattern) {
		Debug.Log("[Share] intent to " + packageNamePattern + ": " + message);
	}
}
