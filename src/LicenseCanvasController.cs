/*
 * Shows a license and information window. Show loads the window prefab from Resources once,
 * instantiates a fresh copy on each call and fills its texts through UpdateContent. The button
 * handlers play a sound, then either destroy the window or show a SelectDialogController
 * confirmation before opening an external page.
 */
using UnityEngine;
using UnityEngine.UI;

public class LicenseCanvasController : MonoBehaviour {
    [SerializeField]
    private GameObject			txtTitle;
    [SerializeField]
    private GameObject			txtLicense;
    [SerializeField]
    private GameObject          txtTitleOthers;
    [SerializeField]
    private GameObject          txtChristmass;
    [SerializeField]
    private GameObject          btnChristmass;
    [SerializeField]
    private GameObject			txtDev;
    [SerializeField]
    private GameObject          txtBrivotia;
    [SerializeField]
    private GameObject			btnClose;
    [SerializeField]
    private GameObject			btnReview;

    /// <summary>
    /// Shared across all instances. It is loaded on the first Show and reused afterwards, so each
    /// later call only instantiates.
    /// </summary>
    private static GameObject				prefab				= null;

    public static LicenseCanvasController Show () {
        if (prefab == null) {
            prefab				= Resources.Load( "Prefab/Window/License Canvas" ) as GameObject;
        }

        // The prefab must carry a LicenseCanvasController on its root, or GetComponent returns
        // null and UpdateContent throws.
        LicenseCanvasController controller		= Instantiate( prefab ).GetComponent<LicenseCanvasController>();
        controller.UpdateContent();
        return controller;

    }
    /// <summary>
    /// Labels get their text through GetComponent. Buttons use GetComponentInChildren, so their
    /// Text may sit on a child object.
    /// </summary>
    private void LocalizeText() {
        txtTitle.GetComponent<Text>().text = GameManager.instance.LocalizedString("Info_LicenseTitle");
        txtLicense.GetComponent<Text>().text = GameManager.instance.LocalizedString("Info_License");
        txtTitleOthers.GetComponent<Text>().text = GameManager.instance.LocalizedString("Info_OtherApp");
        txtChristmass.GetComponent<Text>().text = GameManager.instance.LocalizedString("Info_Christmas");
        btnChristmass.GetComponentInChildren<Text>().text = GameManager.instance.LocalizedString("Info_Download");
        txtDev.GetComponent<Text>().text = GameManager.instance.LocalizedString("Info_DevTitle");
        btnClose.GetComponentInChildren<Text>().text = GameManager.instance.LocalizedString("Info_Close");
        btnReview.GetComponentInChildren<Text>().text = GameManager.instance.LocalizedString("Info_Review");
    }

    // タイトル 反映
    public void UpdateContent () {
        LocalizeText();
    }

    // ゲームへ
    public void ReturnGame () {
        AppSound.instance.PlayWater1();
        // Destroying the instantiated root closes the whole window.
        Destroy(gameObject);
    }

    public void TappedReview () {
        AppSound.instance.PlayWater1();

        string _URL = "";
        if (_URL.Length > 0) {
            Application.OpenURL(_URL);
        }
    }

    public void TappedChristmass () {
        AppSound.instance.PlayWater1();

        string _URL = "";
        if (_URL.Length > 0) {
            Application.OpenURL(_URL);
        }
    }
    public void TappedQueryChan () {

        // Cancel only closes the confirmation, and OK opens the external page in the system
        // browser.
        SelectDialogOptions _options = new SelectDialogOptions
        {
            cancelButtonDelegate = () => {
                return;
            },
            okButtonDelegate = () => {
                // Go URL
                Application.OpenURL ("https://mascot-apps-contest.azurewebsites.net");
            },
        };
        SelectDialogController.Show(GameManager.instance.LocalizedString("GC_Msg_Title"), null, GameManager.instance.LocalizedString("JmpQuery_Msg"),"", _options);

    }
}
