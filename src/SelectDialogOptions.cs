using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// okButtonTitle is optional; when it is unset the OK button keeps its own label.
/// </summary>
public class SelectDialogOptions {	
	public Action cancelButtonDelegate;
    public Action okButtonDelegate;
    public string okButtonTitle;
}
