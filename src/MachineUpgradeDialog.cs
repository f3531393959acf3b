/*
 * Holds optional callbacks for cancel, OK and point updates. The dialog component itself defines
 * no behaviour.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MachineUpgradeDialogOptions {	
	public Action cancelButtonDelegate;
	public Action okButtonDelegate;
	public Action pointUpdateDelegate;
}

public class MachineUpgradeDialog : MonoBehaviour {
}
