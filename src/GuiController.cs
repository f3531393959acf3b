/*
 * Spawns short-lived UI text popups over a 3D world point: each method instantiates a prefab,
 * parents it under textsPlace, projects the point to screen space and then into mainCanvas's local
 * space, and destroys the popup after two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiController : MonoBehaviour {
    [SerializeField]
    GameObject mainCanvas;
    [SerializeField]
    GameObject uiText;
    [SerializeField]
    GameObject uiTextMessage;
    [SerializeField]
    GameObject textsPlace;
    public void AddTextPopup(Vector3 target, string str) {
		GameObject popup = Instantiate(uiText);
        popup.GetComponent<Text>().text = str;
        popup.transform.SetParent(textsPlace.transform, false);
        RectTransform canvasRect = mainCanvas.GetComponent<RectTransform>();
        // The jitter keeps repeated popups from stacking: x shifts up to 0.3 either way and y
        // lifts 0.3 to 0.7, so a target at (1, 2, 0) lands between x 0.7–1.3 and y 2.3–2.7.
        Vector2 pos = RectTransformUtility.WorldToScreenPoint(Camera.main, new Vector3(target.x + Random.Range(-0.3f, 0.3f),
            target.y + Random.Range(0.3f, 0.7f), target.z));
        Vector2 outPos = Vector2.zero;
        // Converts the screen point into coordinates local to mainCanvas's rectangle, with
        // Camera.main as the camera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRect, pos,
            Camera.main, out outPos);
        popup.GetComponent<RectTransform>().localPosition = outPos;
        Destroy(popup, 2f);
    }
    public void AddTarinaiMessage(Vector3 target) {
        GameObject popup = Instantiate(uiTextMessage);
        // The message language follows GameManager.instance.isJapanese(), and unlike AddTextPopup
        // it uses a fixed 0.7 lift with no jitter.
        popup.GetComponent<Text>().text = GameManager.instance.isJapanese()?"足りないデス。。" : "Not enough.";
        popup.transform.SetParent(textsPlace.transform, false);
        RectTransform canvasRect = mainCanvas.GetComponent<RectTransform>();
        Vector2 pos = RectTransformUtility.WorldToScreenPoint(Camera.main, new Vector3(target.x,
            target.y + 0.7f, target.z));
        Vector2 outPos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRect, pos,
            Camera.main, out outPos);
        popup.GetComponent<RectTransform>().localPosition = outPos;
        Destroy(popup, 2f);
    }
}
