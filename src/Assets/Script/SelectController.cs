/*
 * Runs the selection screen, switching between a pack list and a question thumbnail grid according
 * to AppManager's gamestate. The index-file callback builds the pack buttons. Opening an unlocked
 * pack, or starting the scene in QuestionSelect, starts the question load and fills the grid.
 * Update fades the grid and polls SetThumbnails until every thumbnail has its texture.
 * ThumbnailButtonList and the two flags link these paths, and OnClickPackSelect resets them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class SelectController : MonoBehaviour {

	public GameObject ButtonPrefab;

	public GameObject ThumbnailButtonPrefab;

	public Transform contentTrans;
	public Transform gridCotentTrans;
	public CanvasGroup GridCanvasGroup;
	public Text HintNumText;
	public Text ClearNumText;
	public Text LeaderboardText;
	public GameObject Dummy;
	public GameObject panelLoading;
	public GameObject prefabDummyPackComingSoon;
	public GameObject buttonMovieAd;
	public GameObject panelError;

	/// <summary>
	/// Entry i belongs to question i of the current pack, because buttons are added in question
	/// order.
	/// </summary>
	private List<ThumbnailButton> ThumbnailButtonList;
	private string isPackID;
	private int isPackNum;
	private int isPackQuestionCount;
	/// <summary>
	/// Set after the grid is built and cleared on going back; SetThumbnails needs it so it never
	/// indexes an empty list.
	/// </summary>
	private bool setThumbnailButtonflag;
	/// <summary>
	/// Set once every thumbnail has a texture, which ends the polling.
	/// </summary>
	private bool ThumbnailLoadflag;

	AppManager am;

	/// <summary>
	/// Time.deltaTime drives the fades in Update, so a zero time scale left by another scene would
	/// freeze them.
	/// </summary>
	void Awake () {
		// Awake
		Time.timeScale = 1.0f;
	}
	
	void Start () {
		am = AppManager.Instance;

		ThumbnailButtonList = new List<ThumbnailButton>();
		// The callback shows select-screen ads only if the state is still pack or question select
		// when the config arrives.
		am.LoadWebConfig( CallbackWebConfigLoaded );

		//Loading
		panelLoading.SetActive(false);

		if(am.gamestate == AppManager.GameState.PackSelect){

			StartCoroutine( AppManager.Instance.ConnectIndexFileLoad(CallbackIndexFileLoaded) );

		}
		if(am.gamestate == AppManager.GameState.QuestionSelect){
			
			StartCoroutine( AppManager.Instance.ConnectIndexFileLoad(CallbackIndexFileLoaded2Select) );

			GridCanvasGroup.alpha = 1.0f;
		}

		if( am.ads.IsHitTitleUnityAds(am.data.HintNum) ){
			buttonMovieAd.SetActive(true);
		}else{
			buttonMovieAd.SetActive(false);
		}

		ClearNumText.text = am.data.GetAllQuestionsClearNum().ToString();
		// Capped for display, so 150 hints shows as 99.
		int h = am.data.HintNum>99?99:am.data.HintNum;
		HintNumText.text = h.ToString();
		// With comma grouping, 12345 shows as 12,345.
		LeaderboardText.text = "" + am.data.GetAllQuestionsClearNum().ToString("#,0");

		AppManager.InterstitialAdflag = false;
	}
	
	void OnDestroy () {
		Debug.Log("OnDestroy");
	}
	
	// Update is called once per frame
	void Update () {
		if(am.gamestate == AppManager.GameState.PackSelect){

			// At 1.2 per second, a full fade takes about 0.83 s.
			if(0 < GridCanvasGroup.alpha){
				GridCanvasGroup.alpha -= Time.deltaTime * 1.2f; 
				if(GridCanvasGroup.alpha < 0){
					GridCanvasGroup.alpha = 0;
				}								
			}
			ClearNumText.text = am.data.GetAllQuestionsClearNum().ToString();
		}


		if(am.gamestate == AppManager.GameState.QuestionSelect){

			if(GridCanvasGroup.alpha < 1.0f){
				GridCanvasGroup.alpha += Time.deltaTime * 1.2f; 
				if(GridCanvasGroup.alpha > 1){
					GridCanvasGroup.alpha = 1;
				}								
			}
			SetThumbnails();
		}
	}

	void SetThumbnails(){
		if(ThumbnailLoadflag){
			return;
		}
		if(!setThumbnailButtonflag){
			return;
		}

		if(am.zipfileDownloading){
			panelLoading.SetActive(true);
		}
		
		int loadnum = 0;
		
		List<QuestionInfo> list = am.PackInfoList[isPackNum].QuestionInfoList;
		// The list is null until the question file is parsed, and the next frame retries.
		if(list == null){
			Debug.Log("test");
			return;
		}


		// Get Clear Data
		int[] clearflagArray = am.data.GetClearDataArray(isPackNum);
		// A flag of 1 shows the clear mark and 0 hides it.
		for (int i = 0; i < list.Count; i++) {

			if(clearflagArray[i] == 0){
				ThumbnailButtonList[i].ClearImage.SetActive(false);
			}
			if(clearflagArray[i] == 1){
				ThumbnailButtonList[i].ClearImage.SetActive(true);
			}

			// Only buttons textured on earlier frames are counted, so completion is seen one frame
			// after the last texture is set; an empty list keeps polling.
			if(ThumbnailButtonList[i].SetTextureflag){
				loadnum++;
			}else{
				if(list[i].Thumbnailtexture != null){
					Debug.Log("Thumbnail Set:"+i);
					ThumbnailButtonList[i].SetThumbnailTexture(list[i].Thumbnailtexture);
					ThumbnailButtonList[i].SetQuestionInfo(list[i]);
				}else{
					Debug.Log("Thumbnail Texture null");
				}
			}


			if(loadnum == list.Count){
				Debug.Log("Thumbnail Load End");
				ThumbnailLoadflag = true;
				panelLoading.SetActive(false);
			}
		}


	}
	/// <summary>
	/// Used when the scene starts in QuestionSelect: it builds the pack list for going back, then
	/// the grid for am.currentPackNum as a pack click would.
	/// </summary>
	void CallbackIndexFileLoaded2Select(){
		GridCanvasGroup.alpha = 1.0f;
		CallbackIndexFileLoaded();
		isPackID = am.PackInfoList[am.currentPackNum].isID;
		isPackNum = am.currentPackNum;
		isPackQuestionCount = am.PackInfoList[am.currentPackNum].isQuestionCount;

		StartCoroutine( AppManager.Instance.ConnectQuestionFileLoad(isPackID, am.PackInfoList[am.currentPackNum].isVersion) );

		for (int q=0; q<am.PackInfoList[am.currentPackNum].isQuestionCount; q++ ) {
			GameObject obj = Instantiate(ThumbnailButtonPrefab) as GameObject;
			obj.transform.localScale = Vector3.one;
			obj.GetComponent<RectTransform>().SetParent(gridCotentTrans, false);
			// SendMessage reaches SetNumText, labelling buttons from 1.
			obj.SendMessage("SetNumText", q+1);
			
			ThumbnailButtonList.Add(obj.GetComponent<ThumbnailButton>());
			
		}
		GridCanvasGroup.blocksRaycasts = true;
		am.gamestate = AppManager.GameState.QuestionSelect;
		
		setThumbnailButtonflag = true;
		
		// The dummy is the last grid child and is not in ThumbnailButtonList; it is destroyed with
		// the buttons on going back.
		GameObject objd = Instantiate(Dummy) as GameObject;
		objd.transform.localScale = Vector3.one;
		objd.GetComponent<RectTransform>().SetParent(gridCotentTrans, false);
	}

	/// <summary>
	/// Clear data is loaded first because the lock, count and clear marks all read it.
	/// </summary>
	void CallbackIndexFileLoaded(){

		// Load Clear Data
		am.data.LoadClearData();

		// Stays true only if every pack is fully cleared; it also stays true with no packs, hence
		// the count check below.
		bool pAllClear = true;
		List<PackInfo> pk = AppManager.Instance.PackInfoList;

		// Scroll ContentSize

		float size = 0f;


		// Pack Button Set
		for (int p=0; p<pk.Count; p++ ) {
			GameObject obj = Instantiate(ButtonPrefab) as GameObject;
			obj.GetComponentInChildren<RectTransform>().sizeDelta = new Vector2(800f, 250f);
			// Rows sit 300 apart starting at -80, so pack 2 sits at -680.
			obj.transform.localPosition = new Vector3(0, -80 - 300 * p, 0);
			obj.transform.localScale = Vector3.one;
			obj.GetComponent<RectTransform>().SetParent(contentTrans, false);
			
			PackButtonScript script = obj.GetComponent<PackButtonScript>();
			Button objButton = script.GetPackButton();
			
			// Per-iteration copies; otherwise the listener would see the loop variable's final
			// value.
			string isID = pk[p].isID;	// for closure
			int pNum = p;	// for closure
			int QuestionNum = pk[p].isQuestionCount;	// for closure
			// True shows the pack open with its name and a count like 7/20; false shows it locked
			// with the unlock requirement.
			bool packClearflag = am.data.CheckPackClear(pNum);
			pAllClear &= (am.data.GetPackClearCount(pNum)==pk[p].isQuestionCount);
			Debug.Log("test:"+packClearflag+":"+isID);

			if(packClearflag){
				script.SetClearNum( am.data.GetPackClearCount(pNum).ToString() + "/" + pk[p].isQuestionCount.ToString() );
				// The name follows the system language, but the lock text below follows am.isJp.
				string packname = Application.systemLanguage==SystemLanguage.Japanese? pk[p].isNameJp:pk[p].isNameEn;
				script.SetPackName( packname );
				script.SetLockImage(false);
				script.SetClearImage(am.data.GetPackClearCount(pNum)==pk[p].isQuestionCount?true:false);
			}else{
				string t = string.Empty;
				if(am.isJp){
					t = "個でロック解除";
				}else{
					t = " Stars to unlock";
				}
				script.SetLockText( am.data.GetUnlockQuestionsNum(pNum)+t );
				script.SetLockImage(true);
				script.SetClearImage(am.data.GetPackClearCount(pNum)==pk[p].isQuestionCount?true:false);
			}
			// Locked packs only play a cancel sound; open ones set up the grid as
			// CallbackIndexFileLoaded2Select does and enter QuestionSelect.
			objButton.onClick.AddListener(delegate
			                              {
				Debug.Log("Pack Selected "+isID);

				// Play SE
				if(packClearflag){
					SoundManager.Instance.PlaySE(Sounds.Open);
					am.currentPackNum = pNum;

					isPackID = isID;
					isPackNum = pNum;
					isPackQuestionCount = QuestionNum;

					StartCoroutine( AppManager.Instance.ConnectQuestionFileLoad(pk[pNum].isID, am.PackInfoList[am.currentPackNum].isVersion) );
					Debug.Log("LoadQuestionInfoVersion:" + am.PackInfoList[am.currentPackNum].isVersion);

					for (int q=0; q<QuestionNum; q++ ) {
						GameObject newobj = Instantiate(ThumbnailButtonPrefab) as GameObject;
						newobj.transform.localScale = Vector3.one;
						newobj.GetComponent<RectTransform>().SetParent(gridCotentTrans, false);
						ThumbnailButtonList.Add(newobj.GetComponent<ThumbnailButton>());
						newobj.SendMessage("SetNumText", q+1);

					}
					
					GameObject objd = Instantiate(Dummy) as GameObject;
					objd.transform.localScale = Vector3.one;
					objd.GetComponent<RectTransform>().SetParent(gridCotentTrans, false);
					
					GridCanvasGroup.blocksRaycasts = true;
					am.gamestate = AppManager.GameState.QuestionSelect;
					
					setThumbnailButtonflag = true;

				}else{
					SoundManager.Instance.PlaySE(Sounds.Cancel);
				}
			});
		}

		// Leaves two spare rows, so 3 packs give 80 + 300*5 + 100 = 1680.
		size = 80 + 300 * (pk.Count+2) + 100;
		contentTrans.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, size);

		if( 0<pk.Count && pAllClear){
			Debug.Log("All Cleared");

			GameObject obj = Instantiate(prefabDummyPackComingSoon) as GameObject;
			obj.GetComponentInChildren<RectTransform>().sizeDelta = new Vector2(800f, 250f);

			obj.transform.localPosition = new Vector3(0, -80 - 300 * pk.Count, 0);
			obj.transform.localScale = Vector3.one;
			obj.GetComponent<RectTransform>().SetParent(contentTrans, false);
		}
		// The error panel shows only when the index has no packs.
		panelError.SetActive(pk.Count==0);
	}
	
	void CallbackWebConfigLoaded(){
		Debug.Log("CallbackWebConfigLoaded (SelectController)");
		if(am.gamestate == AppManager.GameState.PackSelect || am.gamestate == AppManager.GameState.QuestionSelect){
			am.ads.ShowAdsSelect();
		}
	}

	/// <summary>
	/// From the grid it returns to the pack list; from the pack list it goes to the title scene.
	/// </summary>
	public void OnClickPackSelect()
	{
		if(am.gamestate == AppManager.GameState.QuestionSelect){
			SoundManager.Instance.PlaySE(Sounds.Cancel);
			am.gamestate = AppManager.GameState.PackSelect;
			setThumbnailButtonflag = false;
			ThumbnailLoadflag = false;
			GridCanvasGroup.blocksRaycasts = false;
			// Destroy is deferred to the end of the frame, so childCount stays fixed while this
			// loop indexes the children.
			ThumbnailButtonList.Clear();
			for (var i = 0; i < gridCotentTrans.childCount; ++i){
				Destroy(gridCotentTrans.GetChild(i).gameObject);
			}
		}else if(am.gamestate == AppManager.GameState.PackSelect){
			OnClickHome();
		}
	}

	public void OnClickHome()
	{
		SoundManager.Instance.PlaySE(Sounds.Cancel);
		Application.LoadLevel("Title");
	}

	
	public void OnClickLevelXX(){
		Application.LoadLevel("Game");
	}
	
	public void PushedLBButton(){
		SoundManager.Instance.PlaySE(Sounds.Open);
		am.ShowLeaderBoardUI ();
	}

	public void OnClickMovieAd(){

		SoundManager.Instance.PlaySE(Sounds.Open);
		// Five hints are added only when the ad plays to the end; the hint display and the ad
		// button are then updated.
		if(am.ads.IsReadyUnityAdRewarded()){
			am.ads.ShowUnityAdRewarded(delegate(UnityEngine.Advertisements.ShowResult result) {
				if (result == UnityEngine.Advertisements.ShowResult.Finished) {
					Debug.Log("rewarded");
					am.data.AddHint(5);

					int h = am.data.HintNum>99?99:am.data.HintNum;
					HintNumText.text = h.ToString();

					if(buttonMovieAd.activeSelf){
						buttonMovieAd.SetActive(false);
					}

				}
			});
		}else{
			Debug.Log("Unity Ad Reward is not ready");
		}
	}
}
