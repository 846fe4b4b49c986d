/*
 * Runs one timed question round. It loads the question's two images, shows them once both arrive,
 * fades the change image in while a slider counts down, and ends on timeout, a miss tap or an
 * answer tap. Control runs through the shared AppManager.gamestate: Start sets GameLoading,
 * SetPanel moves it to GameReady once both load callbacks have fired, Update then sets Playing and
 * starts the timer, and taps set GameEnd or Pause. A clear records progress and reloads the Game
 * scene with the next uncleared question, stored on AppManager so it survives the reload.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class GameController : MonoBehaviour {

	public Image BGImage;
	public Image ChangeImage;
	public RectTransform answerButton;
	public GameObject panelPause;
	public GameObject panelGameEnd;
	public GameObject panelReady;
	public CanvasGroup ReadyCanvasGroup;
	public GameObject panelLoad;
	public GameObject panelClear;
	public GameObject AnsImage;
	public GameObject MissImage;

	public Image ClearExitButtonImage = null;


	/// <summary>
	/// Countdown length in seconds and also the slider's maximum, so the slider value is the number
	/// of seconds left.
	/// </summary>
	public int ThinkingTime;
	/// <summary>
	/// Multiplier on the change image's fade rate; at 1, alpha climbs from 0 to 1 in 5 seconds of
	/// fading.
	/// </summary>
	public float ChangeSpeed;

	public Slider TimeSlider;
	public Image panelReadyImage;



	public Material SliderMaterial;


	public RectTransform TopMask;
	public RectTransform BottomMask;
	public RectTransform LeftMask;
	public RectTransform RightMask;

	public GameObject HintPanel = null;
	public Text HintNumText;
	public Text QuestionNumText;
	public Text ClearHintNumText;

	public GameObject SharePanel;

	private float loadtime;
	private float panelReadyAlpha = 1.0f;
	/// <summary>
	/// Margin in the 1080x1620 mask layout units; SetHintPanel leaves half of it (250) open on each
	/// side of the answer rectangle.
	/// </summary>
	private int HintSizePixel = 500;
	private bool GameOverflag;

	private QuestionInfo currentQuestionInfo;

	private bool Clearflag;

	/// <summary>
	/// Opacity of ChangeImage; it is 0 on each scene load and rises, capped at 1, only inside
	/// CalcuTime's fade window.
	/// </summary>
	private float ChangeImageAlpha;
	private AppManager am;

	private int score ;


	/// <summary>
	/// Saved by OnClickPause and restored by OnClickResume.
	/// </summary>
	private AppManager.GameState gamestateBeforePause;

	bool isHitInterstitialAd;
	bool isAdMobInterstitial;

	/// <summary>
	/// Set by the two image-load callbacks from Start; SetPanel leaves GameLoading only after both
	/// are true, whichever finishes first.
	/// </summary>
	bool BGLoad = false;
	bool ChangeLoad = false;


	// Use this for initialization
	void Start () {

		am = AppManager.Instance;
		am.gamestate = AppManager.GameState.GameLoading;

		//プレイ回数
		am.data.CountUpPlayCount();


		// Web情報からの設定値取得開始
		am.LoadWebConfig (CallbackWebConfigLoaded);


		// The question was put on AppManager before this scene loaded, for example by GameLoad
		// after the previous clear.
		currentQuestionInfo = am.currentQuestionInfo;

		// The countdown reads scaled Time.time, so the scale must be back at 1 after any earlier
		// pause.
		Time.timeScale = 1.0f;
		panelPause.SetActive (false);
		panelGameEnd.SetActive (false);





		SliderMaterial.color = new Color (0.0f, 1.0f, 0.0f);

		ChangeImage.color = new Color (1.0f, 1.0f, 1.0f, ChangeImageAlpha);
		Debug.Log("currentQuestionInfoisVersion:" + currentQuestionInfo.isVersion);


		// Destroys the background and change textures of every question in the pack except the
		// current one and question 0, keeping memory limited to the images in use.
		for(int i = 0; i < am.PackInfoList[am.currentPackNum].QuestionInfoList.Count;i++)
		{
			if (i != am.currentQuestionInfoNum)
			{
				if (i != 0) {
					Destroy (am.PackInfoList[am.currentPackNum].QuestionInfoList[i].BGtexture);
					Destroy (am.PackInfoList[am.currentPackNum].QuestionInfoList[i].Changetexture);
				}
			}
		}

		
		// File names join the question ID and version: ID "3" with version 2 gives "BG_3_2.jpg"
		// and "CH_3_2.png".
		StartCoroutine (am.LoadGameImage (currentQuestionInfo.isPackID, "BG_" + currentQuestionInfo.isID + "_" + currentQuestionInfo.isVersion + ".jpg", (Texture2D tex) => {
            currentQuestionInfo.SetBGtexture(tex);
			BGLoad = true;
        }));


		StartCoroutine (am.LoadGameImage (currentQuestionInfo.isPackID, "CH_" + currentQuestionInfo.isID + "_" + currentQuestionInfo.isVersion + ".png", (Texture2D tex) => {
            currentQuestionInfo.SetChangetexture(tex);
			ChangeLoad = true;
        }));
		

		// The hint window is computed now from the answer rectangle but stays hidden until
		// OnClickHintButton.
		SetHintPanel(currentQuestionInfo.rectPos);

		HintPanel.SetActive (false);

		
		// The text shows at most 99 even if more hints are stored; every refresh of HintNumText
		// applies the same cap.
		int hintNum = am.data.HintNum;
		int hintNumMax = 99;

		if (hintNum > hintNumMax)
			hintNum = hintNumMax;

		HintNumText.text = hintNum.ToString ();


		SharePanel.SetActive (false);

		QuestionNumText.text ="#"+  (AppManager.Instance.currentQuestionInfoNum + 1).ToString ();


		// OnClickAnswerButton sets this flag before the reload, so the interstitial check runs
		// only in the scene that follows a clear, and resetting the flag keeps it to once.
		if (AppManager.InterstitialAdflag)
		{
			// インタースティシャル広告の表示
			if (am.ads.IsHitGameEndInterstitialDisplay() && am.ads.isInterstitialAdReady)
			{
				am.ads.ShowAdMobInterstitial();
			}
			AppManager.InterstitialAdflag = false;
		}




	}

	// Update is called once per frame
	void Update () {

		// SetPanel runs first so that, in the same frame it switches GameLoading to GameReady, the
		// check below moves on to Playing and starts the timer.
		SetPanel ();

		if (am.gamestate == AppManager.GameState.GameReady) {

			am.gamestate = AppManager.GameState.Playing;
			GameInit ();
		}


		if (am.gamestate == AppManager.GameState.Playing) {
			CalcuTime ();

		}

		if (am.gamestate == AppManager.GameState.Pause) {


		}



		if (am.gamestate == AppManager.GameState.GameEnd) {

		}







	}


	/// <summary>
	/// Call only after both textures are loaded. Sprites cover the whole texture with a bottom-left
	/// pivot, and rectPos.y is negated, so a larger rectPos.y places the answer button lower.
	/// </summary>
	void SetStage(){




		Texture2D BGtex = currentQuestionInfo.BGtexture;

		Sprite BGsprite = Sprite.Create(BGtex,new Rect(0,0,BGtex.width,BGtex.height),new Vector2(0,0));

		BGImage.overrideSprite = BGsprite;



		Texture2D Changetex = currentQuestionInfo.Changetexture;

		Sprite Changesprite = Sprite.Create(Changetex,new Rect(0,0,Changetex.width,Changetex.height),new Vector2(0,0));

		ChangeImage.overrideSprite = Changesprite;

		answerButton.localPosition = new Vector3 (currentQuestionInfo.rectPos.x, -currentQuestionInfo.rectPos.y, 0);
		answerButton.sizeDelta = new Vector2 (currentQuestionInfo.rectPos.width, currentQuestionInfo.rectPos.height);
	}


	public void SetQuestionInfo(QuestionInfo info)
	{
		currentQuestionInfo = info;
	}




	/// <summary>
	/// After 1 second, lowers alpha every 0.1 seconds by half the last frame's deltaTime, so the
	/// fade length depends on frame rate: at 60 fps each step is about 0.0083 and the fade takes
	/// about 12 seconds.
	/// </summary>
	IEnumerator FadeoutReadyPanel(){
		
		yield return new WaitForSeconds (1.0f);

		while(true){

			ReadyCanvasGroup.alpha = panelReadyAlpha;
			panelReadyAlpha -= Time.deltaTime/2f;
			yield return new WaitForSeconds (0.1f);


			if (panelReadyAlpha < 0){
				
				am.gamestate = AppManager.GameState.Playing;
				GameInit ();
				break;
			}
		}

	}




	/// <summary>
	/// Refills the slider and records the start time that CalcuTime subtracts from Time.time.
	/// </summary>
	void GameInit(){

		TimeSlider.maxValue = ThinkingTime;
		TimeSlider.value = ThinkingTime;
		loadtime = Time.time;
	}




	/// <summary>
	/// Clamps the answer point so the open window stays inside the 1080x1620 layout (x within
	/// 250..830, y within 250..1370), then picks a random point between the clamped bounds.
	/// Example: rect.x = 100 gives maxX = 350 and minX = -150, raised to 250, so x falls between
	/// 250 and 350.
	/// </summary>
	void SetHintPanel(Rect rect){

		float maxX,minX,maxY,minY;

		maxX = rect.x+HintSizePixel/2;
		minX = rect.x-HintSizePixel/2;
		

		if (maxX < 0 + HintSizePixel/2) {
			maxX = 0 + HintSizePixel/2;
		}
		if (maxX > 1080 - HintSizePixel/2) {
			maxX = 1080 - HintSizePixel/2;
		}


		if (minX > 1080 - HintSizePixel/2) {
			minX = 1080 - HintSizePixel/2;

		}
		if (minX < 0 + HintSizePixel/2) {

			minX = 0 + HintSizePixel/2;
		}



		maxY = rect.y + HintSizePixel/2;
		minY = rect.y - HintSizePixel/2;



		if (maxY < 0 + HintSizePixel/2)
			maxY = 0 + HintSizePixel/2;
		

		if (maxY > 1620 - HintSizePixel/2)
			maxY = 1620 - HintSizePixel/2;


		if (minY > 1620 - HintSizePixel/2)
			minY = 1620 - HintSizePixel/2;


		if (minY < 0 + HintSizePixel/2)
			minY = 0 + HintSizePixel/2;


		Debug.Log ("X  " + maxX + ":" + minX);
		Debug.Log ("Y  " + maxY + ":" + minY);


		// Rect is a struct, so these changes affect only this local copy, not
		// currentQuestionInfo.rectPos.
		rect.x = UnityEngine.Random.Range (maxX, minX);
		rect.y = UnityEngine.Random.Range (maxY, minY);
		

		int intx1 = (int )rect.x;
		int inty1 = (int )rect.y;
		int intx2 = (int )rect.width;
		int inty2 = (int )rect.height;



		// The four masks cover everything outside the window. Example: y = 300 and height 100 give
		// a top mask of 50, a bottom mask of 1620 - 650 = 970, and side masks 600 tall starting 50
		// down.
		TopMask.sizeDelta = new Vector2 (1080, inty1 - HintSizePixel / 2);

		BottomMask.sizeDelta = new Vector2 (1080, 1620 - (inty1 + inty2 + HintSizePixel / 2));


		LeftMask.anchoredPosition = new Vector2 (0, -TopMask.sizeDelta.y);
		LeftMask.sizeDelta = new Vector2 (intx1 - HintSizePixel/2, 1620 - (TopMask.sizeDelta.y + BottomMask.sizeDelta.y));

		RightMask.anchoredPosition = new Vector2 (0, -TopMask.sizeDelta.y);
		RightMask.sizeDelta = new Vector2 (1080 - (intx1 + intx2 + HintSizePixel/2), 1620 - (TopMask.sizeDelta.y + BottomMask.sizeDelta.y));

	}



	/// <summary>
	/// Remaining time is ThinkingTime minus the seconds since GameInit. The timer does nothing
	/// after a clear, and while MissImage is showing.
	/// </summary>
	void CalcuTime(){

		if (!Clearflag) {
			if (MissImage.activeSelf) {
				return;
			}

			float time = ThinkingTime - (Time.time - loadtime);

			// Fades while between 13% and 80% of the time has passed. With ThinkingTime 30, that
			// is while the remaining time is between 26.1 and 6. The slider turns yellow while
			// fading and red once alpha reaches 1.
			if (ThinkingTime - (ThinkingTime * 0.13f) > time && ThinkingTime * 0.2f < time) {
				ChangeImageAlpha += Time.deltaTime / 5.0f * ChangeSpeed;

				if (ChangeImageAlpha > 1.0f){
					ChangeImageAlpha = 1.0f;
					SliderMaterial.color = Color.red;
                }
				else
				{
					SliderMaterial.color = Color.yellow;
				}


				ChangeImage.color = new Color(1.0f,1.0f,1.0f, ChangeImageAlpha);
			}
			// Timeout sets GameEnd, so Update stops calling CalcuTime from the next frame on.
			if (time < 0) {
				time = 0;
				
				ShowGameOver (true);

			}
			TimeSlider.value = time;
		}

	}



	/// <summary>
	/// Maps the game state to panel visibility. Because the GameReady check follows the GameLoading
	/// one, a switch made here is shown in the same call.
	/// </summary>
	void SetPanel(){


		if (am.gamestate == AppManager.GameState.GameLoading )
        {

			setGameObjectActive (panelLoad, true);



			if ( BGLoad && ChangeLoad ){
				SetStage ();
				am.gamestate = AppManager.GameState.GameReady;
			}




			setGameObjectActive (panelClear, false);
		}

		if (am.gamestate == AppManager.GameState.GameReady)
        {
			setGameObjectActive (panelReady, true);
			setGameObjectActive (panelGameEnd, false);
			setGameObjectActive (AnsImage, false);
			setGameObjectActive (panelLoad, false);
			setGameObjectActive (panelClear, false);

        }

		if (am.gamestate == AppManager.GameState.Playing) {

			setGameObjectActive (panelReady, false);
		}

		if (am.gamestate == AppManager.GameState.Pause) {

			setGameObjectActive (panelPause, true);
		}

		if (am.gamestate == AppManager.GameState.GameEnd) {

			setGameObjectActive (panelGameEnd, true);


		}
	}


	/// <summary>
	/// SetActive is called only when the state actually changes.
	/// </summary>
	void setGameObjectActive(GameObject g,bool active){

		if (active) {
			if (!g.activeSelf) {
				g.SetActive (active);
			}

		} else {
			if (g.activeSelf) {
				g.SetActive (active);
			}
		}

	}



	/// <summary>
	/// Acts only if the round is still loading, ready or playing when the web config arrives; it
	/// shows the game ads and requests the interstitial in advance when one is due.
	/// </summary>
	void CallbackWebConfigLoaded(){
		Debug.Log("CallbackWebConfigLoaded (GameController)");

		if (am.gamestate == AppManager.GameState.GameLoading ||
			am.gamestate == AppManager.GameState.GameReady ||
			am.gamestate == AppManager.GameState.Playing) {
			am.ads.ShowAdsGame();


			// インタースティシャルキャッシュ
			if (am.ads.IsHitGameEndInterstitialDisplay() )
			{
				isHitInterstitialAd = true;

				isAdMobInterstitial = am.ads.IsAdMobInterstitial();

				if (isAdMobInterstitial)
				{
					am.ads.RequestAdMobInterstitial();
				}
			}

		}
	}




	/// <summary>
	/// Setting GameEnd stops the timer and shows panelGameEnd on the next SetPanel; se is true for
	/// a timeout and false for a miss, and decides whether GameOver plays the extra sound.
	/// </summary>
	void ShowGameOver( bool se){
		am.gamestate = AppManager.GameState.GameEnd;

		StartCoroutine (GameOver(se));
		SoundManager.Instance.PlaySE (Sounds.GameOver);
	}

	/// <summary>
	/// Records the clear and reports the total, waits, then looks for an uncleared entry (value 0),
	/// first from the current index to the end, then from 0 through the current index. Example: 10
	/// questions, current 7, entries 2 and 8 uncleared: 8 is loaded; with only 2 uncleared, 2 is
	/// loaded.
	/// </summary>
	IEnumerator GameLoad(float waitTime){

		bool Ret = am.data.SetClearData (am.currentPackNum, am.currentQuestionInfoNum);


		int clearNum =  am.data.GetAllQuestionsClearNum();

		Debug.Log( "SendScore:" + clearNum);

		am.ReportScoreToGameService(clearNum);

		yield return new WaitForSeconds(waitTime);

		int[] packData = am.data.ClearDataList[am.currentPackNum];

		for (int i = am.currentQuestionInfoNum; i < packData.Length; i++) {

			Debug.Log ("test:"+i + "Clear :" + packData [i] );

			if (packData [i] == 0) {

				Debug.Log ("Load1");

				am.currentQuestionInfo = null; 
				// The choice is stored on AppManager before LoadLevel, because the reloaded
				// scene's Start reads it from there.
				am.currentQuestionInfo = am.PackInfoList [am.currentPackNum].QuestionInfoList [i];
				am.currentQuestionInfoNum = i;
				Application.LoadLevel ("Game");
				yield break;

			}

		}


		for (int i = 0; i < am.currentQuestionInfoNum + 1 ; i++) {

			Debug.Log ("test:"+ i + "Clear :" + packData [i] );

			if (packData [i] == 0) {

				Debug.Log ("Load2");


				am.currentQuestionInfo = null;
				am.currentQuestionInfo = am.PackInfoList [am.currentPackNum].QuestionInfoList [i];
				am.currentQuestionInfoNum = i;
				Application.LoadLevel ("Game");
				yield break;

			}

		}


		// Reached only when no entry is 0. A true Ret plays the all-clear sound, awards hints and
		// shows panelClear; otherwise the next index loads, wrapping to 0 after the last.
		if ( Ret == true ) {
			SoundManager.Instance.PlaySE (Sounds.GameClearAll);

			AddHintNum ();
			panelClear.SetActive (true);

        }
		else {
			int i = am.currentQuestionInfoNum;
			i++;

			if (i < am.PackInfoList [am.currentPackNum].QuestionInfoList.Count) {
				
				am.currentQuestionInfo = null; 
				am.currentQuestionInfo = am.PackInfoList [am.currentPackNum].QuestionInfoList [i];
				am.currentQuestionInfoNum = i;
				Application.LoadLevel ("Game");

			}
			else {

				i = 0;
                
				am.currentQuestionInfo = null; 
				am.currentQuestionInfo = am.PackInfoList [am.currentPackNum].QuestionInfoList [i];
				am.currentQuestionInfoNum = i;

				Application.LoadLevel ("Game");


			}

		}

	}


	/// <summary>
	/// Awards 5 hints only on Android and iPhone; other platforms just refresh the capped counter.
	/// </summary>
	void AddHintNum(){

		if (Application.platform == RuntimePlatform.Android) {

			am.data.AddHint (5);

			ClearHintNumText.text = "5";
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer) {

			am.data.AddHint (5);

			ClearHintNumText.text = "5";

		}

		int hintNum = am.data.HintNum;
		int hintNumMax = 99;

		if (hintNum > hintNumMax)
			hintNum = hintNumMax;

		HintNumText.text = hintNum.ToString ();
		
	}





	/// <summary>
	/// Needs at least one hint and a hidden panel, so repeated taps use only one hint per round.
	/// </summary>
	public void OnClickHintButton(){
		if (am.data.HintNum > 0 && (HintPanel.activeSelf == false)) {
			
			SoundManager.Instance.PlaySE (Sounds.HintUse);

			HintPanel.SetActive (true);

			am.data.UseHint ();

			HintNumText.text = am.data.HintNum.ToString ();
		}
	}




	public void OnClick2SelectButton(){

		SoundManager.Instance.PlaySE (Sounds.Cancel);

		Time.timeScale = 1.0f;
		am.gamestate = AppManager.GameState.QuestionSelect;
		Application.LoadLevel ("Select");


	}



	/// <summary>
	/// Ignored after a clear. The active MissImage also freezes CalcuTime.
	/// </summary>
	public void OnClickMissButton(){

		if (Clearflag) {
			return;
		}

		Vector3 pos = Input.mousePosition;

		MissImage.GetComponent<RectTransform> ().position = pos;
		MissImage.SetActive (true);

		ShowGameOver (false);
		Debug.Log ("Miss !");
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so this delay does not elapse while the game is paused.
	/// </summary>
	IEnumerator GameOver (bool se) {

		yield return new WaitForSeconds(0.8f);

		am.ads.ShowAdsEnd();

		if (se) {
			SoundManager.Instance.PlaySE (Sounds.DialogCancel);

		}

	}



	/// <summary>
	/// Clearflag makes only the first tap count; it also stops the timer and makes later miss taps
	/// do nothing. The next question loads after 2 seconds.
	/// </summary>
	public void OnClickAnswerButton(){

		if (!Clearflag) {
			Clearflag = true;

			Vector3 pos = Input.mousePosition;

			AnsImage.GetComponent<RectTransform> ().position = pos;
			setGameObjectActive (AnsImage, true);

			AnsImage.GetComponent<Animator> ().SetTrigger ("AnsTrigger");

			StartCoroutine (GameLoad (2.0f));

			SoundManager.Instance.PlaySE (Sounds.GameClear);

			AppManager.InterstitialAdflag = true;
		}

		Debug.Log ("Clear !");
	}



	/// <summary>
	/// With timeScale 0, scaled Time.time stops, so the countdown does not advance while paused.
	/// </summary>
	public void OnClickPause(){

		SoundManager.Instance.PlaySE (Sounds.Open);

		Time.timeScale = 0.0f;
		panelPause.SetActive (true);

		gamestateBeforePause = am.gamestate;

		am.gamestate = AppManager.GameState.Pause;

		am.ads.ShowAdsPause();
	}



	public void OnClickResume(){

		SoundManager.Instance.PlaySE (Sounds.Open);

		Time.timeScale = 1.0f;
		panelPause.SetActive (false);

		// Returns to the state saved at pause, such as Playing or GameEnd.
		am.gamestate = gamestateBeforePause;
	
		am.ads.ShowAdsGame();

	}




	public void OnClickExit(){

		SoundManager.Instance.PlaySE (Sounds.Cancel);

		Time.timeScale = 1.0f;
		am.gamestate = AppManager.GameState.QuestionSelect;
		Application.LoadLevel ("Select");
	}




	/// <summary>
	/// Reloading the scene runs Start again, which reloads the images and restarts the round from
	/// GameLoading.
	/// </summary>
	public void OnClickRetry(){

		SoundManager.Instance.PlaySE (Sounds.Open);

		SliderMaterial.color = new Color (0.0f, 1.0f, 0.0f);
		GameInit ();
		panelReadyAlpha = 1.0f;
		ChangeImageAlpha = 0f;
		Application.LoadLevel ("Game");
	}


	public void OnClickTwitterShare () {

		SoundManager.Instance.PlaySE (Sounds.Open);


		string shareMessage = string.Empty;
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			shareMessage = am.webConfig.shareFormat + am.webConfig.shareURL;
		}else {
			shareMessage = am.webConfig.shareFormat + am.webConfig.shareURL;
		}

		// On success, iPhone adds 5 hints and records the share; on all platforms the counter is
		// refreshed with the 99 cap and the share panel is hidden.
		am.ShareTwitter(shareMessage , null , delegate(ISN_Result result) {


			if(result.IsSucceeded) {

				if (Application.platform == RuntimePlatform.IPhonePlayer) {
					am.data.AddHint (5);
					ClearHintNumText.text = "10";

					am.data.SetShareDone();


				}
				int hintNum = am.data.HintNum;
				int hintNumMax = 99;

				if (hintNum > hintNumMax)
					hintNum = hintNumMax;

				HintNumText.text = hintNum.ToString ();

				SharePanel.SetActive (false);
			}
		});


	}



	public void OnClickFaceBookShare () {

		SoundManager.Instance.PlaySE (Sounds.Open);

		string shareMessage = string.Empty;
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			shareMessage = am.webConfig.shareFormat + am.webConfig.shareURL;
		}else {
			shareMessage = am.webConfig.shareFormat + am.webConfig.shareURL;
		}

		am.ShareFacebook (shareMessage, null, delegate(ISN_Result result) {

			if(result.IsSucceeded) {
				if (Application.platform == RuntimePlatform.IPhonePlayer) {
					am.data.AddHint (5);
					ClearHintNumText.text = "10";

					am.data.SetShareDone();


				}


				int hintNum = am.data.HintNum;
				int hintNumMax = 99;

				if (hintNum > hintNumMax)
					hintNum = hintNumMax;

				HintNumText.text = hintNum.ToString ();

				SharePanel.SetActive(false);
			}
		});


	}




}
