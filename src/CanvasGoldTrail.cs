using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Logs the target's world position, local position and local angles on start; img is not used.
/// </summary>
public class CanvasGoldTrail : MonoBehaviour {

    [SerializeField] RectTransform targetState;
    [SerializeField] Image img;

    void Start () {
        Debug.Log("State x: " + targetState.position.x + "y: " + targetState.position.y);
        Debug.Log("State x: " + targetState.localPosition.x + "y: " + targetState.localPosition.y);
        Debug.Log("State x: " + targetState.localEulerAngles.x+ "y: " + targetState.localEulerAngles.y);
    }
	
}
