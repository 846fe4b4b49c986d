/*
 * Keeps the player's saved state in PlayerPrefs. The properties have private setters, so every
 * change goes through a method that writes its group of keys back at once. AppManager.Awake calls
 * LoadData; a missing saved-marker means first run, which writes the defaults. Clear progress is
 * one int array per pack, with a 0/1 flag per question, stored as comma-separated values joined by
 * '|'. LoadClearData rebuilds that list against AppManager.PackInfoList, so it has to run after
 * the packs are loaded. Pack unlocking depends on the share of cleared questions in the earlier
 * packs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class Data : MonoBehaviour
{
    /// <summary>
    /// These are the PlayerPrefs keys. Changing any value orphans whatever is already stored under
    /// the old key.
    /// </summary>
    private const string KeyDataSaved = "BBxWLrBY";
    private const string KeySubscrAlert = "xrn5eejp";
    private const string KeySoundOff = "FKnUwNFS";
    private const string KeyPlayCount = "DabbYPmy";
    private const string KeyUserID = "JuA72RdZ";
    private const string KeyUserPW = "5T3JU9JJ";
    private const string KeyScoreBest = "iVpHGCbE";
    private const string KeyClearData = "dsD88Gga";
    private const string KeyHintNum = "no43aB33";
    private const string KeyLastLoginDate = "ja67JSsss";
    private const string KeyShareDone = "Kie83hufd";
    private const string KeyPlayInAuto = "dueHheod7";

    #region プロパティ

    public int subscrAlert { get; private set; }

    public int soundOff { get; private set; }

    public int playCount { get; private set; }

    public string userID { get; private set; }
    public string userPW { get; private set; }

    public int scoreBest { get; private set; }

    public int iShareDone { get; private set; }
    public int iPlayInAuto { get; private set; }


    #endregion プロパティ

    /// <summary>
    /// Entry i belongs to PackInfoList[i]. The list stays empty until LoadClearData runs, so the
    /// indexed getters below need it loaded first.
    /// </summary>
    public List<int[]> ClearDataList = new List<int[]>();

    #region LocalData

    public int HintNum { get; private set; }
    public DateTime LastLoginDate { get; private set; }

    /// <summary>
    /// 全セーブデータのロード
    /// </summary>
    public void LoadData()
    {

        //全データのロード
        int saved = PlayerPrefs.GetInt(KeyDataSaved, 0);

        //初ロードだったら全部初期化
        if (saved == 0)
        {
            Debug.Log("New Data");

            subscrAlert = 0;
            soundOff = 0;
            playCount = 0;
            userID = String.Empty;
            userPW = String.Empty;
            scoreBest = 0;
            iShareDone = 0;
            iPlayInAuto = 0;
            // A new player starts with 5 hints, while the fallback for an existing save without a
            // hint key is 3.
            HintNum = 5;
            LastLoginDate = System.DateTime.Now;
            SaveDataAll();
        }
        else
        {
            subscrAlert = PlayerPrefs.GetInt(KeySubscrAlert, 0);
            soundOff = PlayerPrefs.GetInt(KeySoundOff, 0);
            playCount = PlayerPrefs.GetInt(KeyPlayCount, 0);
            userID = PlayerPrefs.GetString(KeyUserID, String.Empty);
            userPW = PlayerPrefs.GetString(KeyUserPW, String.Empty);
            scoreBest = PlayerPrefs.GetInt(KeyScoreBest, 0);
            iShareDone = PlayerPrefs.GetInt(KeyShareDone, 0);
            iPlayInAuto = PlayerPrefs.GetInt(KeyPlayInAuto, 0);
            HintNum = PlayerPrefs.GetInt(KeyHintNum, 3);
            // Reads the sortable "s" format written by SaveGameData and SaveLastLoginDate. This
            // depends on that key having been written together with the saved marker.
            LastLoginDate = DateTime.Parse(PlayerPrefs.GetString(KeyLastLoginDate));
        }
    }

    private void SaveDataAll()
    {
        // The marker is set before the groups are written. On first run ClearDataList is still
        // empty, so the clear data is saved as an empty string.
        PlayerPrefs.SetInt(KeyDataSaved, 1);

        SaveNonCryptoData();
        SaveUserIDPWCrypto();
        SaveScoreCrypto();
        SaveGameData();

    }

    private void SaveNonCryptoData()
    {
        PlayerPrefs.SetInt(KeySubscrAlert, subscrAlert);
        PlayerPrefs.SetInt(KeySoundOff, soundOff);
        PlayerPrefs.SetInt(KeyPlayCount, playCount);
        PlayerPrefs.SetInt(KeyShareDone, iShareDone);
        PlayerPrefs.SetInt(KeyPlayInAuto, iPlayInAuto);
    }

    private void SaveUserIDPWCrypto()
    {
        PlayerPrefs.SetString(KeyUserID, userID);
        PlayerPrefs.SetString(KeyUserPW, userPW);
    }

    private void SaveScoreCrypto()
    {
    }

    private void SaveGameData()
    {
        PlayerPrefs.SetString(KeyClearData, GetClearDataString());
        PlayerPrefs.SetInt(KeyHintNum, HintNum);
        PlayerPrefs.SetString(KeyLastLoginDate, LastLoginDate.ToString("s"));
    }

    /// <summary>
    /// Example: [[1,0],[0,0,1]] becomes "1,0|0,0,1", and an empty list gives "".
    /// </summary>
    private string GetClearDataString()
    {
        string writedata = String.Empty;
        for (int i = 0; i < ClearDataList.Count; i++)
        {
            int[] data = ClearDataList[i];
            for (int k = 0; k < data.Length; k++)
            {
                writedata += data[k].ToString();
                if (k != data.Length - 1)
                {
                    writedata += ",";
                }
            }
            if (i != ClearDataList.Count - 1)
            {
                writedata += "|";
            }
        }
        Debug.Log("CleraDataString:" + writedata);
        return writedata;
    }

    /// <summary>
    /// Rebuilds ClearDataList from the saved string. An empty segment i becomes a zero array sized
    /// to pack i's question count. A filled segment is widened when the pack now has more
    /// questions: old flags are kept and the new slots are 0. Packs beyond the saved segments get
    /// zero arrays. Example: "1,1" with pack 0 now holding 3 questions gives [1,1,0]. With "" and
    /// two packs, Split returns one empty segment for pack 0, and the final loop adds pack 1.
    /// </summary>
    private void SetClearListfromString(string ClearDataString)
    {
        List<PackInfo> list = AppManager.Instance.PackInfoList;

        string[] pack = ClearDataString.Split('|');

        Debug.Log("------SetClearListfromString test:" + pack.Length + ":" + list.Count);

        for (int i = 0; i < pack.Length; i++)
        {
            string[] items = pack[i].Split(',');

            if (items == null || items.Length == 0 || items[0] == string.Empty)
            {
                Debug.Log("No Data b");
                if (i < list.Count)
                {
                    ClearDataList.Add(new int[list[i].isQuestionCount]);
                }
                else
                {
                    // An empty segment beyond the pack list adds nothing, while a filled one
                    // beyond it is still appended at its saved length.
                    Debug.Log("NG");
                }
            }
            else
            {
                Debug.Log("pack[i]:" + pack[i]);

                int[] clearData = new int[i < list.Count ? Math.Max(items.Length, list[i].isQuestionCount) : items.Length];

                for (int k = 0; k < items.Length; k++)
                {
                    clearData[k] = int.Parse(items[k]);
                }
                ClearDataList.Add(clearData);
            }
        }

        for (int k = pack.Length; k < list.Count; k++)
        {
            Debug.Log("No Data a");
            ClearDataList.Add(new int[list[k].isQuestionCount]);
        }
    }

    /// <summary>
    /// Reads PlayerPrefs directly instead of ClearDataList, so it works before the pack list is
    /// loaded. It counts the flags equal to 1 and returns 0 when nothing is saved.
    /// </summary>
    public int GetClearNumfromTitle()
    {
        string datas = PlayerPrefs.GetString(KeyClearData, string.Empty);

        if (datas.Length < 1)
        {
            return 0;
        }

        List<int[]> readClearDataList = new List<int[]>();

        string[] pack = datas.Split('|');
        for (int i = 0; i < pack.Length; i++)
        {
            string[] items = pack[i].Split(',');
            int[] clearData = new int[items.Length];
            for (int k = 0; k < items.Length; k++)
            {
                clearData[k] = int.Parse(items[k]);
            }
            readClearDataList.Add(clearData);
        }
        int clearNum = 0;

        for (int i = 0; i < readClearDataList.Count; i++)
        {
            for (int k = 0; k < readClearDataList[i].Length; k++)
            {
                if (readClearDataList[i][k] == 1)
                {
                    clearNum++;
                }
            }
        }
        return clearNum;
    }

    // ゲーム内で使用しているデータ
    public void LoadClearData()
    {
        ClearDataList.Clear(); // これをやっとかないとアップデートしたときに前のデータが残ってしまう。
        string datas = PlayerPrefs.GetString(KeyClearData, string.Empty);

        SetClearListfromString(datas);
        // Writes the widened form back right away, so the stored string matches the current pack
        // sizes.
        SaveGameData();
    }

    public bool CheckLoginBonus()
    {
        // Only the date parts are compared. A last login at 23:59 yesterday with the time now at
        // 00:01 counts as a new day.
        if (System.DateTime.Now.Date != LastLoginDate.Date)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void SaveLastLoginDate()
    {
        LastLoginDate = System.DateTime.Now;
        PlayerPrefs.SetString(KeyLastLoginDate, LastLoginDate.ToString("s"));
    }


    #endregion LocalData


    /// <summary>
    /// このパックのelementのクリアデータを返す
    /// </summary>
    /// <param name="currentPackInfoNum"></param>
    /// <returns></returns>
    public int[] GetClearDataArray(int currentPackInfoNum)
    {
        return ClearDataList[currentPackInfoNum];
    }

    /// <summary>
    /// Marks the question cleared and saves in both branches. It returns true only when this clear
    /// completes the pack, meaning all but one flag were already set and the current one was the
    /// unset one. Example: 4 questions, 3 cleared, current flag 0 gives true. Replaying an
    /// already-cleared question gives false.
    /// </summary>
    public bool SetClearData(int currentPackInfoNum, int currentQuestionInfoNum)
    {
        int[] clearData = ClearDataList[currentPackInfoNum];

        int clearsum = 0;

        for (int i = 0; i < clearData.Length; i++)
        {
            if (clearData[i] == 1)
            {
                clearsum += 1;
            }
        }
        if (clearsum == clearData.Length - 1 && clearData[currentQuestionInfoNum] == 0)
        {
            Debug.Log("1st Clear&Save");
            clearData[currentQuestionInfoNum] = 1;
            SaveGameData();
            return true;
        }
        else
        {
            Debug.Log("Clear Save");
            clearData[currentQuestionInfoNum] = 1;
            SaveGameData();
            return false;
        }
    }

    public int GetPackClearCount(int PackNum)
    {
        int[] clearData = ClearDataList[PackNum];
        int clearCount = 0;

        for (int i = 0; i < clearData.Length; i++)
        {
            if (clearData[i] == 1)
            {
                clearCount++;
            }
        }
        return clearCount;
    }

    public int GetAllQuestionsClearNum()
    {
        int AllQuestionNum = 0;

        for (int i = 0; i < ClearDataList.Count; i++)
        {
            int[] clearData = ClearDataList[i];
            for (int k = 0; k < clearData.Length; k++)
            {
                if (clearData[k] == 1)
                {
                    AllQuestionNum++;
                }
            }
        }
        return AllQuestionNum;
    }

    /// <summary>
    /// Returns 80 % of the question count of all packs before PackNum, truncated; for example, 7
    /// questions gives (int)5.6 = 5.
    /// </summary>
    public int GetUnlockQuestionsNum(int PackNum)
    {
        int questionNum = 0;
        for (int i = 0; i < PackNum; i++)
        {
            int[] clearData = ClearDataList[i];
            for (int k = 0; k < clearData.Length; k++)
            {
                questionNum++;
            }
        }
        return (int)(questionNum * 0.8f);
    }

    /// <summary>
    /// Pack 0 is always open. For any other pack, the clears in the earlier packs must reach the
    /// same truncated 80 % threshold; for example, 10 earlier questions need 8 clears.
    /// </summary>
    public bool CheckPackClear(int PackNum)
    {

        if (PackNum == 0)
        {
            return true;
        }


        int clearCount = 0;
        int questionNum = 0;
        for (int i = 0; i < PackNum; i++)
        {
            int[] clearData = ClearDataList[i];
            for (int k = 0; k < clearData.Length; k++)
            {
                if(clearData[k] == 1)
                {
                    clearCount++;
                }
                questionNum++;
            }
        }
        Debug.Log(PackNum.ToString() + ":" + clearCount + ":" + questionNum);

        if (clearCount >= (int)(questionNum * 0.8f))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    



    #region Method
    public void SetSound(bool isOn)
    {
        this.soundOff = isOn ? 0 : 1;  // !isOn だと見た目が逆になるので少しややこしいけど、式を逆さにしてこっちで上げることで調整。
        SaveNonCryptoData();

        SoundManager.Instance.ChangeSoundOnOff(isOn);
    }

    public void CountUpPlayCount()
    {
        playCount++;
        SaveNonCryptoData();
    }

    public void UseHint()
    {
        HintNum -= 1;
        // The count is floored at zero, so using a hint with none left keeps it at 0.
        if (HintNum < 0)
        {
            HintNum = 0;
        }
        SaveGameData();
    }

    public void AddHint(int num)
    {
        // There is no upper bound on the hint count.
        HintNum += num;
        SaveGameData();
    }

    public void SetUserIDPW(string userID, string userPW)
    {
        this.userID = userID;
        this.userPW = userPW;
        SaveUserIDPWCrypto();
    }

    public void SetSubscrAlert()
    {
        subscrAlert = 1;
        SaveNonCryptoData();
    }

    public void SetShareDone()
    {
        iShareDone = 1;
        SaveNonCryptoData();
    }

    /// <summary>
    /// The AppManager game-service handlers call this, setting it true on connect and false on
    /// sign-out.
    /// </summary>
    public void SetPlayInAuto(bool isOn)
    {
        iPlayInAuto = isOn ? 1 : 0;
        SaveNonCryptoData();
    }

    #endregion
}
