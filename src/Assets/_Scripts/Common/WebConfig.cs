/*
 * Downloads a comma-separated settings file from a base URL, taken from the AHA_URLBASE
 * environment variable or a built-in default, and keeps the known keys as properties and every
 * other key as a slash-separated ad order for a screen. ConnectConfigFile is a coroutine: it picks
 * the test or the normal file by isTestMode and parses each line. It then sets loaded and calls
 * the callback even when the download failed, which leaves earlier values in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// サーバーの設定ファイル (1行に key,value) の読み込み
/// </summary>
public class WebConfig : MonoBehaviour
{
    private const string ConfigFile = "WebConfig.txt";
    private const string ConfigFileTest = "WebConfig_Test.txt";
    /// <summary>
    /// Read once, when the component is created, so changing the variable later affects only new
    /// instances.
    /// </summary>
    private readonly string URLbase = System.Environment.GetEnvironmentVariable("AHA_URLBASE") ?? "http://content-server.example/aha/";

    // 端末側のIndexFileのバージョン (Index_V<n>.txt)
    public static int isLatestIndexFileVersion = 1;

    // 画面ごとの広告ネットワークの順番 ("2" nend, "3" i-mobile, "5" AppBank, "6" AdMob, "9" Adfurikun)
    private Dictionary<string, string[]> adOrder = new Dictionary<string, string[]>();

    public bool loaded { get; private set; }

    public bool isTestMode { get; set; }

    public bool isJP
    {
        get { return Application.systemLanguage == SystemLanguage.Japanese; }
    }

    public int insteRateEnd { get; private set; }

    public int insteRatioAdMob { get; private set; }

    public int launchPopUpRate { get; private set; }

    public string shareFormat { get; private set; }

    public string shareURL { get; private set; }

    public IEnumerator ConnectConfigFile(System.Action callback)
    {
        WWW www = new WWW(URLbase + (isTestMode ? ConfigFileTest : ConfigFile));

        yield return www;

        if (www.error != null)
        {
            Debug.Log("ConnectConfigFile Error:" + www.error);
        }
        else
        {
            foreach (string line in www.text.Split('\n'))
            {
                // Splitting into at most two parts keeps commas inside the value, so
                // "shareFormat,a,b" stores "a,b". A line without a comma, such as an empty last
                // line, is skipped.
                string[] Items = line.TrimEnd('\r').Split(new char[] { ',' }, 2);
                if (Items.Length == 2)
                {
                    SetValue(Items[0], Items[1]);
                }
            }
        }
        www.Dispose();

        loaded = true;

        callback.Invoke();
    }

    private void SetValue(string key, string value)
    {
        switch (key)
        {
            case "isLatestIndexFileVersion": isLatestIndexFileVersion = int.Parse(value); break;
            case "insteRateEnd": insteRateEnd = int.Parse(value); break;
            case "insteRatioAdMob": insteRatioAdMob = int.Parse(value); break;
            case "launchPopUpRate": launchPopUpRate = int.Parse(value); break;
            case "shareFormat": shareFormat = value; break;
            case "shareURL": shareURL = value; break;
            // Any unlisted key is taken as a screen name, so "TITLE,6/2" stores {"6","2"} under
            // "TITLE". A repeated key overwrites the earlier one.
            default: adOrder[key] = value.Split('/'); break;
        }
    }

    public void SetLoadedFlagOff()
    {
        loaded = false;
    }

    public string[] GetAdOrderArray(string screen)
    {
        return adOrder.ContainsKey(screen) ? adOrder[screen] : new string[0];
    }
}
