/*
 * Keeps the game's global state in one MonoBehaviour, which Awake publishes through the static
 * instance. That state covers the localized text tables, the prize master data, the machine and
 * prize the player picked, and the catch count for each item. The daily prize sets for each
 * machine are built lazily from the run-day counter and rebuilt when the local date changes. The
 * three-item mascot set is drawn at random, saved through PrefsManager and restored from it later.
 * Catch counts load lazily from TextFileCommon, change in UpdatePrizeCount and are written back on
 * pause only if something changed; scene changes go through ChangeScene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using CatcherGame;
using DG.Tweening;

using TMPro;

public class GameManager : MonoBehaviour {


    /// <summary>
    /// The values ChangeScene switches on; CLEAR and ENDING load nothing there.
    /// </summary>
    public enum GAME_SCENE
    {
        TITLE,
        PRIZE,
        SELECT,
        CATCH,
        GAMEOVER,
        CLEAR,
        ENDING,
    };

    public enum PRIZE_KIND
    {
        NORMAL,
    };

    public bool blCharging;
    public bool blGettedTimeStamp = false;
    public long baseTimeTick = 0;
    public long lastRecoveryTick = 0;

    [System.NonSerialized]
    public Dictionary<string, string> localizedStrings = null;
    [System.NonSerialized]
    public Dictionary<string, string> localizedStringsEn = null;

    public GameObject[] boxPrefab;
    public GameObject[] eventBoxPrefab;

    /// <summary>
    /// Master list of prize items: the random mascot draws, the id lookups and the completion
    /// achievement check all read its prizeitems.
    /// </summary>
    [SerializeField]
    public PrizeItemMaster dollDataList = null;

    [SerializeField]
    public PrizeTypeMaster typeDataList = null;

    [SerializeField]
    public PrizeSetMaster prizeSetList = null;

    [SerializeField]
    public PrizeSeriesMaster seriesList = null;

    /// <summary>
    /// GamePrize uses these two as indexes into todaysPrize, and UpdatePrizeCount uses
    /// selectedMachineID as the key for the per-machine count in PrefsManager.
    /// </summary>
    public int selectedMachineID = 0;
    public int selectedPrizeNumber = 0;

    /// <summary>
    /// ReadUrawazaFile, NewRandomGamePrize and RandomGamePrizeFromPrefs clear and refill this same
    /// instance, so a caller holding an earlier returned list sees each later change.
    /// </summary>
    private List<PrizeItem> todaysMascotList;
    private List<PrizeItem> todaysMascotRandomList;

    public PrizeItem selectedPrizeItem = null;

    public float selectedItemState = 0;

    /// <summary>
    /// One list of prize sets for each machine index, built by TodaysPrizeSetting; null means it
    /// has not been built yet.
    /// </summary>
    public List<PrizeSetData>[] todaysPrize;
    /// <summary>
    /// Day stamp taken when todaysPrize was first built, compared later to spot a new day.
    /// </summary>
    private string todaysPrizeDateString;

    private List<PrizeCountData> __prizeCountList;
    private int adBannerID = 0;
    private bool initialized;

    [System.NonSerialized]
    public bool isOverlayWindow = false;

    /// <summary>
    /// Reference portrait sizes; layoutThisDevice uses only their height-to-width ratios.
    /// </summary>
    [NonSerialized]
    public Vector2 aspect = new Vector2(640.0f, 960.0f);
    [NonSerialized]
    public Vector2 aspectBig = new Vector2(640.0f, 1136.0f);
    [NonSerialized]
    public Vector2 aspectIPAD = new Vector2(768.0f, 1024.0f);
    public enum MY_SCREEN_LAYOUT
    {
        wideCenter,
        heightCenter,
        heightBigCenter,
        IPAD
    };

    [System.NonSerialized]
    public MY_SCREEN_LAYOUT myLayout = MY_SCREEN_LAYOUT.heightBigCenter;

    /// <summary>
    /// Set in Awake, so code that reads it before this object's Awake has run gets null.
    /// </summary>
    public static GameManager instance;
    [NonSerialized]
    public bool isShareStarted = false;

    public string postString = null;
    public string imagePath = null;

    private bool blCountUpdate = false;//カウント変化があったときにtrueにしておく。

    //========================================================中で持ってあるでーたを取り出してきて返すよ。
    public PrizeSetData GamePrize()
    {
        // TodaysPrize builds the sets on first use. selectedMachineID must be 0 or 1 and
        // selectedPrizeNumber 0 to 2, the sizes that TodaysItem produces.
        int machine = selectedMachineID;
        int prize = selectedPrizeNumber;
        return TodaysPrize(machine)[prize];
    }

    public List<PrizeItem> MascotGamePrize()
    {
        // With fewer than two items, the list is reloaded from saved prefs, or a new set is drawn
        // if nothing usable was saved.
        if(todaysMascotList == null || todaysMascotList.Count < 2 )
        {
            RandomGamePrizeFromPrefs();
        }
        return todaysMascotList;
    }

    public void ReadUrawazaFile()
    {
        // Reads an override mascot set from a text file under the data path, one integer id per
        // line.
        FileInfo fi = new FileInfo(Application.dataPath + "/urawaza.txt");

        // A missing file or a line that int.Parse rejects ends up in the catch block, which only
        // logs, so the current mascot list stays as it was.
        try
        {
            using (StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8))
            {
                string line = null;
                List<int> loadList = new List<int>();
                while ((line = sr.ReadLine()) != null)
                {
                    loadList.Add(int.Parse(line));
                    Debug.Log(line);
                }
                // Only a file with exactly three lines is applied; any other count is ignored.
                if (loadList.Count == 3)
                {
                    // Duplicate ids are rejected, so the set always holds three different items.
                    if (loadList[0] == loadList[1] || loadList[0] == loadList[2] || loadList[1] == loadList[2])
                        return;
                    PrizeItem item1 = dollDataList.prizeitems.Find(x => x.id == loadList[0]);
                    PrizeItem item2 = dollDataList.prizeitems.Find(x => x.id == loadList[1]);
                    PrizeItem item3 = dollDataList.prizeitems.Find(x => x.id == loadList[2]);
                    // The list is replaced only when all three ids exist in the master data, never
                    // partly.
                    if (item1 != null && item2 != null && item3 != null)
                    {
                        if (todaysMascotList == null)
                        {
                            todaysMascotList = new List<PrizeItem>();
                        }
                        else
                        {
                            todaysMascotList.Clear();
                        }
                        todaysMascotList.Add(item1);
                        todaysMascotList.Add(item2);
                        todaysMascotList.Add(item3);
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    public List<PrizeItem> NewRandomGamePrize()
    {
        Debug.Log("NewRandomGamePrize!!");
        // Draws three different items at random to form the mascot set, then saves their ids so
        // later launches restore the same set. This needs at least three prize items in the master
        // data.
        if (todaysMascotList == null)
        {
            todaysMascotList = new List<PrizeItem>();
        }
        else
        {
            todaysMascotList.Clear();
        }
        int[] saveIntArray = new int[4];

        // Works on a copy so that removing drawn items leaves the master list intact.
        List<PrizeItem> itemList = new List<PrizeItem> (dollDataList.prizeitems);
        int randomNumber = 0;
        for(int i = 0; i < 3; i++)
        {
            randomNumber = UnityEngine.Random.Range(0, itemList.Count());
            PrizeItem item = itemList[randomNumber];
            todaysMascotList.Add(item);
            saveIntArray[i] = item.id;

            // Removing each pick keeps the next draw from returning it again. For example, with
            // items 1 to 5, if 3 is drawn then the next draw picks among 1, 2, 4 and 5.
            itemList.Remove(item);
        }

        // The fourth slot of the array is never filled by the loop, so it keeps its default 0.
        PrefsManager.Instance.saveMascotTodaysItems(saveIntArray);//保存

        return todaysMascotList;
    }
    public List<PrizeItem> RandomGamePrizeFromPrefs()
    {
        if (todaysMascotList == null)
        {
            todaysMascotList = new List<PrizeItem>();
        }
        else
        {
            todaysMascotList.Clear();
        }

        // Saved ids come back as strings. With fewer than two of them the set is drawn fresh, and
        // that draw also fills todaysMascotList.
        string[] saveIntArray = PrefsManager.Instance.MascotTodaysItems();
        if (saveIntArray.Length < 2)
        {
            NewRandomGamePrize();
            saveIntArray = PrefsManager.Instance.MascotTodaysItems();
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                // An id with no matching item is skipped, so the restored list can hold fewer than
                // three items.
                PrizeItem item = dollDataList.prizeitems.Find(x => x.id == int.Parse(saveIntArray[i]));
                if (item != null)
                {
                    todaysMascotList.Add(item);
                }
            }
        }
        return todaysMascotList;
    }
    public List<PrizeItem> mascotRandomGamePrize(List<PrizeItem> itemDatas)
    {
        // Picks two extra items not in itemDatas, for example as decoys beside the given set. The
        // returned list is reused and cleared on the next call.
        if (todaysMascotRandomList == null)
        {
            todaysMascotRandomList = new List<PrizeItem>();
        }
        else
        {
            todaysMascotRandomList.Clear();
        }

        List<PrizeItem> itemList = new List<PrizeItem>(dollDataList.prizeitems);
        // Removal uses the list's equality on PrizeItem, so only entries equal to the ones passed
        // in are excluded.
        foreach (PrizeItem item in itemDatas)
        {
            itemList.Remove(item);
        }
        int randomNumber = 0;
        for (int i = 0; i < 2; i++)
        {
            randomNumber = UnityEngine.Random.Range(0, itemList.Count());
            PrizeItem item = itemList[randomNumber];
            todaysMascotRandomList.Add(item);
            itemList.Remove(item);
        }

        return todaysMascotRandomList;
    }

    public string PrizeName(PrizeItem item)
    {
        string prizeName;
        // Prefixes the item's type description to its name, in Japanese or English depending on
        // the saved language flag.
        if (isJapanese())
        {
            prizeName = typeDataList.prizetypes.Find(x => x.type == item.type).desc + " " + item.name;
        }
        else
        {
            prizeName = typeDataList.prizetypes.Find(x => x.type == item.type).descEn + " " + item.nameEn;
        }
        return prizeName;
    }

    public string PrizeSeriesName(PrizeItem item)
    {
        string seriesName;
        if (isJapanese())
        {
            // Each series lookup matches on seriesNo and takes the first entry with that number.
            seriesName = seriesList.prizeseries.Find(x => x.seriesNo == item.seriesNo).name;
        }
        else
        {
            seriesName = seriesList.prizeseries.Find(x => x.seriesNo == item.seriesNo).nameEn;
        }
        return seriesName;
    }

    public string PrizeCompanyName(PrizeItem item)
    {
        string companyName;
        if (isJapanese())
        {
            companyName = seriesList.prizeseries.Find(x => x.seriesNo == item.seriesNo).company;
        }
        else
        {
            companyName = seriesList.prizeseries.Find(x => x.seriesNo == item.seriesNo).companyEn;
        }
        return companyName;
    }

    public string PrizeURL(PrizeItem item)
    {
        return seriesList.prizeseries.Find(x => x.seriesNo == item.seriesNo).url;
    }

    public string PrizeGoodsName(PrizeItem item)
    {
        string goodsName;
        if (isJapanese())
        {
            goodsName = seriesList.prizeseries.Find(x => x.seriesNo == item.seriesNo).goods;
        }
        else
        {
            goodsName = seriesList.prizeseries.Find(x => x.seriesNo == item.seriesNo).goodsEn;
        }
        return goodsName;
    }

    public string PrizeGoodsURL(PrizeItem item)
    {
        return seriesList.prizeseries.Find(x => x.seriesNo == item.seriesNo).goodsUrl;
    }

    public List<PrizeSetData> TodaysPrize(int machine)
    {
        // Builds the sets on first use. A machine index beyond the array returns null instead of a
        // list.
        if (todaysPrize == null)
        {
            TodaysPrizeSetting();
        }
        if (machine < todaysPrize.Length)
            return todaysPrize[machine];
        return null;
    }
    public void TodaysPrizeSetting() {

        // The first call builds both machines' sets and records a stamp of the form year, month,
        // day (padded to 4, 2 and 2 digits), so a plain string compare is equal exactly on the
        // same calendar day.
        if (todaysPrize == null)
        {
            DateTime dt = DateTime.Now;
            todaysPrizeDateString = dt.Year.ToString("D4") + dt.Month.ToString("D2") + dt.Day.ToString("D2");
            int arrLength = 2;
            // One entry for each machine that TodaysItem serves (0 and 1).
            todaysPrize = new List<PrizeSetData>[arrLength];
            for (int i = 0; i < arrLength; i++)
                todaysPrize[i] = TodaysItem(i);
        }
        DateTime dt2 = DateTime.Now;
        string nowDtString = dt2.Year.ToString("D4") + dt2.Month.ToString("D2") + dt2.Day.ToString("D2");

        // A call on a later day rebuilds both machines' sets, because TodaysItem advances with the
        // run-day count.
        if (String.Compare(todaysPrizeDateString,nowDtString) != 0)
        {
            int arrLength = 2;
            todaysPrize = new List<PrizeSetData>[arrLength];
            for (int i = 0; i < arrLength; i++)
                todaysPrize[i] = TodaysItem(i);
        }
    }

    public List<PrizeCountData> prizeCountList
    {
        get
        {
            // Loaded from TextFileCommon on first access; after that, every reader shares and
            // changes this one list.
            if (__prizeCountList == null)
                __prizeCountList = TextFileCommon.PrizeCountList();
            return __prizeCountList;
        }
    }
    public void SavePrizeCount()
    {
        // OnApplicationPause calls this only after UpdatePrizeCount has set blCountUpdate.
        TextFileCommon.PrizeListToString(prizeCountList);
    }
    public int PrizeCount()
    {
        return dollDataList.prizeitems.Count;
    }

    public int PrizeSeriesCount(int series)
    {
        return dollDataList.prizeitems.FindAll(x => x.seriesNo == series).Count;
    }

    //全部まわしたやつを抽選(レア度考慮なし) = 50
    public int PrizeAllCount()
    {
        return prizeCountList.Sum(x => x.count);
    }
    //1回以上取ったやつの合計数 = 3
    public int PrizeCompletedCount()
    {
        return prizeCountList.FindAll(x => x.count > 0).Count;
    }
    //同シリーズの、1回以上取ったやつの合計数 = 3
    public int PrizeSeriesCompletedCount(int series)
    {
        return prizeCountList.Where(x => x.seriesNo == series).Count(x => x.count > 0);
    }
    //同シリーズの抽選回数の合計 = 11
    public int PrizeSeriesAllCount(int series)
    {
        return prizeCountList.Where(x => x.seriesNo == series).Sum(x => x.count);
    }

    public int PrizeCurrentCountFromID(int id)
    {
        // Adds up every entry with this id whatever its series or kind, and gives 0 when none
        // exist.
        return prizeCountList.Where(x => x.id == id).Sum(x => x.count);
    }

    public int PrizeCurrentCount(int series, int kind, int id)
    {
        int count = 0;
        for (int i = 0; i < prizeCountList.Count; i++)
        {
            // Needs series, kind and id all to match, and returns the first match's count.
            if (prizeCountList[i].seriesNo == series && prizeCountList[i].kind == kind && prizeCountList[i].id == id)
            {
                count = prizeCountList[i].count;
                break;
            }
        }
        return count;
    }
    public int UpdatePrizeCount(int series, int kind, int id)
    {
        int count = 0;
        int allCount = 0;
        int counter = 0;

        bool found = false;
        for (int i = 0; i < prizeCountList.Count; i++)
        {
            // Matching here uses only the id; series and kind are used only when a new entry has
            // to be created.
            if (prizeCountList[i].id == id)
            {
                count = prizeCountList[i].count + 1;
                prizeCountList[i].count = count;
                found = true;
            }
            // Entries are tested after any increment. For example, with counts {id5: 2, id7: 0,
            // id9: 1}, catching id 7 gives counter 3 and allCount 4.
            if (prizeCountList[i].count > 0)
            {
                counter++;
                allCount += prizeCountList[i].count;
            }
        }
        // When nothing matched, the new entry adds 1 to both totals to stay in step with the loop.
        if (!found)
        {
            PrizeCountData prizeCount = new PrizeCountData();
            prizeCount.seriesNo = series;
            prizeCount.kind = kind;
            prizeCount.id = id;
            prizeCount.count = 1;
            prizeCountList.Add(prizeCount);
            counter++;
            allCount++;
        }
        // This flag lets OnApplicationPause skip saving when nothing has changed.
        blCountUpdate = true;
        // Raises the selected machine's stored play count by one on every call.
        PrefsManager.Instance.saveMachinePrizeCount(selectedMachineID, PrefsManager.Instance.MachinePrizeCount(selectedMachineID) + 1);
        // Each threshold is checked on every catch, so the achievement calls repeat once a total
        // has passed its threshold.
        if (allCount >= 1)
        {
            GameCenterAccess.instance.AchivementFirst();
        }
        if (allCount >= 10)
        {
            GameCenterAccess.instance.Achivement10prize();
        }
        if (allCount >= 100)
        {
            GameCenterAccess.instance.Achivement100prize();
        }
        if (counter >= 10)
        {
            GameCenterAccess.instance.Achivement10diff();
        }
        // Completion means the number of distinct items caught is at least the size of the master
        // list.
        if (counter >= dollDataList.prizeitems.Count())
        {
            GameCenterAccess.instance.AchivementComplete();
        }
        GameCenterAccess.instance.SendHighScore(allCount);

        return count;
    }

    public List<PrizeSetData> TodaysItem(int machineKind)
    {
        //今日の日付は何回やっているか？　インクリメントと日付条件を判定してデータがあったかを確認する
        int runDayCount = PrefsManager.Instance.RunDayCount();

        int todayNumber = 0;
        // A runDayCount of 0 or 1 both start at set 0.
        if (runDayCount > 1)
            todayNumber = runDayCount - 1;
        int allLoop = 0;
        
        List<PrizeSetData> setData = new List<PrizeSetData>();
        // The last usable number, assuming the sets are numbered 0 to Count - 1.
        allLoop = prizeSetList.prize.Count - 1;
        switch (machineKind)
        {
            // Machines 0 and 1 get the same rotation; any other machine index gets an empty list.
            case 0:
            case 1:
                {
                    for (int i=0;i<3;i++)
                    {
                        if (todayNumber > allLoop) todayNumber = todayNumber % allLoop;
                        // List.Find returns null when no set has that number, and the null is
                        // added as is.
                        setData.Add(prizeSetList.prize.Find(x => x.no == todayNumber));
                        todayNumber++;
                        if (todayNumber > allLoop) todayNumber = 0;
                    }
                    break;
                }
        }
        return setData;
    }

    /// <summary>
    /// isOverlayWindow simply mirrors the argument.
    /// </summary>
    public void ClickDisable(bool blDisable)
    {
        if (blDisable)
        {
            isOverlayWindow = true;
        }
        else
        {
            isOverlayWindow = false;
        }
    }
    private void Awake()
    {
        // Publishes the singleton and loads both text tables before any Start runs, so other
        // components can call LocalizedString from their own Start.
        instance = this;
        myLayout = layoutThisDevice();

        localizedStrings = TextFileCommon.CsvToDictionary("Texts/LocalizedStringJP");
        localizedStringsEn = TextFileCommon.CsvToDictionary("Texts/LocalizedStringEN");

        // Turning vSync off is what lets targetFrameRate take effect.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
    }

    public string LocalizedString(string name)
    {
        // Entries mark line breaks with the literal <BR>, which is turned into a newline here.
        if(isJapanese())
            return TextFileCommon.GetDictionaryDesc(localizedStrings, name).Replace ("<BR>", "\n");
        else
            return TextFileCommon.GetDictionaryDesc(localizedStringsEn, name).Replace ("<BR>", "\n");
    }

    MY_SCREEN_LAYOUT layoutThisDevice()
    {
        // Ratios are height over width: about 1.333 for the tablet size, 1.5 for the base size and
        // 1.775 for the tall size. For example, a 1080x1920 portrait screen gives 1.778, which is
        // heightBigCenter, while a ratio of 1.6 gives heightCenter.
        float sideForIPAD = aspectIPAD.y / aspectIPAD.x;
        float side = aspect.y / aspect.x;
        float sideBig = aspectBig.y / aspectBig.x;
        float screenAspect = (float)Screen.height / (float)Screen.width;
        // The tablet match allows plus or minus 0.01, so 1536x2048 (1.333) counts as IPAD even
        // though it is below 1.5.
        if (sideForIPAD - 0.01 < screenAspect && screenAspect < sideForIPAD + 0.01)
        {
            return MY_SCREEN_LAYOUT.IPAD;
        }
        else if (screenAspect < side)
        {
            Debug.Log("MY_SCREEN_LAYOUT.wideCenter");
            return MY_SCREEN_LAYOUT.wideCenter;
        }
        else if ( screenAspect < sideBig && screenAspect >= side )
        {
            Debug.Log("MY_SCREEN_LAYOUT.heightCenter");
            return MY_SCREEN_LAYOUT.heightCenter;
        }
        else
        {
            Debug.Log("MY_SCREEN_LAYOUT.heightBigCenter");
            return MY_SCREEN_LAYOUT.heightBigCenter;
        }
    }

    //========================================================シーンを管理するメソッドとその子
    public void ChangeScene(GAME_SCENE scene)
    {
        // Each case loads a scene directly, with no fade.
        switch (scene)
        {
            case GAME_SCENE.TITLE:
                {
                    SceneTitle();

                    break;
                }
            case GAME_SCENE.PRIZE:
                {
                    ScenePrize();

                    break;
                }
            //クレーンキーコン選択
            case GAME_SCENE.SELECT:
                {
                    SceneSelect();

                    break;
                }
            //クレーンゲーム本体
            case GAME_SCENE.CATCH:
                {
                    SceneCatch();

                    break;
                }
            case GAME_SCENE.GAMEOVER:
                {
                    SceneGameOver();

                    break;
                }
            case GAME_SCENE.CLEAR:
            case GAME_SCENE.ENDING:
                {
                    break;
                }
        }
    }

    //==============================================================================================
    //タイトル
    private void SceneTitle()
    {
        // Loads the scene synchronously, so the current scene is unloaded in the same frame.
        SceneManager.LoadScene("Title");

    }
    private IEnumerator StartTitle()
    {
        using (FadeHandle handle = new FadeHandle(Color.white, 0.5f))
        {
        yield return new WaitForSeconds(0.5f);
        yield return SceneManager.LoadSceneAsync("Title");
        }
    }
    //==============================================================================================
    //景品一覧
    private void ScenePrize()
    {
        SceneManager.LoadScene("MascotPrizeList");

    }
    private IEnumerator StartPrize()
    {
        using (FadeHandle handle = new FadeHandle(Color.white, 0.5f))
        {
            yield return new WaitForSeconds(0.5f);
            yield return SceneManager.LoadSceneAsync("Prize");
        }
    }
    //==============================================================================================
    //マシーン選択
    public static bool isIPad {
        get { 
            // True when the device model string contains iPad.
            return SystemInfo.deviceModel.Contains ("iPad");
        }
    }

    private void SceneSelect()
    {
        // Starts an async load that no one waits on; the switch happens once it finishes.
        SceneManager.LoadSceneAsync("Select");
    }
    private IEnumerator StartMachineSelect()
    {
        using (FadeHandle handle = new FadeHandle(Color.white, 0.5f))
        {
            yield return new WaitForSeconds(0.5f);
            yield return SceneManager.LoadSceneAsync("Select");
        }
    }
    //==============================================================================================
    //クレーンゲーム
    private void SceneCatch()
    {
        SceneManager.LoadScene("Catcher");
    }
    private IEnumerator StartCatch()
    {
        using (FadeHandle handle = new FadeHandle(Color.white, 1.0f))
        {
            yield return new WaitForSeconds(1.0f);
            yield return SceneManager.LoadSceneAsync("Catcher");
        }
    }
    //==============================================================================================
    //ゲームオーバー
    private void SceneGameOver()
    {
        // Slows time before showing game over. WaitForSeconds in StartGameOver uses scaled time,
        // so 0.23 / 0.03 is about 7.7 real seconds at this scale.
        Time.timeScale = 0.03f;
        GameObject kiheki = GameObject.Find("Main Camera");
        Camera cam = kiheki.GetComponent<Camera>();
        // Started by name, so the coroutine's method name must stay StartGameOver.
        StartCoroutine("StartGameOver");
    }
    private IEnumerator StartGameOver()
    {
        yield return new WaitForSeconds(0.23f);

        // After this scene change, Update resets timeScale to 1.
        SceneManager.LoadScene("GameOver");
    }
    //==============================================================================================
    // Use this for initialization
    void Start () {
        // Tweens created later do not play until something starts them.
        DOTween.Init();
        DOTween.defaultAutoPlay = AutoPlay.None;

        // On the first launch only, the language flag is set to English when the system language
        // is not Japanese; later launches keep whatever flag was saved.
        if (!PrefsManager.Instance.LocalizeChecked())
        {
            PrefsManager.Instance.saveLocalizeChecked();
            if (Application.systemLanguage.ToString() != "Japanese")
            {
                PrefsManager.Instance.saveLocalize(false);
            }
        }
	}

    private string sceneName = "";
    // Update is called once per frame
    void Update()
    {
        // Runs once per scene change; restoring normal time here undoes the slowdown from
        // SceneGameOver.
        if (sceneName != SceneManager.GetActiveScene().name)
        {
            sceneName = SceneManager.GetActiveScene().name;
            if(Time.timeScale < 1.0f)
            {
                Time.timeScale = 1.0f;
            }
        }
    }

    public void OpenShare()
    {
        // Builds the post text from two localized entries and opens the share page after the
        // capture frames.
        string tweetText = LocalizedString("Share_Title") + instance.LocalizedString("Share_Tag");
        GetShareData(tweetText);
        StartCoroutine("TweetFunc");
    }

    public void OpenShareWithMessage(string shareText)
    {
        GetShareData(shareText);
        StartCoroutine("TweetFunc");
    }

    IEnumerator TweetFunc()
    {
        // Waits until rendering is done so that GetCaptureData runs on a finished frame, and waits
        // one more frame before opening the share page.
        yield return new WaitForEndOfFrame();
        GetCaptureData();

        yield return new WaitForEndOfFrame();
        ShareTwitter();
    }


    public void GetCaptureData()
    {
    }

    // Shareするデータを取得　カメラで撮影前に実施
    public void GetShareData(string shareString)
    {
        // isShareStarted stays true from here until ShareTwitter opens the page.
        isShareStarted = true;
        postString = shareString;
    }

    string osImagePath()
    {
        return Application.dataPath + "/Data/image.png";
    }

    public void ShareTwitter()
    {
        string url = "https://apps.example/applinks/mascot2020.html";

        // The post text and link are escaped together so that spaces and other characters survive
        // as a single query value.
        Application.OpenURL("https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(instance.postString + " " + url));

        isShareStarted = false;
    }
    public void ShareTwitterNoImage()
    {
        imagePath = null;
        ShareTwitter();
    }

    public bool isJapanese() {
        // True means Japanese text and names, as read from the flag that Start may have set.
        return PrefsManager.Instance.Localize();
    }

    public bool isSaturday(){
        bool blRet = false;
        if (DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
        {
            blRet = true;
        }
        return blRet;
    }

    public bool isBirthday(){
        bool blRet = false;
        DateTime todaysDt = System.DateTime.Now;
        // Compares the local month and day with fixed values.
        if (todaysDt.Month == 8 && todaysDt.Day == 20)
        {
            blRet = true;
        }
        return blRet;
    }

	void OnApplicationPause(bool pauseStatus) {
		// Counts are saved only when the app is paused and at least one catch has happened since
		// the last save; the flag is then cleared.
		if (pauseStatus) {
			if (blCountUpdate) {
				SavePrizeCount ();
				blCountUpdate = false;
			}
		}

	}	
}
