/*
 * Manages every ad network the game uses from one MonoBehaviour. InitializeAd must run first: it
 * caches AppManager.Instance, which nearly every other method reads, and then sizes the screen and
 * starts Unity Ads, Adfurikun, AdMob and i-mobile before it sets initializedAd. The per-screen
 * entry points (ShowAdsTitle, Select, Game, Pause, End) choose a network by indexing a
 * server-supplied order list with the play count. Title, Select and Game first clear every network
 * through HideAdAll. Shared flags link the calls: isGameBannerAdmob, set on the game screen,
 * changes what Pause and End show, and isInterstitialAdReady follows AdMob interstitial events.
 * isAdsFree stops initialization and most display paths.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using NendUnityPlugin.AD;


//========================================================
// 広告管理
//========================================================
public class Ads : MonoBehaviour
{
	//================================================
	// 各種広告設定
	//================================================
	// 出現頻度 (3回以上起動するまでは出現しない)
	private const int PopUpLowerStartCount = 3;

	// アイモバイル
	const string imobilePubID = "YOUR_IMOBILE_PUBLISHER_ID";
	const string imobileMediaID = "YOUR_IMOBILE_MEDIA_ID";
	const string imobileSpotTitleBanner = "YOUR_IMOBILE_SPOT_ID_TITLE_BANNER";
	const string imobileSpotSelectBanner = "YOUR_IMOBILE_SPOT_ID_SELECT_BANNER";
	const string imobileSpotGameBanner = "YOUR_IMOBILE_SPOT_ID_GAME_BANNER";
	const string imobileSpotPauseRect = "YOUR_IMOBILE_SPOT_ID_PAUSE_RECT";
	const string imobileSpotEndRect = "YOUR_IMOBILE_SPOT_ID_END_RECT";
	/// <summary>
	/// The popup spot is registered as a full-screen ad in InitImobileADs, while the other i-mobile
	/// spots are registered as inline ads; ShowImobaAdsPopUp shows it at most once per instance.
	/// </summary>
	const string imobileSpotPopUp = "YOUR_IMOBILE_SPOT_ID_POPUP";

	// UnityAds
	const string UnityAdGameID = "YOUR_UNITY_ADS_GAME_ID";
	/// <summary>
	/// Zone names passed to Advertisement.isReady and Advertisement.Show; the non-rewarded and
	/// rewarded paths each use only their own zone.
	/// </summary>
	const string UnityAdZoneNonRewarded = "defaultZone";
	const string UnityAdZoneRewarded = "rewardedVideoZone";

	// Adfurikun
	const string adfuriIDTitleHeader = "YOUR_ADFURIKUN_APP_ID_TITLE_HEADER";
	/// <summary>
	/// These IDs are registered in InitAdfurikunCustomSize in the order header, title footer,
	/// select, game, pause, end. The show and hide calls in this class use slots 0 to 5 in that
	/// same order.
	/// </summary>
	const string adfuriIDTitleFooter = "YOUR_ADFURIKUN_APP_ID_TITLE_FOOTER";
	const string adfuriIDSelect = "YOUR_ADFURIKUN_APP_ID_SELECT";
	const string adfuriIDGame = "YOUR_ADFURIKUN_APP_ID_GAME";
	const string adfuriIDPauseRect = "YOUR_ADFURIKUN_APP_ID_PAUSE_RECT";
	const string adfuriIDEndRect = "YOUR_ADFURIKUN_APP_ID_END_RECT";

	//================================================
	// Variable
	//================================================
	AppManager	am;

	/// <summary>
	/// Screen width divided by 320, set in InitScreenScale; a 640-pixel-wide screen gives 2.
	/// </summary>
	private float scaleForGUI = 0;

	// アイモバイルADs
	private int adViewIDTitleBanner = 0;
	/// <summary>
	/// View ids returned by the i-mobile show call. Zero means the banner has not been created yet,
	/// so the next show creates it and later shows only toggle its visibility.
	/// </summary>
	private int adViewIDSelectBanner = 0;
	private int adViewIDGameBanner = 0;
	private int adViewIDPauseRect = 0;
	private int adViewIDEndRect = 0;
	/// <summary>
	/// Kept in memory only, so the popup can appear again after the component is recreated, but
	/// never twice in one instance.
	/// </summary>
	private bool popupAdShown = false; // 立ち上げ時に意識してポップアップ広告を表示させるための記録

	/// <summary>
	/// Assigned in the Inspector; each may be left null, because the Nend and AppBank hide and show
	/// helpers check for null before use.
	/// </summary>
	[SerializeField] NendAdBanner nendAdTitleBanner;
	[SerializeField] NendAdBanner nendAdSelectBanner;
	[SerializeField] NendAdBanner nendAdGameBanner;
	[SerializeField] NendAdBanner nendAdPauseRect;
	[SerializeField] NendAdBanner nendAdEndRect;
	[SerializeField] NendAdBanner appbankAdTitleBanner;
	[SerializeField] NendAdBanner appbankAdSelectBanner;
	[SerializeField] NendAdBanner appbankAdGameBanner;
	[SerializeField] NendAdBanner appbankAdPauseRect;
	[SerializeField] NendAdBanner appbankAdEndRect;
	/// <summary>
	/// Holds the six custom-size slots registered in InitAdfurikunCustomSize; HideAdfuriAds skips
	/// it when it is null.
	/// </summary>
	[SerializeField] AdfurikunUtility adfurikun;

	/// <summary>
	/// Set before any banner is created. HideAdMobAds, ShowAdMobBanner and the interstitial methods
	/// return early until it is true.
	/// </summary>
	private bool initializedAdMob = false;
	private GoogleMobileAdBanner adMobBannerTitleFooter = null;
	private GoogleMobileAdBanner adMobBannerSelectFooter = null;
	private GoogleMobileAdBanner adMobBannerGame = null;
	private GoogleMobileAdBanner adMobBannerPauseRect = null;
	private GoogleMobileAdBanner adMobBannerEndRect = null;
	/// <summary>
	/// Set by the AdMob loaded event and cleared on open, so each loaded interstitial can be shown
	/// once and RequestAdMobInterstitial does not reload one that is still waiting.
	/// </summary>
	public bool isInterstitialAdReady = false;
	/// <summary>
	/// Reset to false at the start of each ShowAdsGame and set only when the AdMob game banner was
	/// chosen. Pause and End read it to avoid the AdMob rectangle while that banner may still be
	/// up.
	/// </summary>
	private bool isGameBannerAdmob = false; // ゲーム画面でADMOBが出た場合の対応

	//================================================
	// プロパティ
	//================================================
	public bool isAdsFree { get; set; }
	/// <summary>
	/// Becomes true only after all four networks are initialized. It stays false for ad-free users,
	/// so HideAdAll and every ShowAds screen method do nothing for them.
	/// </summary>
	public bool initializedAd { get; private set; }

	//================================================
	// 初期化
	//================================================
	public void InitializeAd()
	{
		// Assigned before the ad-free check so that methods reading am.webConfig or am.data, such
		// as ShowImobaAdsPopUp, still work for ad-free users.
		am = AppManager.Instance;

		if( isAdsFree ){
		   return;
			}

		// Guards against a second call registering the Adfurikun slots and i-mobile spots again.
		if( initializedAd ){ // すでに初期化されている
			return;
		}

		InitScreenScale();

		Debug.Log("InitializeAd()");

		InitializeUnityAd(); // UnityADS
		InitAdfurikunCustomSize(); // Adfurikunの出現位置設定
		InitializeAdMobAds(); // AdMob
		InitImobileADs();	// アイモバイル

		// Set last, so a screen method called during initialization still sees false and returns.
		initializedAd = true;
	}

	public bool IsAppSubmitVersion()
	{
		// As written this returns false, so every IsAppSubmitVersion check in this class lets
		// execution continue.
		return false;
	}



	//================================================
	// 画面表示
	//================================================
	private void InitScreenScale()
	{
		am.isIPad = false;
		// Width over a 320-unit baseline: 1080 pixels gives 3.375.
		scaleForGUI = Screen.width / 320f;
		// Physical width in inches. For example, 1536 pixels at 264 dpi is about 5.8 inches, which
		// is above 5, so isIPad is set.
		float checkInch = Screen.width / Screen.dpi;
		Debug.Log("Screen.width:" + Screen.width + " dpi:" + Screen.dpi + " finch:" + checkInch);

		if( 5f < checkInch )
			am.isIPad = true;
	}

	//================================================
	// UnityAds
	//================================================
	private void InitializeUnityAd()
	{
		if (Advertisement.isSupported) {
			// Enables precaching and initializes with test mode off. Readiness is checked
			// separately before each show.
			Advertisement.allowPrecache = true;
			Advertisement.Initialize(UnityAdGameID, false );
			Debug.Log("Initialized UnityAd");
		} else {
			Debug.Log("Platform not supported");
		}
	}

	public bool IsReadyUnityAdNonRewarded()
	{
		// Reports only the non-rewarded zone; the rewarded zone has its own check below.
		return Advertisement.isReady( UnityAdZoneNonRewarded );
	}

	public void ShowUnityAdNonRewarded()
	{
		if( IsReadyUnityAdNonRewarded() ){ // 広告表示可能
			Advertisement.Show( UnityAdZoneNonRewarded, new ShowOptions {
				pause = true,
				// 広告終了時のコールバック
				resultCallback = result =>{
					// The result is only logged, so the caller gets no signal when the ad
					// finishes, fails or is skipped.
					Debug.Log(result.ToString());
				}
			} );
		}
	}

	public bool IsReadyUnityAdRewarded()
	{
		// Also works as a lazy retry: if the SDK is not initialized yet, it is initialized here.
		// The readiness result is still returned for this call.
		if(UnityEngine.Advertisements.Advertisement.isInitialized) {
			Debug.Log("Unity ad isInitialized");
		} else {
			Debug.Log("XXXXX Unity ad is not Initialized");
			UnityEngine.Advertisements.Advertisement.Initialize(UnityAdGameID, false);
		}

		// Any caller that asks about readiness can trigger initialization, including
		// IsHitTitleUnityAds.
		return Advertisement.isReady( UnityAdZoneRewarded );
	}

	public void ShowUnityAdRewarded( System.Action<UnityEngine.Advertisements.ShowResult> callback )
	{
		if( IsReadyUnityAdRewarded() ){ // 広告表示可能
			Debug.Log("ShowUnityAdRewarded");
			Advertisement.Show( UnityAdZoneRewarded, new ShowOptions {
				pause = true,
				// 広告終了時のコールバック
				resultCallback = callback
			} );
		} else {
			Debug.Log("ShowUnityAdRewarded: not ready");
		}
	}


	//================================================
	// AdMob
	//================================================
	private void InitializeAdMobAds()
	{
		if(initializedAdMob){ // すでに初期化されている
		   return;
			}

		// Set before the banners are created, so a second call returns at once even if an earlier
		// call stopped partway.
		initializedAdMob = true;

		GoogleMobileAd.Init();
		GoogleMobileAd.AddKeyword( "game" );
		// These three listeners drive isInterstitialAdReady and Time.timeScale through the
		// handlers further down.
		GoogleMobileAd.addEventListener( "on_interstitial_ad_loaded", OnAdMobInterstitialLoaded );
		GoogleMobileAd.addEventListener( "on_interstitial_ad_opened", OnAdMobInterstitialOpen );
		GoogleMobileAd.addEventListener( "on_interstitial_ad_closed", OnAdMobInterstitialClose );


		// タイトルフッタ
		if(adMobBannerTitleFooter == null){
			adMobBannerTitleFooter = GoogleMobileAd.CreateAdBanner( TextAnchor.LowerCenter , GADBannerSize.SMART_BANNER );
			// With ShowOnLoad off, each banner loads hidden and appears only through
			// ShowAdMobBanner, which lets the rotation pick one network per screen.
			adMobBannerTitleFooter.ShowOnLoad = false;
			}

		// 選択フッタ
		if(adMobBannerSelectFooter == null){
			adMobBannerSelectFooter = GoogleMobileAd.CreateAdBanner( TextAnchor.LowerCenter , GADBannerSize.SMART_BANNER );
			adMobBannerSelectFooter.ShowOnLoad = false;
			}

		// ゲーム中フッタ
		if(adMobBannerGame == null){
			// The game banner is anchored to the top, while the title and select banners sit at
			// the bottom.
			adMobBannerGame = GoogleMobileAd.CreateAdBanner( TextAnchor.UpperCenter , GADBannerSize.SMART_BANNER );
			adMobBannerGame.ShowOnLoad = false;
			}

		// ポーズ画面
		if(adMobBannerPauseRect == null){
			// Pause and end use medium-rectangle ads anchored at the centre of the screen.
			adMobBannerPauseRect = GoogleMobileAd.CreateAdBanner( TextAnchor.MiddleCenter , GADBannerSize.MEDIUM_RECTANGLE );
			adMobBannerPauseRect.ShowOnLoad = false;
			}

		// 終了画面
		if(adMobBannerEndRect == null){
			adMobBannerEndRect = GoogleMobileAd.CreateAdBanner( TextAnchor.MiddleCenter , GADBannerSize.MEDIUM_RECTANGLE );
			adMobBannerEndRect.ShowOnLoad = false;
			}

		Debug.Log("Called InitializeAdMobAds");
	}

	private void HideAdMobAds()
	{
		if(initializedAdMob==false){ // まだ初期化されていない
			return;
			}
		// All five banners are hidden, whichever one was shown.
		adMobBannerTitleFooter.Hide();
		adMobBannerSelectFooter.Hide();
		adMobBannerGame.Hide();
		adMobBannerPauseRect.Hide();
		adMobBannerEndRect.Hide();
	}

	private void ShowAdMobBanner( GoogleMobileAdBanner adMobBanner )
	{
		if(initializedAdMob==false){ // まだ初期化されていない
			return;
			}

		// A banner that has not finished loading is skipped, and no other network is tried, so
		// that screen shows nothing from this slot.
		if( adMobBanner != null && adMobBanner.IsLoaded ){
			adMobBanner.Show();
			}
	}

	//================================================
	// UnityAdsの広告表示出現確率
	//================================================
	public bool IsHitTitleUnityAds( int iHintLeft )
	{
		if( isAdsFree ){ // 広告なし
			return false;
			}

		if( IsAppSubmitVersion() ){ // AppStore Version
			return false;
			}

		if( IsReadyUnityAdRewarded() == false ){ // 未ロード
			return false;
			}

		// The chance of a hit falls by 20 points per remaining hint. With 2 hints left the ratio
		// is 60, and Random.Range(0, 100) gives an integer from 0 to 99, so 60 of 100 outcomes
		// hit. With 0 hints it always hits, and with 5 or more it never does.
		int iRatio = 100 - (iHintLeft * 20);
		if( Random.Range( 0, 100 ) < iRatio ){
			return true;
			}

		return false;
	}

	//================================================
	// GameEndでのInterstitial起動判定（WebConfigの数値より）
	//================================================
	public bool IsHitGameEndInterstitialDisplay()
	{
		if(initializedAdMob==false){ // まだ初期化されていない
			return false;
			}

		if( isAdsFree ){ // 広告なし
			return false;
			}

		// Zero switches this off and also prevents a modulo by zero below.
		if( am.webConfig.insteRateEnd == 0 ){ // 非表示設定
			return false;
			}

		// With insteRateEnd 3, play counts 3, 6, 9 and so on hit; a play count of 0 also hits.
		if( ( am.data.playCount % am.webConfig.insteRateEnd ) == 0 ){ // 表示対象
			return true;
			}

		return false;
	}

	//================================================
	// AdMobの広告がInterstitialで出たかの判定
	//================================================
	public bool IsAdMobInterstitial()
	{
		// insteRatioAdMob acts as a percentage. With 30, values 0 to 29 hit, which is 30 of the
		// 100 outcomes; 0 never hits, and 100 or more always hits.
		int iRate = Random.Range( 0, 100 );
		// This has no initialization guard and reads am directly, so InitializeAd must have run
		// first.
		return (iRate < am.webConfig.insteRatioAdMob);
	}

	public void RequestAdMobInterstitial()
	{
		if(initializedAdMob==false){ // まだ初期化されていない
			return;
			}

		if( isAdsFree ){ // 広告なし
			return;
			}

		// Loads only when no interstitial is waiting; the loaded event then sets the flag.
		if(isInterstitialAdReady==false){
			GoogleMobileAd.LoadInterstitialAd();
			}
	}

	public void ShowAdMobInterstitial()
	{
		if(initializedAdMob==false){ // まだ初期化されていない
			return;
			}

		if( isAdsFree ){ // 広告なし
			return;
			}

		// Shows nothing if the load has not completed; the call is not queued.
		if(isInterstitialAdReady){
			GoogleMobileAd.ShowInterstitialAd();
			}
	}

	private void OnAdMobInterstitialLoaded()
	{
		isInterstitialAdReady = true;
	}

	private void OnAdMobInterstitialOpen()
	{
		// Clearing the flag on open, not on close, lets RequestAdMobInterstitial start the next
		// load as soon as this one is displayed.
		isInterstitialAdReady = false;
		// A time scale of zero freezes time-based gameplay while the interstitial covers the
		// screen.
		Time.timeScale = 0.0f; // Interstitialが出ている時は止める
	}

	private void OnAdMobInterstitialClose()
	{
		// Resumes at 1.0, whatever time scale was in effect before the ad opened.
		Time.timeScale = 1.0f; // 再開
	}

	/// <summary>
	/// EventHandler-shaped handler that sets the same readiness flag as OnAdMobInterstitialLoaded.
	/// </summary>
	void OnAdMobHandleAdLoaded(object sender, System.EventArgs args)
	{
		Debug.Log("OnAdMobHandleAdLoaded:" + sender );
		isInterstitialAdReady = true;
	}

	void OnAdMobHandleAdOpened(object sender, System.EventArgs args)
	{
		Debug.Log("OnAdMobHandleAdOpened:" + sender );
		// Mirrors OnAdMobInterstitialOpen for the flag but leaves Time.timeScale unchanged.
		isInterstitialAdReady = false;
	}

	//================================================
	// Nend表示設定
	//================================================
	private void HideNendAds()
	{
		if( nendAdTitleBanner != null ){
			// Pausing after hiding stops the hidden banner's activity; ShowNendAds resumes it
			// before showing it.
			nendAdTitleBanner.Hide();
			nendAdTitleBanner.Pause();
			}

		if( nendAdSelectBanner != null ){
			nendAdSelectBanner.Hide();
			nendAdSelectBanner.Pause();
			}

		if( nendAdGameBanner != null ){
			nendAdGameBanner.Hide();
			nendAdGameBanner.Pause();
			}

		if( nendAdPauseRect != null ){
			nendAdPauseRect.Hide();
			nendAdPauseRect.Pause();
			}

		if( nendAdEndRect != null ){
			nendAdEndRect.Hide();
			nendAdEndRect.Pause();
			}
	}

	private void ShowNendAds( NendAd scriptNend )
	{
		if( scriptNend != null ){
			// Resume comes before Show, which undoes the Hide-then-Pause order used in
			// HideNendAds.
			scriptNend.Resume();
			scriptNend.Show();
			Debug.Log("ShowNendAds() OK");
			}
		else{
			Debug.Log("scriptNend = null");
			}
	}


	//================================================
	// AppBank表示設定
	//================================================
	private void HideAppBankAds()
	{
		// The AppBank banners use the same NendAdBanner component and the same hide-then-pause
		// handling as the Nend slots.
		if( appbankAdTitleBanner != null ){
			appbankAdTitleBanner.Hide();
			appbankAdTitleBanner.Pause();
			}

		if( appbankAdSelectBanner != null ){
			appbankAdSelectBanner.Hide();
			appbankAdSelectBanner.Pause();
			}

		if( appbankAdGameBanner != null ){
			appbankAdGameBanner.Hide();
			appbankAdGameBanner.Pause();
			}

		if( appbankAdPauseRect != null ){
			appbankAdPauseRect.Hide();
			appbankAdPauseRect.Pause();
			}

		if( appbankAdEndRect != null ){
			appbankAdEndRect.Hide();
			appbankAdEndRect.Pause();
			}
	}

	private void ShowAppBankAds( NendAd scriptAppBank )
	{
		if( scriptAppBank != null ){
			// The same Resume-then-Show pairing as ShowNendAds; the null log text is shared with
			// that method.
			scriptAppBank.Resume();
			scriptAppBank.Show();
			Debug.Log("ShowAppBankAds() OK");
			}
		else{
			Debug.Log("scriptNend = null");
			}
	}


	//================================================
	// Adfuriのカスタム設定
	//================================================
	private void InitAdfurikunCustomSize()
	{
		float zoom = 1f;
		float banW = 320;
		float banH = 50;
		float headerH = 100;

		float popW = 300;
		float popH = 250;

		//--------------------------  タイトル上部
		float f1pX = 160f / Screen.dpi ;
		// Rounds 160/dpi down to a multiple of 0.02 and inverts it. At 320 dpi, f1pX is 0.5, 25/50
		// is 0.5 and fxX is 2. At 480 dpi, f1pX is about 0.333, truncation gives 16/50 = 0.32, and
		// fxX is 3.125.
		float fxX = 1f / (((float)System.Math.Truncate(f1pX * 50f)) / 50f );
		Debug.Log("dpi:" + Screen.dpi + " f1pX:" + f1pX + " fxX:" + fxX );

		banW *= fxX;
		banH *= fxX;
		headerH *= fxX;
		// Centres the banner horizontally. At fxX 2 the banner is 640 by 100, so a 1080-wide
		// screen gives posX 220, and posY is the screen height minus 100.
		float posX = (Screen.width - banW) / 2;
		float posY = Screen.height - banH;
		Debug.Log("Screen.width:" + Screen.width + " Screen.height:" + Screen.height +" screenScale:" + am.screenScale + " scaleForGUI:" + scaleForGUI + " fDiv:" + zoom );

		// The header is taller than the footers: 100 units before scaling, against 50.
		adfurikun.addCustomSizeAd( adfuriIDTitleHeader,  	posX,  0,    banW, headerH, AdfurikunBannerAd.AndroidTransition.NONE, false ); // TitleHeader
		adfurikun.addCustomSizeAd( adfuriIDTitleFooter,  	posX, posY,  banW, banH, AdfurikunBannerAd.AndroidTransition.NONE, false ); // TitleFooter
		adfurikun.addCustomSizeAd( adfuriIDSelect,    		posX, posY,  banW, banH, AdfurikunBannerAd.AndroidTransition.NONE, false ); // Select
		// The game banner uses y 0, like the header, unlike the title and select footers.
		adfurikun.addCustomSizeAd( adfuriIDGame,      		posX,  0,    banW, banH, AdfurikunBannerAd.AndroidTransition.NONE, false ); // Game

		//--------------------------  ポーズ画面
		popW *= fxX;
		popH *= fxX;
		// Centres the rectangle on both axes; at fxX 2 it is 600 by 500.
		posX = (Screen.width  - popW) / 2;
		float posY2 = (Screen.height - popH) / 2;
		adfurikun.addCustomSizeAd( adfuriIDPauseRect, posX, posY2,  popW, popH, AdfurikunBannerAd.AndroidTransition.NONE, false ); // PauseRect
		adfurikun.addCustomSizeAd( adfuriIDEndRect,   posX, posY2,  popW, popH, AdfurikunBannerAd.AndroidTransition.NONE, false ); // EndRect
	}

	private void HideAdfuriAds()
	{
		if( adfurikun != null ){
			// Slots 0 to 5 cover every registration made in InitAdfurikunCustomSize.
			adfurikun.hideCustomSizeAd( 0 );
			adfurikun.hideCustomSizeAd( 1 );
			adfurikun.hideCustomSizeAd( 2 );
			adfurikun.hideCustomSizeAd( 3 );
			adfurikun.hideCustomSizeAd( 4 );
			adfurikun.hideCustomSizeAd( 5 );
			}
	}

	/// <summary>
	/// Does not check for am.webConfig.isJP, so Adfurikun can appear in any region, unlike the
	/// i-mobile paths.
	/// </summary>
	private void ShowAdsAdfurikun( int indexCustomSize )
	{
		if( isAdsFree ){ // 広告なし
			return;
			}

		if( IsAppSubmitVersion() ){ // AppStore Version
			return;
			}

		if( adfurikun != null ){
			adfurikun.showCustomSizeAd( indexCustomSize );
			}
	}


	//================================================
	// アイモバイル
	//================================================
	private void InitImobileADs()
	{
		// iMobileSdkAds:フルスクリーン広告の登録
		IMobileSdkAdsUnityPlugin.registerFullScreen(imobilePubID  , imobileMediaID, imobileSpotPopUp );
		// iMobileSdkAds:インライン広告の登録
		IMobileSdkAdsUnityPlugin.registerInline(imobilePubID  , imobileMediaID, imobileSpotTitleBanner );
		IMobileSdkAdsUnityPlugin.registerInline(imobilePubID  , imobileMediaID, imobileSpotSelectBanner );
		IMobileSdkAdsUnityPlugin.registerInline(imobilePubID  , imobileMediaID, imobileSpotGameBanner );
		IMobileSdkAdsUnityPlugin.registerInline(imobilePubID  , imobileMediaID, imobileSpotPauseRect );
		IMobileSdkAdsUnityPlugin.registerInline(imobilePubID  , imobileMediaID, imobileSpotEndRect );

		// iMobileSdkAds:SDK開始
		IMobileSdkAdsUnityPlugin.start(imobileSpotPopUp);
		IMobileSdkAdsUnityPlugin.start(imobileSpotTitleBanner);
		IMobileSdkAdsUnityPlugin.start(imobileSpotSelectBanner);
		IMobileSdkAdsUnityPlugin.start(imobileSpotGameBanner);
		IMobileSdkAdsUnityPlugin.start(imobileSpotPauseRect);
		IMobileSdkAdsUnityPlugin.start(imobileSpotEndRect);

	}

	private void HideImobaAds()
	{
		// This runs whether or not a given banner was ever created, so ids still at 0 are passed
		// as they are.
		IMobileSdkAdsUnityPlugin.setVisibility (adViewIDTitleBanner,  false);
		IMobileSdkAdsUnityPlugin.setVisibility (adViewIDSelectBanner, false);
		IMobileSdkAdsUnityPlugin.setVisibility (adViewIDGameBanner,   false);
		IMobileSdkAdsUnityPlugin.setVisibility (adViewIDPauseRect,    false);
		IMobileSdkAdsUnityPlugin.setVisibility (adViewIDEndRect,      false);
	}

	// アイモバイルのポップアップ広告
	public void ShowImobaAdsPopUp()
	{
		// This logs from am before any guard, so it needs InitializeAd to have set am.
		Debug.Log("ShowImobaAdsPopUp:" + am.data.playCount + " rate:" + am.webConfig.launchPopUpRate );

		if( popupAdShown ){ // すでに表示済み
			return;
			}

		if( isAdsFree ){ // 広告なし
			return;
			}


		if( am.webConfig.isJP == false ){ // 日本向けではない
			return;
		}

		// The popup can first appear at play count 3, since the test is strictly less than.
		if( am.data.playCount < PopUpLowerStartCount ){ // 3回以内ならば
			return;
			}

		if( am.webConfig.launchPopUpRate == 0 ){ // 非表示設定
			return;
			}

		// With launchPopUpRate 2, play counts 4, 6, 8 and so on qualify; the zero check above
		// prevents a modulo by zero.
		if( ( am.data.playCount % am.webConfig.launchPopUpRate ) != 0 ){ // 出現回数では無い場合
			return;
			}

		Debug.Log("ShowImobaAdsPopUp Called");

		// 出現表示開始
		IMobileSdkAdsUnityPlugin.show(imobileSpotPopUp);
		// Set only after show is called, so a call rejected by any earlier check can succeed on a
		// later call.
		popupAdShown = true;
	}
	
	private void ShowImobaAdsTitleBanner()
	{
		if( isAdsFree ){ // 広告なし
			return;
		}

		if( IsAppSubmitVersion() ){ // AppStore Version
			return;
		}

		if( am.webConfig.isJP == false ){ // 日本向けではない
			return;
		}

		// On the first call the returned view id is stored; later calls only make that view
		// visible again, without creating another.
		if( adViewIDTitleBanner == 0 ){
			adViewIDTitleBanner = IMobileSdkAdsUnityPlugin.show(imobileSpotTitleBanner,IMobileSdkAdsUnityPlugin.AdType.Banner,
			                                                    IMobileSdkAdsUnityPlugin.AdAlignPosition.IMAD_ALIGN_CENTER,
			                                                    IMobileSdkAdsUnityPlugin.AdValignPosition.IMAD_VALIGN_BOTTOM);
		}
		else{
			IMobileSdkAdsUnityPlugin.setVisibility (adViewIDTitleBanner, true);
		}

	}

	private void ShowImobaAdsSelectBanner()
	{
		if( isAdsFree ){ // 広告なし
			return;
		}

		if( IsAppSubmitVersion() ){ // AppStore Version
			return;
		}

		if( am.webConfig.isJP == false ){ // 日本向けではない
			return;
		}

		if( adViewIDSelectBanner == 0 ){
			adViewIDSelectBanner = IMobileSdkAdsUnityPlugin.show(imobileSpotSelectBanner,IMobileSdkAdsUnityPlugin.AdType.Banner,
			                                                     IMobileSdkAdsUnityPlugin.AdAlignPosition.IMAD_ALIGN_CENTER,
			                                                     IMobileSdkAdsUnityPlugin.AdValignPosition.IMAD_VALIGN_BOTTOM);
		}
		else{
			IMobileSdkAdsUnityPlugin.setVisibility (adViewIDSelectBanner, true);
		}
	}

	/// <summary>
	/// Unlike the title and select banners, this one does not check IsAppSubmitVersion; it sits at
	/// the top to match the AdMob and Adfurikun game banners.
	/// </summary>
	private void ShowImobaAdsGameBanner()
	{
		if( isAdsFree ){ // 広告なし
			return;
			}

		if( am.webConfig.isJP == false ){ // 日本向けではない
			return;
		}

		if( adViewIDGameBanner == 0 ){
			adViewIDGameBanner = IMobileSdkAdsUnityPlugin.show(imobileSpotGameBanner,IMobileSdkAdsUnityPlugin.AdType.Banner,
			                                                   IMobileSdkAdsUnityPlugin.AdAlignPosition.IMAD_ALIGN_CENTER,
			                                                   IMobileSdkAdsUnityPlugin.AdValignPosition.IMAD_VALIGN_TOP);
		}
		else{
			IMobileSdkAdsUnityPlugin.setVisibility (adViewIDGameBanner, true);
		}
	}

	private void ShowImobaAdsPauseRect()
	{
		if( isAdsFree ){ // 広告なし
			return;
		}

		if( am.webConfig.isJP == false ){ // 日本向けではない
		   return;
	  }

		// The pause and end spots use the Rectangle type centred vertically, unlike the banner
		// spots.
		if( adViewIDPauseRect == 0 ){
			adViewIDPauseRect = IMobileSdkAdsUnityPlugin.show(imobileSpotPauseRect,IMobileSdkAdsUnityPlugin.AdType.Rectangle,
			                                                  IMobileSdkAdsUnityPlugin.AdAlignPosition.IMAD_ALIGN_CENTER,
			                                                  IMobileSdkAdsUnityPlugin.AdValignPosition.IMAD_VALIGN_MIDDLE);
		}
		else{
			IMobileSdkAdsUnityPlugin.setVisibility (adViewIDPauseRect, true);
		}
	}

	private void ShowImobaAdsEndRect()
	{
		if( isAdsFree ){ // 広告なし
			return;
		}

		if( am.webConfig.isJP == false ){ // 日本向けではない
			return;
		}

		if( adViewIDEndRect == 0 ){
			adViewIDEndRect = IMobileSdkAdsUnityPlugin.show(imobileSpotEndRect,IMobileSdkAdsUnityPlugin.AdType.Rectangle,
			                                                IMobileSdkAdsUnityPlugin.AdAlignPosition.IMAD_ALIGN_CENTER,
			                                                IMobileSdkAdsUnityPlugin.AdValignPosition.IMAD_VALIGN_MIDDLE);
		}
		else{
			IMobileSdkAdsUnityPlugin.setVisibility (adViewIDEndRect, true);
		}
	}

	//================================================
	// 広告表示制御
	//================================================
	public void HideAdAll()
	{
		// Before initialization the network objects are not set up, so hiding is skipped.
		if( initializedAd == false ){ // 初期化されていない
		   return;
		}
	
		HideImobaAds();
		HideAdfuriAds();
		HideNendAds();
		HideAdMobAds();
		HideAppBankAds();
	}

	public void ShowAdsTitle() // タイトル 上下
	{
		if( initializedAd == false ){ // 初期化されていない
			return;
		}

		if( isAdsFree ){ // 広告なし
			return;
		}

		// Clearing all networks first ensures only the banner chosen below is visible from this
		// screen.
		HideAdAll(); // 下位システムを消す

		Debug.Log("ShowAdsTitle()");

		// 上を表示
		ShowAdsAdfurikun( 0 );

		// [下]物により変える様子
		string[] sAdOrder = am.webConfig.GetAdOrderArray( "TITLE" );
		int iLoop = sAdOrder.Length;
		if( iLoop <= 0 )
			return;

		// Rotates through the list by play count: with a three-entry list and play count 7, index
		// 1 is used.
		int iCalcNext = (am.data.playCount) % iLoop;
		string sAdNW = sAdOrder[ iCalcNext ];
		Debug.Log("sAdNW:" + sAdNW);
		// Codes route to Nend (2), i-mobile (3), AppBank (5), AdMob (6) and Adfurikun slot 1 (9);
		// any other code falls back to AdMob.
		switch( sAdNW ){
			case "2": ShowNendAds( nendAdTitleBanner ); break; // Nend
			case "3": ShowImobaAdsTitleBanner(); break;
			case "5": ShowAppBankAds( appbankAdTitleBanner ); break; // AppBank
			case "6": ShowAdMobBanner( adMobBannerTitleFooter ); break; // Admob
			case "9": ShowAdsAdfurikun( 1 ); break; // Adfuri
			default : ShowAdMobBanner( adMobBannerTitleFooter ); break;
			}

	}

	public void ShowAdsSelect() // 選択
	{
		if( initializedAd == false ){ // 初期化されていない
			return;
		}

		if( isAdsFree ){ // 広告なし
			return;
		}

		HideAdAll(); // 下位システムを消す

		Debug.Log("ShowAdsSelect()");


		// [下]物により変える様子
		string[] sAdOrder = am.webConfig.GetAdOrderArray( "SELECT" );
		int iLoop = sAdOrder.Length;
		if( iLoop <= 0 )
			return;

		int iCalcNext = (am.data.playCount) % iLoop;
		string sAdNW = sAdOrder[ iCalcNext ];
		Debug.Log("sAdNW:" + sAdNW);
		// The same routing as the title footer, with Adfurikun using slot 2 for this screen.
		switch( sAdNW ){
			case "2": ShowNendAds( nendAdSelectBanner ); break; // Nend
			case "3": ShowImobaAdsSelectBanner(); break;
			case "5": ShowAppBankAds( appbankAdSelectBanner ); break; // AppBank
			case "6": ShowAdMobBanner( adMobBannerSelectFooter ); break; // Admob
			case "9": ShowAdsAdfurikun( 2 ); break; // Adfuri
			default : ShowAdMobBanner( adMobBannerSelectFooter ); break;
			}
	}

	public void ShowAdsGame() // ゲーム中
	{
		if( initializedAd == false ){ // 初期化されていない
			return;
		}

		if( isAdsFree ){ // 広告なし
			return;
		}

		HideAdAll(); // 下位システムを消す

		Debug.Log("ShowAdsGame()");

		// [下]物により変える様子
		string[] sAdOrder = am.webConfig.GetAdOrderArray( "GAME" );
		int iLoop = sAdOrder.Length;
		if( iLoop <= 0 )
			return;

		int iCalcNext = (am.data.playCount) % iLoop;
		string sAdNW = sAdOrder[ iCalcNext ];
		Debug.Log("sAdNW:" + sAdNW);
		// Reset before routing, so a value left by an earlier game screen cannot affect Pause or
		// End.
		isGameBannerAdmob = false; // ゲーム中でADMOBが出た場合の対応
		switch( sAdNW ){
			case "2": ShowNendAds( nendAdGameBanner ); break; // Nend
			case "3": ShowImobaAdsGameBanner(); break;
			case "5": ShowAppBankAds( appbankAdGameBanner ); break; // AppBank
			case "6": ShowAdMobBanner( adMobBannerGame ); isGameBannerAdmob = true; break; // Admob
			case "9": ShowAdsAdfurikun( 3 ); break; // Adfuri
			// Unlike Title and Select, unknown codes here fall back to Adfurikun rather than
			// AdMob.
			default : ShowAdsAdfurikun( 3 ); break;
			}

	}

	public void ShowAdsPause() // ポーズ
	{
		if( initializedAd == false ){ // 初期化されていない
			return;
		}

		if( isAdsFree ){ // 広告なし
			return;
		}

		// This does not call HideAdAll, so the game-screen banner can stay visible under the pause
		// rectangle.
		Debug.Log("ShowAdsPause()");

		// [下]物により変える様子
		string[] sAdOrder = am.webConfig.GetAdOrderArray( "PAUSE" );
		int iLoop = sAdOrder.Length;
		if( iLoop <= 0 )
			return;

		int iCalcNext = (am.data.playCount) % iLoop;
		string sAdNW = sAdOrder[ iCalcNext ];
		Debug.Log("sAdNW:" + sAdNW);
		switch( sAdNW ){
			case "2": ShowNendAds( nendAdPauseRect ); break; // Nend
			case "3": ShowImobaAdsPauseRect(); break;
			case "5": ShowAppBankAds( appbankAdPauseRect ); break; // AppBank
			// When the game banner came from AdMob, the AdMob rectangle is replaced by Adfurikun
			// slot 4; the default case does the same.
			case "6": if(isGameBannerAdmob == false)ShowAdMobBanner( adMobBannerPauseRect );else ShowAdsAdfurikun( 4 ); break; // Admob
			case "9": ShowAdsAdfurikun( 4 ); break; // Adfuri
			default : if(isGameBannerAdmob == false)ShowAdMobBanner( adMobBannerPauseRect );else ShowAdsAdfurikun( 4 ); break;
			}
	}

	public void ShowAdsEnd() // 終了
	{
		if( initializedAd == false ){ // 初期化されていない
			return;
		}

		if( isAdsFree ){ // 広告なし
			return;
		}

		// Like ShowAdsPause, this leaves current ads in place and relies on isGameBannerAdmob from
		// the last ShowAdsGame.
		Debug.Log("ShowAdsEnd()");

		// [下]物により変える様子
		string[] sAdOrder = am.webConfig.GetAdOrderArray( "END" );
		int iLoop = sAdOrder.Length;
		if( iLoop <= 0 )
			return;

		int iCalcNext = (am.data.playCount) % iLoop;
		string sAdNW = sAdOrder[ iCalcNext ];
		Debug.Log("sAdNW:" + sAdNW);
		switch( sAdNW ){
			case "2": ShowNendAds( nendAdEndRect ); break; // Nend
			case "3": ShowImobaAdsEndRect(); break;
			case "5": ShowAppBankAds( appbankAdEndRect ); break; // AppBank
			// When the game banner came from AdMob, Adfurikun slot 5 is used instead of the AdMob
			// end rectangle.
			case "6": if(isGameBannerAdmob == false)ShowAdMobBanner( adMobBannerEndRect );else ShowAdsAdfurikun( 5 ); break; // Admob
			case "9": ShowAdsAdfurikun( 5 ); break; // Adfuri
			default :
				{
				  if(isGameBannerAdmob == false) ShowAdMobBanner( adMobBannerEndRect );else ShowAdsAdfurikun( 5 );
				}
				break;
			}
	}

}
