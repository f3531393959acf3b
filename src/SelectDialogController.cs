/*
 * Shows a modal message dialog built from a prefab, with a title, optional image, message,
 * optional sub-message and buttons. Show loads the prefab once into a static cache, creates a copy
 * and fills it through UpdateContent. The options decide the buttons: an OK callback gives a
 * Yes/No pair, otherwise a single button. Either button press runs its stored callback, if any,
 * and then destroys the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Select画面のコントローラー
/// </summary>
public class SelectDialogController : MonoBehaviour
{
    #region fields
    /// <summary>タイトルラベル</summary>
    [SerializeField] private Text       titleLabel;
    /// <summary>タイトルイメージ</summary>
    [SerializeField] private Image      titleImage;
    /// <summary>メッセージ</summary>
    [SerializeField] private Text       messageLabel;
    /// <summary>サブメッセージ</summary>
    [SerializeField] private Text       subMessageLabel;
    /// <summary>キャンセルボタン</summary>
    [SerializeField] private Button     cancelButton;
    /// <summary>決定ボタン</summary>
    [SerializeField] private Button     okButton;
    /// <summary>キャッシュ用</summary>
    private static GameObject           prefab;

    /// <summary>
    /// Set only when the options carry an OK callback. Otherwise they keep whatever value they
    /// already had.
    /// </summary>
    private Action                      cancelButtonDelegate;
    private Action                      okButtonDelegate;

    #endregion

    #region public
    
    public static SelectDialogController Show(string title, Sprite image, string message, string submessage = null, SelectDialogOptions options = null)
    {
        if(prefab == null)
        {
            prefab = Resources.Load("Prefab/Window/SelectDialog Canvas") as GameObject;
        }
        // Each call creates a new dialog object, and the caller gets its controller back.
        var controller = Instantiate(prefab).GetComponent<SelectDialogController>();
        controller.UpdateContent(title, image, message, submessage, options);
        return controller;
    }
    
    

    public void UpdateContent(string title, Sprite image, string message, string submessage, SelectDialogOptions options = null)
    {
        titleLabel.text = title;

        // A null image leaves the prefab's sprite in place.
        if(image != null)
        {
            titleImage.sprite = image;
        }

        messageLabel.text = message;

        // Once hidden, the sub-message label is never shown again, so a later call with text sets
        // the text but the label stays hidden.
        if(submessage == null || submessage.Length == 0)
        {
            subMessageLabel.gameObject.SetActive(false);
        }
        else
        {
            subMessageLabel.text = submessage;
        }

        if(options != null)
        {
            // With an OK callback, the labels are always Yes/No in the current language, even if
            // okButtonTitle is set. The cancel callback is copied even when it is null.
            if(options.okButtonDelegate != null)
            {
                okButtonDelegate     = options.okButtonDelegate;
                cancelButtonDelegate = options.cancelButtonDelegate;
                if(GameManager.instance.isJapanese())
                {
                    okButton.GetComponentInChildren<Text>().text = "はい！";
                    cancelButton.GetComponentInChildren<Text>().text = "いいえ";
                }
                else 
                {
                    okButton.GetComponentInChildren<Text>().text = "YES !";
                    cancelButton.GetComponentInChildren<Text>().text = "NO";
                }
                
            }
            else
            {
                // With options but no OK callback, cancelButtonDelegate is ignored and only the OK
                // button remains, labelled okButtonTitle or "Close".
                cancelButton.gameObject.SetActive(false);
                okButton.gameObject.SetActive(true);

                if(options.okButtonTitle != null)okButton.GetComponentInChildren<Text>().text = options.okButtonTitle;
                else                             okButton.GetComponentInChildren<Text>().text = "Close";
            }

        }
        else
        {
            // With no options at all, a single celebratory OK button is shown.
            cancelButton.gameObject.SetActive(false);
            okButton.gameObject.SetActive(true);
            okButton.GetComponentInChildren<Text>().text = GameManager.instance.isJapanese() ? "わーい" : "Yay !";
        }
    }


    /// <summary>
    /// 自分を削除する
    /// </summary>
    public void Dismiss()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// キャンセルボタン押下処理
    /// </summary>
    public void OnPressCancelButton()
    {
        // The callback runs before the dialog is destroyed, so it can still read the dialog's
        // state.
        if(cancelButtonDelegate != null) cancelButtonDelegate();
        Dismiss();
    }


    /// <summary>
    /// 決定ボタン押下処理
    /// </summary>
    public void OnPressOKButton()
    {
        if(okButtonDelegate != null) okButtonDelegate();
        Dismiss();
    }

    #endregion
}
