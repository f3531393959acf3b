/*
 * Start button that spends energy for each play. Pressing swaps the sprite and lowers the label,
 * and releasing restores them and tries to spend playPoint energy. If spending fails, the top bar
 * buttons are hidden and an energy dialog opens. If it succeeds, the play count is incremented and
 * saved, the active catcher manager switches to StartCatching, and the insert-coin sound plays.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StartButtonController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    [SerializeField] Sprite imgOff;
    [SerializeField] Sprite imgOn;

    [SerializeField] GameObject texts;
    EneTimerUIController enebar;
    TopBarController topbar;
    [SerializeField]
    int playPoint = 5;

    // Use this for initialization
    void Start()
    {
        // Both bars are found by tag in Start; OnPointerUp uses them, so the tagged objects must
        // exist when the scene starts.
        topbar = GameObject.FindWithTag("TopBar").GetComponent<TopBarController>();
        enebar = GameObject.FindWithTag("EneBar").GetComponent<EneTimerUIController>();
    }

    public void OnPointerDown(PointerEventData data)
    {
        this.gameObject.GetComponent<Image>().sprite = imgOn;

        Vector3 textpos = texts.transform.localPosition;
        textpos.y = -12;
        texts.transform.localPosition = textpos;

    }


    //IPointerUpHandler
    public void OnPointerUp(PointerEventData data)
    {
        this.gameObject.GetComponent<Image>().sprite = imgOff;

        Vector3 textpos = texts.transform.localPosition;
        textpos.y = 0;
        texts.transform.localPosition = textpos;

        //10の完了：キャッチャーゲーム開始
        if (!enebar.useEnergy(playPoint))
        {
            topbar.ShowButtons(false);
            // Cancelling the dialog shows the top bar buttons again; recovering energy charges the
            // bar and updates the coin count.
            NeedEnergyDialog.Show(enebar, new NeedEnergyDialogOptions() {
                cancelButtonDelegate = () => { topbar.ShowButtons(true); },
                eneRecoveryDelegate = (num) =>
                    {
                        enebar.chargeEnegyFromAds(num);
                        topbar.UpdateCoinCount();
                    }
            });
            return;
        }

        //プレイ回数を保存する
        int playCount = PrefsManager.Instance.PlayCount();
        playCount++;
        PrefsManager.Instance.savePlayCount(playCount);
        // The check uses >=, so Achivement100times is called on the 100th play and on every play
        // after it.
        if (playCount >= 100)
        {
            GameCenterAccess.instance.Achivement100times();
        }

        // The ball catcher manager is used when an instance exists; otherwise the state is set on
        // CatcherManager.
        if (CatcherBallManager.instance) CatcherBallManager.instance._stateCatcherManager = CatcherBallManager.CATCHER_BALL_SCENE.StartCatching;
        else CatcherManager.instance._stateCatcherManager = CatcherManager.CATCHER_SCENE.StartCatching;
        AppSound.instance.PlayInsertCoin();

        GameDefines.instance.gEventName = "catching";
    }
}
