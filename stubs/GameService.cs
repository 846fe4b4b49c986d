// Stand-in for the game-service plug-in (SA_Singleton, UM_GameServiceManager): signing in
// always succeeds; the leaderboard keeps the best score submitted.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UM_ConnectionState {
	DISCONNECTED,
	CONNECTED,
}

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour, new() {
	static T current;

	public static T instance {
		get {
			if (current == null) {
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				current = go.AddComponent<T>();
			}
			return current;
		}
	}
}

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager> {
	public static event Action OnPlayerConnected;
	public static event Action OnPlayerDisconnected;
	readonly Dictionary<string, int> scores = new Dictionary<string, int>();

	public UM_ConnectionState ConnectionSate { get; private set; }

	public void Connect() {
		// Signs in at once and raises OnPlayerConnected before returning, with no platform game
		// service reached.
		ConnectionSate = UM_ConnectionState.CONNECTED;
		Debug.Log("[GameService] signed in");
		if (OnPlayerConnected != null) {
			OnPlayerConnected();
		}
	}

	public void Disconnect() {
		ConnectionSate = UM_ConnectionState.DISCONNECTED;
		Debug.Log("[GameService] signed out");
		if (OnPlayerDisconnected != null) {
			OnPlayerDisconnected();
		}
	}

	public void SubmitScore(string leaderboardId, int score) {
		if (!scores.ContainsKey(leaderboardId) || scores[leaderboardId] < score) {
			scores[leaderboardId] = score;
		}
	}

	public void ShowLeaderBoardsUI() {
		foreach (KeyValuePair<string, int> board in scores) {
			Debug.Log("[GameService] leaderboard " + board.Key + ": " + board.Value);
		}
	}

	// The player quit: nobody is listening any more.
	void OnDestroy() {
		OnPlayerConnected = null;
		OnPlayerDisconnected = null;
	}
}
