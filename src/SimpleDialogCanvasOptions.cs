/*
 * Holds a title and a callback for each of two dialog buttons. Every field starts unset until a
 * caller fills it.
 */
using System;

public class SimpleDialogCanvasOptions{
    public string       cancelButtonTitle;// キャンセルボタンのタイトル
    public Action       cancelButtonDelegate;

    public string       okButtonTitle;
    public Action       okButtonDelegate;

}
