/*
 * Shows a dialog from the SimpleDialog window prefab: Show loads the prefab once into a static
 * cache, clones it and fills the clone through UpdateContent. UpdateContent hides the image when
 * the sprite is null and hides each button whose title is null, and it stores the options'
 * delegates; a press runs the matching delegate, if any, and then destroys the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 画像とメッセージ、OK/キャンセルボタンのダイアログ
/// </summary>
public class SimpleDialogCanvasController : MonoBehaviour
{
    #region fields
    /// <summary>画像（null なら非表示）</summary>
    [SerializeField] private Image      image;
    /// <summary>メッセージ</summary>
    [SerializeField] private Text       messageLabel;
    /// <summary>キャンセルボタン（ラベルは子の Text）</summary>
    [SerializeField] private Button     cancelButton;
    /// <summary>決定ボタン（ラベルは子の Text）</summary>
    [SerializeField] private Button     okButton;
    /// <summary>キャッシュ用</summary>
    private static GameObject           prefab;

    /// <summary>
    /// Replaced on every UpdateContent call, so reusing a shown dialog also swaps its callbacks.
    /// </summary>
    private Action                      cancelButtonDelegate;
    private Action                      okButtonDelegate;

    #endregion

    #region public

    public static SimpleDialogCanvasController Show(Sprite image, string message, SimpleDialogCanvasOptions options)
    {
        if(prefab == null)
        {
            // A missing prefab leaves null, and Instantiate then throws; a loaded prefab stays
            // cached for later dialogs.
            prefab = Resources.Load("Prefab/Window/SimpleDialog Canvas") as GameObject;
        }
        var controller = Instantiate(prefab).GetComponent<SimpleDialogCanvasController>();
        controller.UpdateContent(image, message, options);
        return controller;
    }

    /// <summary>
    /// A button whose title is null stays hidden.
    /// </summary>
    public void UpdateContent(Sprite sprite, string message, SimpleDialogCanvasOptions options)
    {
        image.gameObject.SetActive(sprite != null);
        image.sprite = sprite;
        messageLabel.text = message;

        cancelButtonDelegate = options.cancelButtonDelegate;
        okButtonDelegate     = options.okButtonDelegate;
        SetButton(cancelButton, options.cancelButtonTitle);
        SetButton(okButton, options.okButtonTitle);
    }

    private void SetButton(Button button, string title)
    {
        button.gameObject.SetActive(title != null);
        if(title != null) button.GetComponentInChildren<Text>().text = title;
    }

    public void Dismiss()
    {
        Destroy(this.gameObject);
    }

    public void OnPressCancelButton()
    {
        // The callback runs before Dismiss; Unity defers Destroy to the end of the frame, so the
        // dialog is still there for the rest of it.
        if(cancelButtonDelegate != null) cancelButtonDelegate();
        Dismiss();
    }

    public void OnPressOKButton()
    {
        if(okButtonDelegate != null) okButtonDelegate();
        Dismiss();
    }

    #endregion
}
