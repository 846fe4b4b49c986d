// Stand-ins for the ad SDKs (Unity Ads, the AdMob plug-in, nend, Adfurikun, i-mobile): no ad
// network is reached; each logs what it shows and hides, so a run shows the network picked.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements {

	public enum ShowResult {
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions {
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool allowPrecache;

		public static bool isSupported {
			// Reports support everywhere, whereas Unity Ads gives false on platforms it does not
			// support.
			get { return true; }
		}

		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode) {
			// Only sets the flag: the game ID and test mode are ignored, and no service is
			// contacted.
			isInitialized = true;
		}

		public static bool isReady(string zoneId) {
			// Ready for every zone once initialized, with no ad actually loaded.
			return isInitialized;
		}

		public static void Show(string zoneId, ShowOptions options) {
			Debug.Log("[Ad] Unity Ads movie shown: " + zoneId);
			// Reports Finished at once, as if the movie had been watched to the end, with nothing
			// shown.
			options.resultCallback(ShowResult.Finished);
		}
	}
}

namespace NendUnityPlugin.AD {

	public class NendAd : MonoBehaviour {
		bool shown;

		public void Show() {
			shown = true;
			Debug.Log("[Ad] nend shown: " + name);
		}

		public void Hide() {
			if (shown) {
				Debug.Log("[Ad] nend hidden: " + name);
			}
			shown = false;
		}

		public void Pause() {
		}

		public void Resume() {
		}
	}

	public class NendAdBanner : NendAd {
	}
}

public enum GADBannerSize {
	SMART_BANNER,
	MEDIUM_RECTANGLE,
}

public class GoogleMobileAdBanner {
	readonly string place;
	bool shown;

	internal GoogleMobileAdBanner(string place) {
		this.place = place;
	}

	public bool ShowOnLoad { get; set; }

	public bool IsLoaded {
		get { return true; }
	}

	public void Show() {
		shown = true;
		Debug.Log("[Ad] AdMob banner shown: " + place);
	}

	public void Hide() {
		if (shown) {
			Debug.Log("[Ad] AdMob banner hidden: " + place);
		}
		shown = false;
	}
}

public static class GoogleMobileAd {
	static readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();
	static int banners;

	public static void Init() {
		banners = 0;
	}

	public static void AddKeyword(string keyword) {
	}

	public static void addEventListener(string eventName, Action listener) {
		listeners[eventName] = listeners.ContainsKey(eventName) ? listeners[eventName] + listener : listener;
	}

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) {
		banners++;
		return new GoogleMobileAdBanner(banners + " (" + anchor + " " + size + ")");
	}

	public static void LoadInterstitialAd() {
		Raise("on_interstitial_ad_loaded");
	}

	public static void ShowInterstitialAd() {
		Raise("on_interstitial_ad_opened");
		Debug.Log("[Ad] AdMob interstitial shown");
		Raise("on_interstitial_ad_closed");
	}

	static void Raise(string eventName) {
		if (listeners.ContainsKey(eventName)) {
			listeners[eventName]();
		}
	}
}

public class AdfurikunBannerAd {
	public enum AndroidTransition {
		NONE,
	}
}

public class AdfurikunUtility : MonoBehaviour {
	readonly List<string> ads = new List<string>();
	readonly HashSet<int> shown = new HashSet<int>();

	public void addCustomSizeAd(string appId, float x, float y, float width, float height, AdfurikunBannerAd.AndroidTransition transition, bool autoShow) {
		ads.Add(appId);
	}

	public void showCustomSizeAd(int index) {
		shown.Add(index);
		Debug.Log("[Ad] Adfurikun shown: " + index + " " + ads[index]);
	}

	public void hideCustomSizeAd(int index) {
		if (shown.Remove(index)) {
			Debug.Log("[Ad] Adfurikun hidden: " + index + " " + ads[index]);
		}
	}
}

public static class IMobileSdkAdsUnityPlugin {
	public enum AdType {
		Banner,
		Rectangle,
	}

	public enum AdAlignPosition {
		IMAD_ALIGN_CENTER,
	}

	public enum AdValignPosition {
		IMAD_VALIGN_TOP,
		IMAD_VALIGN_MIDDLE,
		IMAD_VALIGN_BOTTOM,
	}

	static readonly Dictionary<int, string> views = new Dictionary<int, string>();

	public static void registerFullScreen(string publisherId, string mediaId, string spotId) {
	}

	public static void registerInline(string publisherId, string mediaId, string spotId) {
	}

	public static void start(string spotId) {
	}

	public static void show(string spotId) {
		Debug.Log("[Ad] i-mobile pop-up shown: " + spotId);
	}

	public static int show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign) {
		int id = views.Count + 1;
		views[id] = spotId;
		Debug.Log("[Ad] i-mobile shown: " + spotId);
		return id;
	}

	public static void setVisibility(int adViewId, bool visible) {
		if (views.ContainsKey(adViewId)) {
			Debug.Log("[Ad] i-mobile " + (visible ? "shown: " : "hidden: ") + views[adViewId]);
		}
	}
}
