/*
 * Shows a message window with a title, a message and an OK button. Show loads the prefab once,
 * instantiates it and fills it through UpdateContent. Pressing OK runs the optional callback, and
 * then the window destroys itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MessageCanvasOptions {	
	public Action okButtonDelegate;
}
	
public class MessageCanvasController : MonoBehaviour {
	[SerializeField]
	private Text			titleLabel;
	[SerializeField]
	private Text			messageLabel;
	[SerializeField]
	private Button			okButton;

	private static GameObject	prefab	= null;

	private Action			cancelButtonDelegate;
	private Action			okButtonDelegate;

	// 通常のメッセージ表示
	public static MessageCanvasController Show( string title, string message, MessageCanvasOptions options = null) {
		if ( prefab == null ) {
			prefab	= Resources.Load( "Prefab/Window/Message Canvas" ) as GameObject;
		}
		
		MessageCanvasController	controller	= Instantiate(  prefab ).GetComponent<MessageCanvasController>();
		controller.UpdateContent( title, message, options );
		
		return controller;
	}

	// タイトル 反映
	public void UpdateContent( string title, string message, MessageCanvasOptions options = null ) {
		titleLabel.text				= title;
		messageLabel.text			= message;
		
		// Without options the stored delegate is left as it was, so OK just closes the window.
		if ( options != null ) {
			okButtonDelegate			= options.okButtonDelegate;
		}
	}
	
	// ゲームへ
	public void Dismiss() {
		Destroy( gameObject );
	}
	
	// OKボタンが押された
	public void OnPressOKButton() {
		// The callback runs before Dismiss, so it still sees the live window.
		if ( okButtonDelegate != null ) {
			okButtonDelegate();
		}
		
		Dismiss();
	}
}
