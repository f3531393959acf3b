/*
 * Drives the settings screen: background-music volume, a Game Center on/off switch, language
 * choice, an app link and close. Show loads the prefab once into a static cache, creates a copy
 * and fills it. UpdateContent reads the stored settings into the slider and labels and keeps the
 * close callback. Toggles write to PrefsManager and then refresh the labels. The slider value is
 * saved only in ReturnGame, so leaving through TappedThisApp discards volume changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Carries the callback that ReturnGame runs after saving settings.
/// </summary>
public class SonotaCanvasControllerOptions{
    public Action closeButtonDelegate;
}

/// <summary>
/// Sonotaの画面コントローラー
/// </summary>
public class SonotaCanvasController : MonoBehaviour
{
    private static GameObject prefab;


    [SerializeField] GameObject txtTitle;
    [SerializeField] GameObject txtGameCenter;
    [SerializeField] GameObject txtSound;
    [SerializeField] GameObject btnClose;
    [SerializeField] GameObject btnThisApp;
    [SerializeField] GameObject gamecenterObj;

    [SerializeField] GameObject lblGameCenter;

    [SerializeField] Slider bgmSlider;


    // 言語変更
    [SerializeField] GameObject txtLocalizeTitle;
    [SerializeField] GameObject btnJapanese;
    [SerializeField] GameObject btnEnglish;

    private Action closeButtonDelegate;



    public static SonotaCanvasController Show(SonotaCanvasControllerOptions options = null) {
        if(prefab == null)
        {
            prefab = Resources.Load("Prefab/Window/Sonota Canvas") as GameObject;
        }
        var controller = Instantiate(prefab).GetComponent<SonotaCanvasController>();
        controller.UpdateContent(options);
        
        
        return controller;
    }


    /// <summary>
    /// A stored value of 1 means on; any other value shows off.
    /// </summary>
    void LabelGameCenter(){
        if( PrefsManager.Instance.GameCenterOnOff() == 1 ){
            lblGameCenter.GetComponent<Text> ().text = GameManager.instance.isJapanese() ? "オン" : "ON";

        }else{
            lblGameCenter.GetComponent<Text> ().text = GameManager.instance.isJapanese() ? "オフ" : "OFF";
        }
    }

    /// <summary>
    /// Saves only on a real change. A stored true is treated as Japanese, and all text is then
    /// relabelled.
    /// </summary>
    public void tappedJapanese(){
        if( PrefsManager.Instance.Localize() == false ){
            PrefsManager.Instance.saveLocalize( true );
            LocalizeText();
        }
    }

    public void tappedEnglish(){
        if( PrefsManager.Instance.Localize() == true ){
            PrefsManager.Instance.saveLocalize( false );
            LocalizeText();
        }
    }


    /// <summary>
    /// Every label, including the Game Center state, is reloaded so the whole screen follows the
    /// new language.
    /// </summary>
    void LocalizeText(){
        txtTitle.GetComponent<Text> ().text = GameManager.instance.LocalizedString("Info_Title");
        txtGameCenter.GetComponent<Text> ().text = GameManager.instance.LocalizedString("Info_GameCenter");
        txtSound.GetComponent<Text> ().text = GameManager.instance.LocalizedString("Info_Sound");
        btnClose.GetComponentInChildren<Text>().text = GameManager.instance.LocalizedString("Info_Close");
        btnThisApp.GetComponentInChildren<Text>().text = GameManager.instance.LocalizedString("Info_ThisApp");
        txtLocalizeTitle.GetComponent<Text> ().text = GameManager.instance.LocalizedString("Info_Localize");
        btnJapanese.GetComponentInChildren<Text> (). text = GameManager.instance.LocalizedString("Info_JP");
        btnEnglish.GetComponentInChildren<Text> (). text = GameManager.instance.LocalizedString("Info_EN");
        LabelGameCenter();
    }


    public void UpdateContent(SonotaCanvasControllerOptions options = null){
        bgmSlider.value = PrefsManager.Instance.SoundBgm();
        Debug.Log("SoundBgm: " + PrefsManager.Instance.SoundBgm());
        LabelGameCenter();
        LocalizeText();

        // Replaces any earlier callback, so calling with null clears it.
        closeButtonDelegate = options != null ? options.closeButtonDelegate : null;
    }
    

    /// <summary>
    /// An empty sub-message hides that line, and with no OK callback the dialog shows a single
    /// Close button.
    /// </summary>
    void NetworkErrorMessage(){
        SelectDialogOptions _options = new SelectDialogOptions();
        _options.okButtonTitle = GameManager.instance.LocalizedString("Info_Close");

        SelectDialogController.Show(
            GameManager.instance.LocalizedString("GC_Msg_Title"), 
			null, 
			GameManager.instance.LocalizedString("Msg_NoInternet"), 
            "",
			_options
        );
    }


    public void ReturnGame(){
        AppSound.instance.PlayWater1();
        // Volume is saved only here, on close, not as the slider moves.
        PrefsManager.Instance.saveSoundBgm(bgmSlider.value);

        if(closeButtonDelegate != null)closeButtonDelegate();

        Destroy(this.gameObject);
    }



    /// <summary>
    /// Flips between 1 and 0. Any other stored value becomes 1.
    /// </summary>
    public void TappedGameCenter(){
        if( PrefsManager.Instance.GameCenterOnOff() == 1 ){
            PrefsManager.Instance.saveGameCenterOnOff(0);
        }else{
            PrefsManager.Instance.saveGameCenterOnOff(1);
        }

        LabelGameCenter();
    }

    /// <summary>
    /// Giving an OK callback makes the dialog a Yes/No prompt. The empty cancel action just closes
    /// it.
    /// </summary>
    public void TapQueryChan(){
        SelectDialogController.Show(
            GameManager.instance.LocalizedString("GC_Msg_Title"), 
			null, 
			GameManager.instance.LocalizedString("JmpQuery_Msg"), 
            "",
			new SelectDialogOptions{ 
				cancelButtonDelegate = () => {},
				okButtonDelegate = () => {
                    // Runs only when the player picks Yes.
                    Application.OpenURL("http://www.query-chan.com");
			    }
			}
        );

    }
    

    /// <summary>
    /// Opens the license screen and removes this one without saving the slider.
    /// </summary>
    public void TappedThisApp(){
        LicenseCanvasController.Show();
        AppSound.instance.PlayWater1();
        Destroy(this.gameObject);
    }
}
