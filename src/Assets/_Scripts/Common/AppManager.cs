/*
 * Acts as the scene-persistent hub that holds the app's shared state and loads its content from a
 * local cache or the server. Awake discards duplicates tagged AppManager, keeps the survivor
 * across scene loads, and takes WebConfig, Ads and Data from the same GameObject, so those
 * components must sit on it. Content loads in a chain of coroutines: ConnectIndexFileLoad fills
 * PackInfoList from an index file, ConnectQuestionFileLoad attaches a question list to the
 * matching pack and starts one thumbnail load per question, and LoadThumbImage writes each texture
 * back into those QuestionInfo entries. Each loader checks Application.temporaryCachePath first;
 * on a miss it downloads from URLbase and writes the bytes into the cache. The game-service and
 * share methods wrap plugin calls and record the sign-in state in Data.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class AppManager : MonoBehaviour
{
    /// <summary>
    /// URLまとめ
    /// </summary>
    /// 
    private const string WasabiHpJP = "http://company-jp.example/";
    private const string WasabiHpEN = "http://company-en.example/";

    private const string WasabiAppListJP = "http://company-jp.example/work/";
    private const string WasabiAppListEN = "http://company-en.example/";

    /// <summary>
    /// This is the only board ReportScoreToGameService submits to.
    /// </summary>
    private const string LeaderboardID = "LeaderboardID";

    /// <summary>
    /// Awake never assigns this field; it is filled lazily by the first Instance lookup.
    /// </summary>
    private static AppManager instance;
    public bool isIPad = false;

    public enum GameState
    {
        Title,
        PackSelect,
        QuestionSelect,
        GameLoading,
        GameReady,
        Playing,
        Pause,
        GameEnd
    }
    public GameState gamestate;

    //IndexFileが変更された場合はここのバージョンも上げる
    private readonly string FileIndex = "Index_V"; //ここは端末側のIndexFileの名前
    /// <summary>
    /// This is the base of every download. When the AHA_URLBASE environment variable is set it
    /// overrides the default. Pack IDs and file names are appended with no separator, so the value
    /// has to end with a slash.
    /// </summary>
    private readonly string URLbase = System.Environment.GetEnvironmentVariable("AHA_URLBASE") ?? "http://content-server.example/aha/";

    public QuestionInfo currentQuestionInfo;
    public int currentPackNum;
    public int currentQuestionInfoNum;

    public static bool InterstitialAdflag;

    public WebConfig webConfig { get; private set; }

    public Ads ads { get; private set; }

    public Data data { get; private set; } // データインスタンス取得　AppManager.instance.data.***

    public bool isNativeCheckOK { get; set; }

    public string appVersion { get; set; }

    public int screenScale = 1;

    /// <summary>
    /// Created empty in Awake and filled by ConnectIndexFileLoad with unique IDs.
    /// Data.SetClearListfromString sizes its clear arrays by index from this list, so the order
    /// here also sets the order of Data.ClearDataList.
    /// </summary>
    public List<PackInfo> PackInfoList { get; private set; }

    /// <summary>
    /// Set once in Awake from the system language. It picks the localized built-in tutorial
    /// textures in LoadGameImage.
    /// </summary>
    public bool isJp { get; private set; }

    public static bool isSocialSuccess { get; set; } // ソーシャルログイン状態を管理する ( trueならログインしている。 )

    #region mono

    /// <summary>
    /// FindObjectOfType runs only while the field is null. If no AppManager exists, the error is
    /// logged and callers receive null.
    /// </summary>
    public static AppManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (AppManager)FindObjectOfType(typeof(AppManager));
                if (instance == null)
                {
                    Debug.LogError("AppManager Instance Error");
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Data.LoadData must run here, before Start reads data.soundOff. A duplicate returns before
    /// GetComponent, so its data stays null, and OnDestroy checks for exactly that.
    /// </summary>
    public void Awake()
    {
        Debug.Log("Awake AppManager");


        //二重起動の禁止
        GameObject[] EntityObjects = GameObject.FindGameObjectsWithTag("AppManager");
        if (EntityObjects.Length > 1)
        {
            Destroy(this.gameObject);
            Debug.Log("AppManager already exists");
            return;
        }
        DontDestroyOnLoad(this.gameObject);

        PackInfoList = new List<PackInfo>();

        webConfig = GetComponent<WebConfig>();

        ads = GetComponent<Ads>();

        data = GetComponent<Data>();
        data.LoadData();//ローカルデータのロード
        // The bonus check compares today with the saved LastLoginDate. Its result is only logged
        // here, and OnDestroy later overwrites that date.
        if (data.CheckLoginBonus())
        {
            Debug.Log("Login Bonus !");
        }

        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            isJp = true;
        }
        else
        {
            isJp = false;
        }
    }

    private void Start()
    {
        Debug.Log("Start AppManager");


        // A stored soundOff of 0 means sound is on, so the value is inverted into an on flag.
        bool onoff = (data.soundOff == 0) ? true : false;

        SoundManager.Instance.ChangeSoundOnOff(onoff);

    }

    /// <summary>
    /// The current time is saved as the last login, so the next launch's bonus check compares
    /// against this session.
    /// </summary>
    private void OnDestroy()
    {
        if (data != null)
        {
            data.SaveLastLoginDate();
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
    }

    #endregion mono


    #region GamerService

    /// <summary>
    /// This guard keeps the connect and disconnect handlers from being subscribed twice. Only a
    /// sign-out in SignInOrOutGameService resets it.
    /// </summary>
    private bool isCalledConnectingGameService = false;
    public void ConnectGameService()
    {
        if (isCalledConnectingGameService)
        {
            return;
        }

        isCalledConnectingGameService = true;
        SA_Singleton<UM_GameServiceManager>.instance.Connect();
        Debug.Log("Connecting To Game Service");

        //Subscribing for required events
        UM_GameServiceManager.OnPlayerConnected += OnPlayerConnectedGameService;
        UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnectedGameService;
        // If the service is already CONNECTED when this runs, the handler is called directly, so
        // SetPlayInAuto(true) still happens.
        if (SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            OnPlayerConnectedGameService();
        }
    }

    /// <summary>
    /// Toggles between sign-in and sign-out. Sign-out unsubscribes both handlers and clears the
    /// guard, so a later sign-in connects and subscribes again; it also stores auto sign-in as off.
    /// </summary>
    public void SignInOrOutGameService()
    {
        if (SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            //Sign Out
            SA_Singleton<UM_GameServiceManager>.instance.Disconnect();
            UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnectedGameService;
            UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnectedGameService;
            isCalledConnectingGameService = false;
            data.SetPlayInAuto(false);
        }
        else
        {
            //Sign In
            ConnectGameService();
        }
    }

    private void OnPlayerConnectedGameService()
    {
        Debug.Log("Player Connected Game Service");
        data.SetPlayInAuto(true);
    }
    private void OnPlayerDisconnectedGameService()
    {
        Debug.Log("OnPlayerDisconnectedGameService");
    }


    public void ShowLeaderBoardUI()
    {
        Debug.Log("ShowLeaderBoardsUI");

        if (SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            SA_Singleton<UM_GameServiceManager>.instance.ShowLeaderBoardsUI();
        }
        else
        {
            Debug.Log("Not Connected");
        }
    }

    /// <summary>
    /// When the service is not connected, the score is only logged and not kept for later.
    /// </summary>
    public void ReportScoreToGameService(int bestScore)
    {
        Debug.Log("SubmitScore:" + bestScore.ToString());

        if (SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            SA_Singleton<UM_GameServiceManager>.instance.SubmitScore(LeaderboardID, bestScore);
        }
        else
        {
            Debug.Log("Not Connected");
        }
    }


    #endregion GamerService

    #region WebConnecting

    /// <summary>
    /// IndexFileをロードする
    /// </summary>
	public IEnumerator ConnectIndexFileLoad(System.Action callback)
	{
        
        // Coroutine that builds PackInfoList from the index file. The cache file name carries
        // WebConfig.isLatestIndexFileVersion; for example, version 3 gives Index_V3.txt, so
        // raising the version forces a fresh download. Any non-empty text is written back to the
        // cache and then parsed.
        string IndexFileName = FileIndex + WebConfig.isLatestIndexFileVersion.ToString() + ".txt";

		//キャッシュパス
		string LocalCachePath = Application.temporaryCachePath + "/" + IndexFileName;

		// An empty string marks failure: after a download error it stays empty, so nothing is
		// cached or parsed.
		string LocalIndexText = string.Empty;

		//キャッシュファイルが存在するかチェック
		if (File.Exists(LocalCachePath))
		{

			Debug.Log("IndexFile Load from Cache ");

			//ロードする
			LocalIndexText = File.ReadAllText(LocalCachePath);

		}
		//キャッシュファイルが無い場合はデフォルトサーバーにアクセス
		else
		{
			//RequestURL
            string sURL = URLbase + FileIndex + WebConfig.isLatestIndexFileVersion.ToString() + ".txt";
	
			//セッション生成WWW
			WWW www = new WWW(sURL);
			
			//レスポンス待ち
			yield return www;

			//エラーチェック
			if (www.error != null)
			{
				Debug.Log("ConnectIndexFile Error:" + www.error);
			}
			else
			{
				LocalIndexText = www.text;
			}
			
		}

		//nullチェック
		if (!LocalIndexText.Equals(string.Empty))
		{
			//ローカルにキャッシュ
			File.WriteAllText(LocalCachePath, LocalIndexText);
			
			//IndexFileの分割
			string[] LineData = LocalIndexText.Split('\n');
			
			// Lines are split on '\n' and fields on ','. A line needs at least five fields, and
			// fields 3 and 4 must parse as integers. Shorter lines, such as the empty piece after
			// a trailing newline, are skipped.
			for (int i = 0; i < LineData.Length; i++)
			{
				string[] Items = LineData[i].Split(',');
				
				//データの数だけ
				if (Items.Length >= 5)
				{
                    PackInfo info = new PackInfo(Items[0], Items[1], Items[2], int.Parse(Items[3]), int.Parse(Items[4]));

					//リストに無いIDだったら追加する
					int ct = 0;
					// This is a linear duplicate check on isID, so the first entry with an ID
					// wins. Running the coroutine again leaves existing packs untouched and only
					// appends new IDs.
					for (int j = 0; j < PackInfoList.Count; j++)
					{
						if (PackInfoList[j].isID == info.isID)
						{
							ct++;
						}
					}
					if (ct == 0)
					{
						PackInfoList.Add(info);
					}
					
				}
			}
			
		}

        // The callback runs on every path, including a failed download, so the caller continues
        // with whatever PackInfoList already holds.
        callback.Invoke();

    }

    /// <summary>
    /// Set true when ConnectQuestionFileLoad starts a thumbnail zip download and false when that
    /// coroutine ends. The thumbnail coroutines it starts are not awaited, so false does not mean
    /// the thumbnails are loaded. One flag is shared by all packs.
    /// </summary>
    public bool zipfileDownloading = false;

    /// <summary>
    /// 品物ごとのQuestionfileのロード
    /// </summary>
    public IEnumerator ConnectQuestionFileLoad(string ID, int isVersion)
	{
		
		//問題リスト
		List<QuestionInfo> questionList = new List<QuestionInfo>();
		
		// Example: ID "001" with version 2 gives the cache path <cache>/001/_2.txt and the URL
		// URLbase + "001/_2.txt".
		string QuestionFileName = "_" + isVersion + ".txt";
		
		string LocalCachePath = Application.temporaryCachePath + "/" + ID + "/" + QuestionFileName;
		
		string LocalQuestionText = string.Empty;

		if (File.Exists(LocalCachePath))
		{
			Debug.Log("Questionfile  Load from Cache  ver." + isVersion);
			
			//ロードする
			LocalQuestionText = File.ReadAllText(LocalCachePath);
			
		}
		//キャッシュファイルが無い場合はデフォルトサーバーにアクセス
		else
		{
			//RequestURL
			string sURL = URLbase + ID + "/" + QuestionFileName;
				
			Debug.Log(sURL);

			//セッション生成WWW
			WWW www = new WWW(sURL);
			
			//レスポンス待ち
			yield return www;
			
			//エラーチェック
			if (www.error != null)
			{
				Debug.Log("ConnectIndexFile Error:" + www.error);
			}
			else
			{
				LocalQuestionText = www.text;
			}

			
		}


		//nullチェック
		if (!LocalQuestionText.Equals(string.Empty))
		{
			//QuestionFileの分割
			string[] LineData = LocalQuestionText.Split('\n');
			
			// On the first download the pack folder does not exist yet, so it is created before
			// the text is written.
			if(!Directory.Exists(Path.GetDirectoryName(LocalCachePath)))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(LocalCachePath));
			}
			File.WriteAllText(LocalCachePath, LocalQuestionText);				
			
			for (int i = 0; i < LineData.Length; i++)
			{
				// A question line needs at least seven fields. Field 2 and fields 3 to 6 must be
				// integers; fields 3 to 6 become the Rect's x, y, width and height. The thumbnail
				// starts as null and is filled later by LoadThumbImage.
				string[] Items = LineData[i].Split(',');
			
				//データの数だけ
				if (Items.Length > 6)
				{
					Rect rect = new Rect(int.Parse(Items[3]), int.Parse(Items[4]), int.Parse(Items[5]), int.Parse(Items[6]));
					
					QuestionInfo info = new QuestionInfo(
						ID,
						Items[0],
						Items[1],
						int.Parse(Items[2]),
						null,
						rect
						);
					
					Debug.Log(info.isID + ":" + info.isName + ":" + info.isPackID);

					questionList.Add(info);
					
				}
			}
		}
		

		//サムネイルローカルパス
		string unzipPath = Application.temporaryCachePath + "/" + ID + "/tex/thumb.zip";

		Debug.Log("unzipPath:" + unzipPath);
		
		//サムネイルURL
		string url = URLbase + ID + "/tex/thumb.zip";
		
		Debug.Log("url:" + url);
		
		//サムネイルフォルダが作られているか
		// 無かったら全部落としてきてunzip
		
		if (!Directory.Exists(Path.GetDirectoryName(unzipPath)))
		{
			Debug.Log("Zip File Load from Web");

            zipfileDownloading = true;

            WWW www = new WWW(url);
                
            yield return www;

            if(!www.isDone)
			{
				//この時点でisdoneになっていなかった場合は取得できていないとみなす
			}
            else if (www.error == null)
            {
                byte[] results = www.bytes;

                //フォルダ作る
                if (!Directory.Exists(Path.GetDirectoryName(unzipPath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(unzipPath));
                    Debug.Log("Create Directory:" + Path.GetDirectoryName(unzipPath));
                }

                //落としてきたzipファイルをローカルディレクトリに保存
                File.WriteAllBytes(unzipPath, results);

                //ローカルに保存したzipファイルをunzipする
                Debug.Log("UnZip from Web");
                // Extracts into the same tex folder that LoadThumbImage checks. Entries whose
                // names match TH_<id>_<version>.jpg are then served from the cache instead of
                // downloaded.
                ZipUtil.Unzip(unzipPath, Path.GetDirectoryName(unzipPath));

            }
            else
            {
                Debug.Log(www.error);
            }

            www.Dispose();

        }

		//PackInfoListに追加
		for (int i = 0; i < PackInfoList.Count; i++)
		{
			// Only the first pack with this ID receives the list, because of the break.
			// SetQuestionInfoList replaces the pack's earlier questions.
			if (PackInfoList[i].isID.Equals(ID))
			{
				PackInfoList[i].SetQuestionInfoList(questionList);
				Debug.Log("SetQuestionList");			
				
				for (int k = 0; k < PackInfoList[i].QuestionInfoList.Count; k++)
				{
                    List<QuestionInfo> TmpInfo = PackInfoList[i].QuestionInfoList;
                    
					// One independent coroutine per question. They start after the zip step, so
					// the unzipped files are already on disk for their cache checks.
					StartCoroutine(LoadThumbImage(
                        ID,
                        TmpInfo[k].isID,
                        TmpInfo[k].isVersion
                        ));
                    
				}
				break;
			}
		}

        // The flag is cleared even when no pack matched or the download failed.
        zipfileDownloading = false;

    }

    /// <summary>
    /// ローカルキャッシュファイルのパスを作成する
    /// </summary>
    private string MakeLocalCachePath(string filePath, string fileName)
    {
        // キャッシュディレクトリ取得
        string cacheDirPath = Application.temporaryCachePath;
        // Cache内のファイルのパス
        string localPath = filePath.StartsWith("/") ? cacheDirPath + filePath : cacheDirPath + "/" + filePath;
        localPath = localPath.EndsWith("/") ? localPath + fileName : localPath + "/" + fileName;

        // 既にファイルがCacheにあった場合
        if (Directory.Exists(localPath))
        {
            return localPath;
        }

        // フォルダ階層分ループさせて既存のフォルダにファイルが無い場合フォルダを作る
        StringBuilder cacheKey = new StringBuilder(cacheDirPath);
        string[] filePaths = filePath.Split('/');

        for (int i = 0; i < filePaths.Length; i++)
        {
            cacheKey.Append("/");
            cacheKey.Append(filePaths[i]);
            if (!Directory.Exists(cacheKey.ToString()))
            {
                Debug.Log(cacheKey.ToString());
                Directory.CreateDirectory(cacheKey.ToString());
            }
        }

        return localPath;
    }

    /// <summary>
    /// サムネイル取得
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="FileName"></param>
    /// <returns></returns>
    public IEnumerator LoadThumbImage(string PackID, string ID, int Version)
	{

        //ファイルネームを作る
        string FileName = "TH_" + ID + "_" + Version.ToString() + ".jpg";

        //キャッシュパス
        string LocalCachePath = Application.temporaryCachePath + "/" + PackID + "/tex/" + FileName;

        // Builds the file name TH_<ID>_<Version>.jpg; for example, ID 5 with version 2 gives
        // TH_5_2.jpg. The texture starts empty and LoadImage resizes it to the decoded image. If
        // the download fails, the blank texture is still assigned below.
        Texture2D tx = new Texture2D(0, 0, TextureFormat.RGB24, false);

        if (File.Exists(LocalCachePath))
        {
            tx.LoadImage(File.ReadAllBytes(LocalCachePath));
            Debug.Log("ThumbImage Load from Cache :" + LocalCachePath);
        }
        else
        {
            //RequestURL
            string URL = URLbase + PackID + "/tex/" + FileName;
            Debug.Log("URL:" + URL);

            // セッション生成WWW
            WWW www = new WWW(URL);

            //レスポンス待ち
            yield return www;

            //エラーチェック
            if (www.error == null)
            {

                //取得したイメージデータをByte[]に
                byte[] byteImg = www.bytes;

                if (!Directory.Exists(Path.GetDirectoryName(LocalCachePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LocalCachePath));
                }
                File.WriteAllBytes(LocalCachePath, byteImg);

                //Byte[]をTexture2Dに変換する
                tx.LoadImage(byteImg);
            }
            else
            {
                Debug.Log(www.error);
            }
            www.Dispose();
        }

        //PackInfoListに追加
        for (int i = 0; i < PackInfoList.Count; i++)
        {
            // The loop does not stop at the first match: every pack with PackID and every question
            // with ID gets the same texture instance. The previous thumbnail is destroyed before
            // it is replaced, so reloads do not leave textures behind.
            if (PackInfoList[i].isID.Equals(PackID))
            {
                List<QuestionInfo> questionInfoList = PackInfoList[i].QuestionInfoList;

                for (int k = 0; k < questionInfoList.Count; k++)
                {
                    if(questionInfoList[k].isID.Equals(ID))
                    {
                        Destroy(questionInfoList[k].Thumbnailtexture);
                        questionInfoList[k].SetThumbnail(tx);
                    }
                }
            }
        }

    }

    /// <summary>
    /// 汎用サムネイル取得
    /// </summary>
    /// <param name="PackID"></param>
    /// <param name="FileName"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public IEnumerator LoadThumbImage(string PackID, string FileName, System.Action<Texture2D> callback)
    {

        //キャッシュパス
        string LocalCachePath = Application.temporaryCachePath + "/" + PackID + "/tex/" + FileName;

        // Every branch hands a texture to the callback, including a blank one after a download
        // error. This method keeps no reference to it, so the receiver decides its lifetime.
        Texture2D tx = new Texture2D(0, 0, TextureFormat.RGB24, false);

        if (File.Exists(LocalCachePath))
        {
            tx.LoadImage(File.ReadAllBytes(LocalCachePath));
            Debug.Log("ThumbImage Load from Cache :" + LocalCachePath);
            callback(tx);
        }
        else
        {
            //RequestURL
            string URL = URLbase + PackID + "/tex/" + FileName;
            Debug.Log("URL:" + URL);

            // セッション生成WWW
            WWW www = new WWW(URL);

            //レスポンス待ち
            yield return www;

            //エラーチェック
            if (www.error == null)
            {

                //取得したイメージデータをByte[]に
                byte[] byteImg = www.bytes;

                if (!Directory.Exists(Path.GetDirectoryName(LocalCachePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LocalCachePath));
                }
                File.WriteAllBytes(LocalCachePath, byteImg);

                //Byte[]をTexture2Dに変換する
                tx.LoadImage(byteImg);
                callback(tx);
            }
            else
            {
                Debug.Log(www.error);
                callback(tx);
            }
            www.Dispose();
        }
    }

    public IEnumerator LoadGameImage(string PackID, string FileName, System.Action<Texture2D> callback)
    {
        // The start time is used to hold downloaded images until at least one second has passed
        // since the call.
        float starttime = Time.time;

        //キャッシュパス
        string LocalCachePath = Application.temporaryCachePath + "/" + PackID + "/tex/" + FileName;

        //チュートリアル一枚目の画像だったら起動時間誤魔化しのために起動時からキャッシュにあった。
        if(PackID.Equals("001") && FileName.IndexOf("BG_01") >= 0)
        {
           
            // Uses the same 0.4 s delay as the cache branch below. Resources.Load cast with as
            // yields null if the asset is missing, and that null goes to the callback.
            yield return new WaitForSeconds(0.4f);

            Debug.Log("Tutorial BG Texture Load");
            if (isJp)
            {
                callback(Resources.Load("BG_01_jp") as Texture2D);
            }
            else
            {
                callback(Resources.Load("BG_01_en") as Texture2D);
            }
            yield break;
        }
        else if (PackID.Equals("001") && FileName.IndexOf("CH_01") >= 0)
        {

            yield return new WaitForSeconds(0.4f);

            Debug.Log("Tutorial CH Texture Load");
            if (isJp)
            {
                callback(Resources.Load("CH_01_jp") as Texture2D);
            }
            else
            {
                callback(Resources.Load("CH_01_en") as Texture2D);
            }
            yield break;
        }


        Texture2D tx = new Texture2D(0, 0, TextureFormat.RGB24, false);

        if (File.Exists(LocalCachePath))
        {
            // A cache hit always waits 0.4 s before decoding.
            yield return new WaitForSeconds(0.4f);

            tx.LoadImage(File.ReadAllBytes(LocalCachePath));
            Debug.Log("GameImage Load from Cache :" + LocalCachePath);
            callback(tx);
        }
        else
        {
            //RequestURL
            string URL = URLbase + PackID + "/tex/" + FileName;
            Debug.Log("URL:" + URL);

            // セッション生成WWW
            WWW www = new WWW(URL);

            //レスポンス待ち
            yield return www;

            //エラーチェック
            if (www.error == null)
            {

                //取得したイメージデータをByte[]に
                byte[] byteImg = www.bytes;

                //Directoryが無ければ作る
                if (!Directory.Exists(Path.GetDirectoryName(LocalCachePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LocalCachePath));
                }
                File.WriteAllBytes(LocalCachePath, byteImg);

                //Byte[]をTexture2Dに変換する
                tx.LoadImage(byteImg);

                //1秒未満だったら待たせる
                if (Time.time - starttime < 1f)
                {
                    //1秒未満ならね　足りない分を失くして
                    float sa = 1f - (Time.time - starttime);

                    Debug.Log("WaitTime :" + sa);

                    // Example: a download that finishes at 0.3 s gives sa = 0.7, so the callback
                    // fires at about 1.0 s. Slower downloads skip the wait, and the error branch
                    // is not padded.
                    yield return new WaitForSeconds(sa);
                }

                callback(tx);
            }
            else
            {
                Debug.Log(www.error);
                callback(tx);
            }
            www.Dispose();
        }

    }

    /// <summary>
    /// When the config is already loaded the callback runs synchronously; otherwise it runs when
    /// ConnectConfigFile finishes, as a coroutine on this object.
    /// </summary>
    public void LoadWebConfig(System.Action callback)
    {
        if (webConfig.loaded)
        {
            callback();
        }
        else
        {
            StartCoroutine(webConfig.ConnectConfigFile(callback));
        }

    }

    public void LoadWebConfigReloadForTest(System.Action callback)
    {
        // Clearing the loaded flag first makes the config download run again even after a
        // successful load.
        webConfig.SetLoadedFlagOff();
        StartCoroutine(webConfig.ConnectConfigFile(callback));
    }
    

    #endregion WebConnecting



    /// <summary>
    /// //App一覧ページを開く
    /// </summary>
    #region LinkAndShare

    public void GoWasabiHomepage()
    {
        Application.OpenURL(
          webConfig.isJP
            ? WasabiHpJP
            : WasabiHpEN
        );
    }

    public void GoWasabiAppListPage()
    {
        Application.OpenURL(
            webConfig.isJP
            ? WasabiAppListJP
            : WasabiAppListEN
         );
    }

    // 「Twitter」でシェア
    public void ShareTwitter(string message, Texture2D texture, System.Action<ISN_Result> callbackPostResult)
    {

        // On Android a share intent opens, with the image attached when one is given.
        // callbackPostResult is used only on iOS, and other platforms do nothing.
        if (Application.platform == RuntimePlatform.Android)
        {

            if (texture != null)
            {
                AndroidSocialGate.StartShareIntent("Share", message, texture, "twi");
            }
            else
            {
                AndroidSocialGate.StartShareIntent("Share", message, "twi");
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // This is an assignment, not +=, so it replaces any earlier handler, and the result
            // reaches only the latest caller.
            IOSSocialManager.instance.OnTwitterPostResult = callbackPostResult;

            IOSSocialManager.instance.TwitterPost(message, texture);
        }
    }

    // 「Facebook」でシェア
    public void ShareFacebook(string message, Texture2D texture, System.Action<ISN_Result> callbackPostResult)
    {

        // Follows the same platform split as ShareTwitter, with a different Android target string.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (texture != null)
            {
                AndroidSocialGate.StartShareIntent("Share", message, texture, "facebook.katana");
            }
            else
            {
                AndroidSocialGate.StartShareIntent("Share", message, "facebook.katana");
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // This assignment likewise replaces the previous result handler.
            IOSSocialManager.instance.OnFacebookPostResult = callbackPostResult;

            IOSSocialManager.instance.FacebookPost(message, texture);
        }
    }

  
    #endregion LinkAndShare

}
