/*
 * Runs the title screen: it sets the Title state, loads the web config for title ads, shows the
 * sound toggle and capped hint count, and connects the game service when auto sign-in is stored.
 * Button handlers play a sound, then open scenes, pages, ads or the leaderboard. Alert sign-up is
 * a chain: the alert button ensures a stored ID and password, then its OK button registers a cloud
 * user, logs in and subscribes to a push topic. Success is saved so the chain is not repeated.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TitleController : MonoBehaviour {

	public Toggle toggleSound;

	public Text LeaderboardText;

	public GameObject Moviebutton;

	public Text HintText;
	
	public Image TitleImage;
	public Sprite EnglishTitle;

	AppManager am;

	public GameObject panelDialogAlert;
	
	public Text googleConnectText;

	KiiCorp.Cloud.Unity.KiiPushPlugin kiiPushPlugin = null;

	float intervalTime;
	int countTestModeChange;

	void Awake(){
	}

	/// <summary>
	/// Reads a status string: a first character of "1" means iPad, the second is a screen-scale
	/// digit and the rest is the app version, so "021.0" gives not iPad, scale 2, version 1.0.
	/// Shorter strings skip parsing, and ads are initialized either way.
	/// </summary>
	void CallbackNativeSystemCheck(string text){
		Debug.Log("Length:(" + text.Length + ") text:" + text);

		if(3 <= text.Length){
			am.isIPad = text.Substring(0,1) == "1"?true:false;
			am.screenScale = int.Parse(text.Substring(1,1));
			am.appVersion = text.Substring(2);

			Debug.Log(
				" isIPad:" + am.isIPad 
				+ " screenScale:" + am.screenScale 
				+ " appVersion:" + am.appVersion);

			am.isNativeCheckOK = true;
		}

		am.ads.InitializeAd();
	}

	void Start () {

		am = AppManager.Instance;
		am.gamestate = AppManager.GameState.Title;

		am.LoadWebConfig( CallbackWebConfigLoaded );

		// UI
		// Sound Setting
		toggleSound.isOn = (am.data.soundOff==0);

		// Adjust Language

		if (Application.systemLanguage != SystemLanguage.Japanese) {
			TitleImage.sprite = EnglishTitle;
		}

		// Native Connected
		am.isNativeCheckOK = true;
		// Passing an empty string skips the parsing, so this call only initializes ads.
		CallbackNativeSystemCheck (string.Empty);

		int h = am.data.HintNum>99?99:am.data.HintNum;
		HintText.text = h.ToString();

		if(am.data.iPlayInAuto != 0){
			am.ConnectGameService();
		}
	}

	void Update () {
	}

	void CallbackWebConfigLoaded(){
		Debug.Log("CallbackWebConfigLoaded (TitleController)");
		// Title ads show only if the screen is still the title when the config arrives.
		if(am.gamestate == AppManager.GameState.Title){
			am.ads.ShowAdsTitle();
			am.ads.ShowImobaAdsPopUp();
		}
	}

	public void OnClickPlay()
	{
		SoundManager.Instance.PlaySE(Sounds.Open);
		am.gamestate = AppManager.GameState.PackSelect;
		Application.LoadLevel("Select");
	}

	public void OnValueChangedSound(bool isOn){
		SoundManager.Instance.PlaySE(Sounds.Open);
		am.data.SetSound (isOn);
	}

	public void OnClickWasabi(){
		SoundManager.Instance.PlaySE(Sounds.Open);	// tmp
		am.GoWasabiHomepage ();
	}

	public void OnClickMoreWasabi(){
		SoundManager.Instance.PlaySE(Sounds.Open);	// tmp
		am.GoWasabiAppListPage ();
	}
	
	public void PushedLBButton(){
		SoundManager.Instance.PlaySE(Sounds.Open);
		am.ShowLeaderBoardUI ();
	}

	public void TestAdMobInterstitial(){
		am.ads.RequestAdMobInterstitial ();
		am.ads.ShowAdMobInterstitial ();
	}

	public void PushedTitleForTestMode(){
		countTestModeChange++;
		// The eleventh tap turns on test mode, resets the count and reloads the config.
		if(10 < countTestModeChange){
			am.webConfig.isTestMode = true;
			Debug.Log("TestMode");
			countTestModeChange=0;
			SoundManager.Instance.PlaySE(Sounds.Cancel);
			am.LoadWebConfigReloadForTest(CallbackWebConfigLoaded);
		}
	}

	public void PushedAlertButton(){
		SoundManager.Instance.PlaySE(Sounds.Open);
		GUIDialog dialog = panelDialogAlert.GetComponent<GUIDialog>();
		dialog.ShowDialog();

		CreateUserID ();
	}

	public void PushedGoogleButton(){
		am.SignInOrOutGameService ();
	}

	// Kii Cloud
	void CreateUserID(){
		// Runs only while no ID is stored; the ID is a fresh GUID string.
		if(am.data.userID == string.Empty){
			System.Guid guid = System.Guid.NewGuid();
			string guidStr = guid.ToString();
			byte[] randBytes = new byte[4];
			new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(randBytes);
			// Gives a zero-padded four-digit password, so a value of 42 becomes 0042.
			int randNum = (int)(System.BitConverter.ToUInt32(randBytes, 0) % 10000);
			string randNumStr = randNum.ToString("0000");

			Debug.Log("userIDTmp:"+guidStr);

			am.data.SetUserIDPW(guidStr, randNumStr);
		}
	}

	void CreateKiiUser(){

		KiiCorp.Cloud.Storage.KiiUser.Builder builder = KiiCorp.Cloud.Storage.KiiUser.BuilderWithName( am.data.userID );
		KiiCorp.Cloud.Storage.KiiUser user = builder.Build();
		
		// Login follows whether or not registration reports an error.
		user.Register ( am.data.userPW, (KiiCorp.Cloud.Storage.KiiUser registeredUser, System.Exception e) => {
			LoginKiiUser();
		});
	}

	void LoginKiiUser(){

		// If a user is already logged in, it goes straight to subscribing.
		if(KiiCorp.Cloud.Storage.KiiUser.CurrentUser != null){
			Debug.Log("LoginKiiUser already login");
			RegisterPush();
			return;
		}

		KiiCorp.Cloud.Storage.KiiUser.LogIn( am.data.userID, am.data.userPW, (KiiCorp.Cloud.Storage.KiiUser user, System.Exception e) => {
			if (e != null) {
				Debug.Log("KiiUser.LogIn:error:" + e.ToString());
				return;
			} else {
				Debug.Log("AccessToken:(after)" + (string.IsNullOrEmpty(KiiCorp.Cloud.Storage.KiiUser.AccessToken) ? "none" : "set"));
				RegisterPush();
			}
		});
	}

	void SubscribePushTopic(){
		// Non-zero means the user is already subscribed.
		if(am.data.subscrAlert != 0){		// Use Int for cross-platform
			return;
		}

		string topicName = "SendingAlert";

		KiiCorp.Cloud.Storage.KiiTopic topic = KiiCorp.Cloud.Storage.Kii.Topic(topicName);
		KiiCorp.Cloud.Storage.KiiUser user = KiiCorp.Cloud.Storage.KiiUser.CurrentUser;
		KiiCorp.Cloud.Storage.KiiPushSubscription sub = user.PushSubscription;
		
		sub.Subscribe(topic, (KiiCorp.Cloud.Storage.KiiSubscribable target, System.Exception e) => {
			if(e!=null){
				Debug.Log("sub.Subscribe:error:" + e.ToString());
			}else{
				// Saved only on success, so a failed subscription can be retried with the OK
				// button.
				am.data.SetSubscrAlert();
				Debug.Log("Subscribed");
			}
		});


	}

	/// <summary>
	/// Relies on PushedAlertButton having stored the ID and password first.
	/// </summary>
	public void PushedOKButtonAlertDialog(){
		if(am.data.subscrAlert != 0){		// Use Int for cross-platform
			return;
		}

		Debug.Log("AccessToken:(before)" + (string.IsNullOrEmpty(KiiCorp.Cloud.Storage.KiiUser.AccessToken) ? "none" : "set"));

		CreateKiiUser();
	}

	void RegisterPush(){
		SubscribePushTopic();
	}

}
