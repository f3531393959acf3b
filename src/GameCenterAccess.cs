/*
 * Wraps Unity's Social API for the platform's leaderboards and achievements behind a lazily found
 * or created singleton that survives scene loads. StartGameCenter requests sign-in, and the
 * callback records the result in isAuthenticated. Achievement and score reports are dropped while
 * that flag is false, and GameCenterOff clears it again. Each public achievement method passes a
 * short name that Awake's table turns into a full ID, which is then reported as fully complete.
 * The leaderboard and achievement screens open without checking the flag.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameCenterAccess : MonoBehaviour
{

    private static GameCenterAccess mInstance = null;

    /// <summary>
    /// Short achievement names; they serve both as dictionary keys and as the last segment of the
    /// reported IDs.
    /// </summary>
    private static string achive_first = "achive_first";
    private static string achive_10prize = "achive_10prize";
    private static string achive_100times = "achive_100times";
    private static string achive_100prize = "achive_100prize";
    private static string achive_10diff = "achive_10diff";
    private static string achive_complete = "achive_complete";
    private static string achive_doubleget = "achive_doubleget";
    private static string achive_10doubleget = "achive_10doubleget";
    private static string achive_savings = "achive_savings";
    private static string achive_savingsking = "achive_savingsking";

    private static string highscoreID = "jp.brivotia.catchmascot2018.highscore";
    private static string doubleGetID = "jp.brivotia.catchmascot2018.doubleget";

    /// <summary>
    /// Set only by the sign-in callback and GameCenterOff; every report checks it first.
    /// </summary>
    private bool isAuthenticated = false;

    Dictionary<string, string> achivementDic;

    /// <summary>
    /// インスタンスを返す(getterのみ)
    /// </summary>
    public static GameCenterAccess instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType(typeof(GameCenterAccess)) as GameCenterAccess;
                if (mInstance == null)
                {
                    mInstance = new GameObject("GameCenterAccess").AddComponent<GameCenterAccess>();
                }

            }
            return mInstance;
        }
    }

    //必ず最初に呼ばれる関数
    void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }
        DontDestroyOnLoad(this);
        // Each name maps to an ID under the same prefix as highscoreID and doubleGetID.
        string prefix = highscoreID.Substring(0, highscoreID.LastIndexOf('.') + 1);
        achivementDic = new Dictionary<string, string>();
        foreach (string name in new string[] { achive_first, achive_10prize, achive_100times, achive_100prize, achive_10diff,
            achive_complete, achive_doubleget, achive_10doubleget, achive_savings, achive_savingsking })
        {
            // The prefix keeps the last dot of highscoreID (LastIndexOf + 1), so each ID is that
            // prefix followed directly by the short name.
            achivementDic[name] = prefix + name;
        }
    }
    /// <summary>
    /// 自分を消去する（デストラクタ）
    /// </summary>
    void Die()
    {
        mInstance = null;
        Destroy(gameObject);
    }

    //アプリケーションが終了した時に呼ばれる関数
    void OnApplicationQuit()
    {
        mInstance = null;
    }

    public void StartGameCenter()
    {
        // Asynchronous: ProcessAuthentication runs later, so reports made before it succeeds are
        // skipped.
        Social.localUser.Authenticate(ProcessAuthentication);
    }


    private void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated");
            isAuthenticated = true;
        }
        else
        {
            Debug.Log("Failed to authenticate");
            isAuthenticated = false;
        }
    }

    private string AchivementString(string name)
    {
        // Throws KeyNotFoundException for a name not added in Awake; only the ten name fields
        // above are passed in.
        return achivementDic[name];
    }


    // report an achievement 
    void SendAchivement(string name)
    {

        if (!isAuthenticated)
        {
            Debug.Log("Fail to authenticate");
            return;
        }

        Debug.Log("Start report achievement");

        string achievement = AchivementString(name);
        // Progress 100.0 marks the achievement complete; the callback only logs the outcome.
        Social.ReportProgress(achievement, 100.0, success => Debug.Log("Report achievement " + achievement + ": " + success));
    }

    public void AchivementFirst()
    {
        SendAchivement(achive_first);
    }

    public void Achivement10prize()
    {
        SendAchivement(achive_10prize);
    }

    public void Achivement100times()
    {
        SendAchivement(achive_100times);
    }

    public void Achivement100prize()
    {
        SendAchivement(achive_100prize);
    }

    public void Achivement10diff()
    {
        SendAchivement(achive_10diff);
    }

    public void AchivementComplete()
    {
        SendAchivement(achive_complete);
    }

    public void AchivementDoubleget()
    {
        SendAchivement(achive_doubleget);
    }

    public void Achivement10Doubleget()
    {
        SendAchivement(achive_10doubleget);
    }

    public void AchivementSavings()
    {
        SendAchivement(achive_savings);
    }
    public void AchivementSavingsKing()
    {
        SendAchivement(achive_savingsking);
    }

    //キャッチされたポメ数を報告
    public void SendHighScore(int score)
    {

        if (!isAuthenticated)
            return;

        // The int score widens to the long that ReportScore takes; the result is only logged.
        Social.ReportScore(score, highscoreID, success => Debug.Log("Report score " + score + ": " + success));
    }

    public void SendDoubleGet(int score)
    {
        if (!isAuthenticated)
            return;

        Social.ReportScore(score, doubleGetID, success => Debug.Log("Report double get " + score + ": " + success));
    }

    // show leaderboards
    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    // show achivement list
    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }

    public void GameCenterOff()
    {
        // Reports stay off until StartGameCenter is called again and sign-in succeeds.
        isAuthenticated = false;
    }


}
