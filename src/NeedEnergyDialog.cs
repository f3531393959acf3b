/*
 * Offers two ways to refill energy: spending coins at 100 per point, or watching a rewarded video
 * ad. Show instantiates the dialog and stores the energy bar, then UpdateContent localizes the
 * labels and works out how many points the coins can buy, capped by the room left under the
 * maximum. The up and down buttons adjust that count, and the point button confirms through a
 * SimpleDialogCanvasController before deducting coins and reporting the energy through
 * eneRecoveryDelegate. Ad rewards arrive as GoogleRewardAdController events: the reward event
 * reports the energy at once, and the close event plays the gain animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NeedEnergyDialogOptions {	
	public Action cancelButtonDelegate;
    public Action<int> eneRecoveryDelegate;
}

public class NeedEnergyDialog : MonoBehaviour {
    [SerializeField] private Text         titleLabel;
    [SerializeField] private Text         titleDesc;

    [SerializeField] private Text				pointTitleLabel;
    [SerializeField] private Image              pointImage;
    [SerializeField] private Text               pointDesc;
    [SerializeField] private Text               pointEneLabel;
    [SerializeField] private Text               pointUseLabel;
    [SerializeField] private Button             eneUpButton;
    [SerializeField] private Button             eneDownButton;
    [SerializeField] private Button				pointButton;
    [SerializeField] private Text				pointButtonLabel;

    [SerializeField] private Text				adsTitleLabel;
    [SerializeField] private Image              adsImage;
    [SerializeField] private Text               adsDesc;
    [SerializeField] private Text               adsDescOnryo;
    [SerializeField] private Button				adsButton;
    [SerializeField] private Text				adsUseLabel;
    [SerializeField] private Text				adsButtonLabel;

    [SerializeField] private ParticleSystem parGetPoint;
    [SerializeField] private GameObject 	upgradeWindow;
    [SerializeField] private Text 				upgradeWindowText;

    private static GameObject		prefab	= null;
	
    private Action cancelButtonDelegate;
    private Action<int> eneRecoveryDelegate;

    private long currentPoint;
	private int currentEne;
    private int recaveryPoint;
	/// <summary>
	/// Coin cost of one energy point; every cost and cap in the dialog is a multiple of it.
	/// </summary>
	private int oneEnePoint = 100;

	private EneTimerUIController enebar;
	private int maxEnergyPoint;
    /// <summary>
    /// The amount of energy the point button will buy. It is shown in pointEneLabel, which
    /// OnPressPointButton parses back.
    /// </summary>
    private int recoveryEneCount;

    private GoogleMobileAds.Api.RewardBasedVideoAd rewardBasedVideo;
    private bool blRewarded;
    private int rewardedPoint;

	public static NeedEnergyDialog Show ( EneTimerUIController bar, NeedEnergyDialogOptions options = null) {
		if ( prefab == null ) {
			prefab	= Resources.Load( "Prefab/Window/NeedEnergy Dialog" ) as GameObject;
		}
		
		NeedEnergyDialog	dialog	= Instantiate(  prefab ).GetComponent<NeedEnergyDialog>();
		// Must be set before UpdateContent, which reads the current energy from it.
		dialog.enebar		= bar;
        dialog.UpdateContent(options);
		
		return dialog;
	}

    public void updatePointView() {

        // Removing the handlers before adding them keeps a single subscription, even though this
        // runs when the dialog opens and again after each coin purchase.
        GoogleRewardAdController.instance.actRewarded -= VideoRewarded;
        GoogleRewardAdController.instance.actClose -= VideoClosed;
        GoogleRewardAdController.instance.actRewarded += VideoRewarded;
        GoogleRewardAdController.instance.actClose += VideoClosed;

        // Hides the gain banner. In the purchase callback this runs before AddEneAction, which
        // then shows the banner again.
        upgradeWindow.GetComponent<CanvasGroup>().alpha = 0;
        upgradeWindow.SetActive(false);
        maxEnergyPoint = PrefsManager.Instance.EnergyMaxPoint();
        currentEne = enebar.currentEnergyPoint();
        currentPoint = PrefsManager.Instance.CoinCount();
        // Example: 750 coins buys 7 points. With a maximum of 10 and current energy of 6 the room
        // is 4, so recoveryEneCount becomes 4 and the label reads 400. With fewer than 100 coins
        // the count is 0.
        int _maxEneByPoint = (int)(currentPoint / oneEnePoint);
        if (_maxEneByPoint > 0) {
            if (_maxEneByPoint >= maxEnergyPoint) {
                _maxEneByPoint = maxEnergyPoint;
            }
            int _maxEne = maxEnergyPoint - currentEne;
            if (_maxEneByPoint > _maxEne) {
                recoveryEneCount = _maxEne;
            }
            else {
                recoveryEneCount = _maxEneByPoint;
            }
        }
        else {
            recoveryEneCount = 0;
        }
        pointEneLabel.text = recoveryEneCount.ToString();
        pointUseLabel.text = GameManager.instance.LocalizedString("GE_p_usepoint") + (recoveryEneCount * oneEnePoint).ToString();
    }

    private void LocalizeDialog() {
        titleLabel.text = GameManager.instance.LocalizedString("GE_title");
        titleDesc.text = GameManager.instance.LocalizedString("GE_titleDesc");

        pointTitleLabel.text = GameManager.instance.LocalizedString("GE_p_title");
        pointDesc.text = GameManager.instance.LocalizedString("GE_p_desc");
        pointButtonLabel.text = GameManager.instance.LocalizedString("GE_p_button");

        adsTitleLabel.text = GameManager.instance.LocalizedString("GE_a_title");
        adsDesc.text = GameManager.instance.LocalizedString("GE_a_desc");
        adsDescOnryo.text = GameManager.instance.LocalizedString("GE_a_descOnryo");
        adsButtonLabel.text = GameManager.instance.LocalizedString("GE_a_button");
    }

    private void updatePointViewFromUpDown() {
        pointEneLabel.text = recoveryEneCount.ToString();
        pointUseLabel.text = GameManager.instance.LocalizedString("GE_p_usepoint") + (recoveryEneCount * oneEnePoint).ToString();
    }

    // ダイアログ 反映
    public void UpdateContent ( NeedEnergyDialogOptions options = null ) {
        // Requires an active object tagged UICamera that carries a Camera; that camera renders
        // this canvas.
        GetComponent<Canvas>().worldCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
        LocalizeDialog();
        updatePointView();
        
		// The delegates are taken after the point view is built. With no options both stay null.
		if ( options != null ) {
			cancelButtonDelegate			= options.cancelButtonDelegate;
            eneRecoveryDelegate         = options.eneRecoveryDelegate;
        }
	}

    // ダイアログ終了
    public void Dismiss() {
        // Unsubscribing here stops ad events from reaching a destroyed dialog.
        GoogleRewardAdController.instance.actRewarded -= VideoRewarded;
        GoogleRewardAdController.instance.actClose -= VideoClosed;

        Destroy (gameObject);
    }

    public void OnPressCancelButton() {
        if ( cancelButtonDelegate != null ) {
            cancelButtonDelegate();
        }
        Dismiss();
    }

    // ポイント獲得 ボタン
    public void OnPressPointButton() {

        // Reads the count from the label, which the up, down and refresh paths keep equal to
        // recoveryEneCount.
        int _takeEne = int.Parse(pointEneLabel.text);

        long _nowCoin = PrefsManager.Instance.CoinCount();
        int _usePoint = _takeEne * oneEnePoint;
        // Coins are read again here rather than taken from currentPoint. Example: 3 points cost
        // 300 and are allowed with 300 or more coins. With fewer than 100 coins the shortage
        // message appears whatever the count.
        if (_usePoint <= _nowCoin && _nowCoin >= oneEnePoint) {

            SimpleDialogCanvasOptions _options = new SimpleDialogCanvasOptions {
                cancelButtonTitle = GameManager.instance.LocalizedString("GE_p_up_cancel"),
                okButtonTitle = GameManager.instance.LocalizedString("GE_p_up_msgButton"),
                cancelButtonDelegate = () => {
                    return;
                },
                okButtonDelegate = () => {
                    UseCoin(_usePoint);
                    eneRecoveryDelegate.Invoke(_takeEne);
                    updatePointView();
                    AddEneAction(_takeEne);
                },
            };
            SimpleDialogCanvasController.Show(pointImage.sprite, GameManager.instance.LocalizedString("GE_p_up_msgHead") + _usePoint.ToString() + GameManager.instance.LocalizedString("GE_p_up_msgTail"), _options);
        }
        else {
            SimpleDialogCanvasOptions _options = new SimpleDialogCanvasOptions {
                cancelButtonTitle = GameManager.instance.LocalizedString("GE_NeedCancel"),
            };
            SimpleDialogCanvasController.Show(pointImage.sprite, GameManager.instance.LocalizedString("GE_NeedP"), _options);
        }
    }

    public void tappedEneUpButton() {
        // Example: with 400 coins, room of 3 and count 2, one tap raises the count to 3. A further
        // tap would cost 400 and pass the coin check, but it fails the room check, so the count
        // stays 3.
        int _eneUp = recoveryEneCount + 1;
        // Checked against coins and against the room left under the maximum, as updatePointView does.
        if ((_eneUp * oneEnePoint) <= currentPoint && _eneUp <= maxEnergyPoint - currentEne) {
            recoveryEneCount = _eneUp;
        }
        updatePointViewFromUpDown();
    }

    public void tappedEneDownButton() {
        int _eneDown = recoveryEneCount - 1;
        // The count never goes below 0, and the labels refresh either way.
        if (_eneDown >= 0) {
            recoveryEneCount = _eneDown;
        }
        updatePointViewFromUpDown();
    }

    /// <summary>
    /// Subtracts only when the balance covers num, but always writes the balance back. Returns
    /// whether the deduction happened.
    /// </summary>
    private bool UseCoin(int num) {
        bool blOK = false;

        long _nowCoin = PrefsManager.Instance.CoinCount();
        if (_nowCoin >= num) {
            _nowCoin = _nowCoin - num;
            blOK = true;
        }

        PrefsManager.Instance.saveCoinCount(_nowCoin);

        return blOK;
    }

    private void AddEneAction(int ene) {

        AppSound.instance.PlayUpgrade();

        // Stopping first lets a repeated gain restart the particle effect from the beginning.
        if (parGetPoint.isPlaying) {
            parGetPoint.Stop();
        }
        parGetPoint.Play();

        // Resets the banner to y 0 so that each animation starts from the same place.
        Vector3 _pos = upgradeWindow.transform.localPosition;
        _pos.y = 0;
        upgradeWindow.transform.localPosition = _pos;
        upgradeWindowText.text = GameManager.instance.LocalizedString("GE_up_head") + ene + GameManager.instance.LocalizedString("GE_up_tail");
        upgradeWindow.SetActive(true);

        // The banner rises to y 100 over 2 s while fading in over the first 1 s. The fade-out is
        // appended after that group, so it runs from 2 s to 3 s, and then the banner is
        // deactivated.
        DOTween.Sequence()
            .Append(upgradeWindow.transform.DOLocalMoveY(100, 2.0f))
            .Join(upgradeWindow.GetComponent<CanvasGroup>().DOFade(1, 1.0f))
            .Append(upgradeWindow.GetComponent<CanvasGroup>().DOFade(0, 1.0f))
            .OnComplete(() => {
                upgradeWindow.SetActive(false);
            }).Play();
    }

    // 動画視聴ボタン
    public void OnPressAdsButton() {
        Debug.Log("OnPressAdsButton !!");

        // Clears the result of any earlier video so that VideoClosed only animates for a reward
        // from this one.
        blRewarded = false;
        rewardedPoint = 0;
        // A false return means no video was shown. The player sees an error dialog and nothing is
        // granted.
        if (!GoogleRewardAdController.instance.ShowRewardBasedVideo()) {

            SimpleDialogCanvasOptions _options = new SimpleDialogCanvasOptions
            {
                cancelButtonTitle = "OK",
            };
            SimpleDialogCanvasController.Show(adsImage.sprite, GameManager.instance.LocalizedString("RWD_Err"), _options);

        }
    }

    // 動画終了イベント
    public void VideoClosed(System.Object sender, EventArgs args) {

        Debug.Log("VideoClosed !!");

        // Closing without the reward event grants nothing. The energy itself was already reported
        // in VideoRewarded.
        if (blRewarded) {
            StartCoroutine(addAdmobReward());
        }

    }
    IEnumerator addAdmobReward() {
        yield return new WaitForSeconds(0.5f);
        AddEneAction(rewardedPoint);
    }

    public void VideoRewarded(System.Object sender, EventArgs args) {

        Debug.Log("VideoRewarded !!");

        blRewarded = true;
        // The integer Range excludes its maximum, so the reward is 10 to 30 energy inclusive. It
        // is reported at once, while the animation waits for the close event.
        rewardedPoint = UnityEngine.Random.Range(10, 21 + 10);
        eneRecoveryDelegate.Invoke(rewardedPoint);

    }
}
