/*
 * Runs the title screen. Start localizes the labels, finds the top bar and sets the master volume
 * and prize state. StartScene then waits briefly, handles the first-run, new-day and new-version
 * coin bonuses, fills today's items and only then reveals the buttons. Bonus coins go through the
 * top bar and are saved at once. The other handlers open settings, Game Center views, sharing, the
 * privacy page or the prize scene, or load the Catcher scene asynchronously behind a loading
 * slider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class TitleSceneController : MonoBehaviour {

	[SerializeField] private GameObject titleText;
	[SerializeField] private GameObject buttonStart;
	[SerializeField] private GameObject buttonList;
	[SerializeField] private GameObject buttonPrivacy;
    [SerializeField] private GameObject btnGameCenter;
    [SerializeField] private GameObject btnGameCenter2;

    [SerializeField] private Text mascotTitle;
    [SerializeField] private Text mascotPrize;
    [SerializeField] private Text mascotRandom;

    [SerializeField] private GameObject sliderUI;
    private TopBarController topbar;

    [SerializeField] private UnityEngine.Audio.AudioMixer mixer;

    [SerializeField] private TitleTodaysItemView todaysItemView;

    AsyncOperation async;

    void AddCoin(int coin) {
        topbar.AddCoin(coin);
    }
    /// <summary>
    /// Adds to the displayed count and saves it immediately, so a bonus persists even if the player
    /// leaves before playing.
    /// </summary>
    void AddBonusCoin(int bonus) {
        topbar.AddCoin(bonus);
        topbar.SaveCoinCount();
    }
    /// <summary>
    /// Kept hidden during StartScene, which reveals the buttons only after today's items are set.
    /// </summary>
    private void ShowButtons(bool blShow) {
        todaysItemView.gameObject.SetActive(blShow);
        titleText.SetActive(blShow);
        buttonStart.SetActive(blShow);
        buttonList.SetActive(blShow);
    }
    private void ShowGameCenterMsg() {

        // The choice is stored as 1 for OK or 0 for cancel. StartScene and the settings close
        // callback read it back to show or hide the Game Center buttons.
        SelectDialogOptions _options = new SelectDialogOptions
        {
            cancelButtonDelegate = () => {
                PrefsManager.Instance.saveGameCenterOnOff(0);
            },
            okButtonDelegate = () => {
                PrefsManager.Instance.saveGameCenterOnOff(1);
                GameCenterAccess.instance.StartGameCenter();
                btnGameCenter.SetActive(true);
                btnGameCenter2.SetActive(true);
            },
        };
        SelectDialogController.Show(GameManager.instance.LocalizedString("GC_Msg_Title"), null, GameManager.instance.LocalizedString("GC_Msg"), GameManager.instance.LocalizedString("GC_SubMsg"), _options);
    }

    private void LocalizeText() {
        mascotTitle.text = GameManager.instance.LocalizedString("MascotTitle");
        mascotPrize.text = GameManager.instance.LocalizedString("MascotTodays");
        mascotRandom.text = GameManager.instance.LocalizedString("MascotRandomTitle");

        buttonStart.GetComponentInChildren<Text>().text = GameManager.instance.LocalizedString("MascotStart");
        buttonList.GetComponentInChildren<Text>().text = GameManager.instance.LocalizedString("MascotList");
        buttonPrivacy.GetComponentInChildren<Text>().text = GameManager.instance.LocalizedString("PrivacyButton");
    }

    // Use this for initialization
    void Start () {

        LocalizeText();

        // Requires an object tagged TopBar that carries a TopBarController; the bonus paths in
        // StartScene use it.
        topbar = GameObject.FindWithTag("TopBar").GetComponent<TopBarController>();

		ShowButtons(false);

        // Maps the stored setting onto -50 to 10; for example, 0.5 gives -20. Lerp clamps the
        // setting to the range 0 to 1.
        mixer.SetFloat("MasterVolume", Mathf.Lerp(-50f, 10f, PrefsManager.Instance.SoundBgm()));

        GameManager.instance.TodaysPrizeSetting();

        StartCoroutine("StartScene");

    }

    private IEnumerator StartScene() {
        yield return new WaitForSeconds(0.1f);

        // A false GameCenterChecked marks the first run. saveGameCenterChecked then sends every
        // later start into the else branch.
        if (!PrefsManager.Instance.GameCenterChecked()) {

            // 初回起動
            PrefsManager.Instance.SaveFirstRunDay();
            PrefsManager.Instance.saveGameCenterChecked();
            PrefsManager.Instance.updateRunDay();
            string _msg = GameManager.instance.LocalizedString("DAY_Msg99");
            // Builds the welcome text around the 1000-coin figure, which matches the AddBonusCoin
            // call below.
            _msg = _msg + GameManager.instance.LocalizedString("DAY_Msg20") + "1000" + GameManager.instance.LocalizedString("DAY_Msg21");
            SelectDialogController.Show(GameManager.instance.LocalizedString("FIRST_Msg_Title"), null, _msg);
            ShowGameCenterMsg();
            AddBonusCoin(1000);
            // Storing the version now keeps the update bonus from firing on the next start.
            PrefsManager.Instance.saveGameVersion(Application.version);
            GameManager.instance.NewRandomGamePrize();

        }
        else {

            if (PrefsManager.Instance.GameCenterOnOff() == 1) {
                // Show
                GameCenterAccess.instance.StartGameCenter();
                btnGameCenter.SetActive(true);
                btnGameCenter2.SetActive(true);
            }
            else {
                // Hide
                btnGameCenter.SetActive(false);
                btnGameCenter2.SetActive(false);
            }

            // A true result from updateRunDay starts a new day: a fresh random prize, a greeting
            // and 100 coins. Otherwise the stored prize is restored.
            if (PrefsManager.Instance.updateRunDay()) {

                GameManager.instance.NewRandomGamePrize();

                // Range(0, 5) gives 0 to 4. Values 1 to 4 pick their own greeting, and 0 falls
                // through to the default.
                int _rnd = Random.Range(0, 5);
                string _msg;
                switch (_rnd) {
                    case 1:
                        _msg = GameManager.instance.LocalizedString("DAY_Msg11");
                        break;
                    case 2:
                        _msg = GameManager.instance.LocalizedString("DAY_Msg12");
                        break;
                    case 3:
                        _msg = GameManager.instance.LocalizedString("DAY_Msg13");
                        break;
                    case 4:
                        _msg = GameManager.instance.LocalizedString("DAY_Msg14");
                        break;
                    default:
                        _msg = GameManager.instance.LocalizedString("DAY_Msg10");
                        break;
                }
                _msg = _msg + GameManager.instance.LocalizedString("DAY_Msg20") + "100" + GameManager.instance.LocalizedString("DAY_Msg21");
                SelectDialogController.Show(GameManager.instance.LocalizedString("DAY_Msg_Title"), null, _msg);
                AddBonusCoin(100);
            }
            else {
                GameManager.instance.RandomGamePrizeFromPrefs();
            }

            // ユーザープライズから紐付けられてるアイテム取得
            GameManager.instance.ReadUrawazaFile();
            
            // Update
            bool blBonus = false;
            string _version = PrefsManager.Instance.GameVersion();
            // A missing stored version, or one that differs from Application.version, earns 500
            // coins. Saving the current version right afterwards means each version pays out only
            // once.
            if ((_version == null) || (_version.Length == 0)) {
                // バージョン未記録
                blBonus = true;
            }
            else if (Application.version != _version) {
                // アップデート
                blBonus = true;
            }
            PrefsManager.Instance.saveGameVersion(Application.version);

            if (blBonus) {
                string _msgU = GameManager.instance.LocalizedString("BONUS_Upd_Msg");
                _msgU = _msgU + GameManager.instance.LocalizedString("DAY_Msg20") + "500" + GameManager.instance.LocalizedString("BONUS_Bottom");
                SelectDialogController.Show(GameManager.instance.LocalizedString("BONUS_Upd_Title"), null, _msgU);
                AddBonusCoin(500);
            }

        }

        // Runs after either branch has set the prize list, which setupTodayItem reads.
        todaysItemView.setupTodayItem();

        ShowButtons(true);

    }

    public void TappedTweet() {
        string _msgShare = GameManager.instance.LocalizedString("Share_Title") + GameManager.instance.LocalizedString("Share_Tag");
        GameManager.instance.GetShareData(_msgShare);

        GameManager.instance.ShareTwitterNoImage();
    }

	public void openSettings()
	{
        // Clicks stay disabled until the settings window's close callback re-enables them.
        GameManager.instance.ClickDisable(true);


        SonotaCanvasControllerOptions _options = new SonotaCanvasControllerOptions
        {
            closeButtonDelegate = () => {
                // Reapplies the localized text and then the stored Game Center choice, turning the
                // service on or off to match it.
                LocalizeText();
                if (PrefsManager.Instance.GameCenterOnOff() == 1) {
                    // Show
                    GameCenterAccess.instance.StartGameCenter();
                    btnGameCenter.SetActive(true);
                    btnGameCenter2.SetActive(true);
                }
                else {
                    // Hide
                    GameCenterAccess.instance.GameCenterOff();
                    btnGameCenter.SetActive(false);
                    btnGameCenter2.SetActive(false);
                }
                GameManager.instance.ClickDisable(false);
            },
        };
        SonotaCanvasController.Show(_options);
    }

    public void OnGamecenterButtonTapped() {

        GameCenterAccess.instance.StartGameCenter();
        GameCenterAccess.instance.ShowLeaderboard();
    }

    public void OnGamecenter2ButtonTapped() {

        GameCenterAccess.instance.StartGameCenter();
        GameCenterAccess.instance.ShowAchievements();
    }

    public void TappedStart () {

        AppSound.instance.PlayStart0();
        sliderUI.SetActive(true);
        sliderUI.GetComponent<LoadingUIController>().Loading();
        StartCoroutine("LoadCatcherScene");
	}

    private IEnumerator LoadCatcherScene() {
        // Waits 0.9 s after the loading UI appears before starting the load.
        yield return new WaitForSeconds(0.9f);
        async = SceneManager.LoadSceneAsync("Catcher");
        while (!async.isDone) {
            // Unity's async progress only reaches 0.9 during loading, so it is rescaled: 0.45
            // becomes 0.5, and 0.9 fills the slider.
            var _progress = Mathf.Clamp01(async.progress / 0.9f);
            sliderUI.GetComponent<LoadingUIController>().loadingSlider.value = _progress;
            yield return null;
        }
    }

    public void TappedPrize() {
        AppSound.instance.PlayStart0();
        GameManager.instance.ChangeScene(GameManager.GAME_SCENE.PRIZE);
    }

    public void TappedPrivacy () {

        // Cancel only closes the dialog, and OK opens the privacy policy page in the browser.
        SimpleDialogCanvasOptions openPrivacy = new SimpleDialogCanvasOptions
        {
            cancelButtonTitle = GameManager.instance.LocalizedString("PRY_cancel"),
            okButtonTitle = GameManager.instance.LocalizedString("PRY_open"),
            cancelButtonDelegate = () => {
            },
            okButtonDelegate = () => {
                Application.OpenURL("http://publisher.example/ios/mascot2018/policy-jp.html");
            },
        };
        SimpleDialogCanvasController.Show(null, GameManager.instance.LocalizedString("PRY_open_msg"), openPrivacy);

	}

    public void tappedClose() {

        // Application.Quit has no effect in the Editor.
        Application.Quit();
    }

}
