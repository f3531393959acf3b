/*
 * Sets up the top bar's buttons for the current scene and keeps a coin counter whose on-screen
 * text is its working value. UpdateCoinCount loads the count from PrefsManager into the text,
 * AddCoin changes only the text, and SaveCoinCount parses it back, reports savings achievements
 * and stores it. Back taps go to the controller of the scene named by sceneTag.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// トップバーのコントローラ
/// </summary>
public class TopBarController : MonoBehaviour
{
    [SerializeField]
    private GameObject buttonShare;
    [SerializeField]
    private GameObject buttonSettings;
    [SerializeField]
    private GameObject buttonBack;
    [SerializeField]
    private Text coinText;
    [SerializeField]
    private int sceneTag = 0;

    void Start()
    {
        // Tag 0 shows settings and hides back; 1 and 2 do the reverse; any other value leaves both
        // as set in the scene.
        switch(sceneTag)
        {
            case 0:
                buttonSettings.SetActive(true);
                buttonBack.SetActive(false);
                break;
            case 1:
                buttonSettings.SetActive(false);
                buttonBack.SetActive(true);
                break;
            case 2: //キャッチャーゲーム
                buttonSettings.SetActive(false);
                buttonBack.SetActive(true);
                break;
        }

        UpdateCoinCount();
    }

    public void AddCoin(int num)
    {
        // int.Parse throws if the text is not a whole number or exceeds int range. The six-zero
        // format pads, e.g. 42 becomes 000042, and longer numbers keep all their digits.
        long wkVal = int.Parse(coinText.text);
        wkVal += num;
        coinText.text = string.Format("{0:000000}", wkVal);
    }

    public void SaveCoinCount()
    {
        long wkVal = int.Parse(coinText.text);
        // A count of a million also passes the 10,000 test, so both achievements are reported.
        if (wkVal >= 10000)
        {
            GameCenterAccess.instance.AchivementSavings();
            if (wkVal >= 1000000)
            {
                GameCenterAccess.instance.AchivementSavingsKing();
            }
        }
        PrefsManager.Instance.saveCoinCount(wkVal);
    }

    public void ShowButtons(bool blShow)
    {
        buttonBack.SetActive(blShow);
    }

    public void ShowShareButton(bool blShow)
    {
        buttonShare.SetActive(blShow);
    }

    public void UpdateCoinCount()
    {
        long wkVal = PrefsManager.Instance.CoinCount();
        coinText.text = string.Format("{0:000000}", wkVal);
    }

    //============================================================.
    //ボタンが押された時の挙動

    public void tappedBackButton()
    {
        // Only tags 1 and 2 have a back target; tag 0 and any other value do nothing.
        switch (sceneTag)
        {
            case 1:
                GameObject.FindWithTag("SelectSceneController").GetComponent<SelectSceneController>().TappedBack();
                break;
            case 2: //キャッチャーゲーム
                GameObject.FindWithTag("CatcherController").GetComponent<CatcherSceneController>().TappedBack();
                break;
        }
    }

    //歯車ボタン
    public void tappedSettnigButton()
    {
        GameObject.Find("TitleSceneController").GetComponent<TitleSceneController>().openSettings();
    }

    public void tappedShareButton()
    {
        GameManager.instance.OpenShare();
    }
}
