using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// okButtonTitle is optional; the callers shown here leave it unset.
/// </summary>
public class SelectDialogOptions {	
	public Action cancelButtonDelegate;
    public Action okButtonDelegate;
    public string okButtonTitle;
}
