/*
 * Gives the start button a pressed look and starts a catch on release. Pressing swaps in the on
 * sprite and drops the label 12 units. Releasing restores both, sets MissionCatcherManager to
 * StartCatching, plays the coin sound and sets the event name to "catching".
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MissionButtonController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] private Sprite imgOff;
    [SerializeField] private Sprite imgOn;
    [SerializeField] private GameObject texts;
    void Start()
    {
    }
    public void OnPointerDown(PointerEventData data)
    {
        gameObject.GetComponent<Image>().sprite = imgOn;
        Vector3 ltf = texts.transform.localPosition;
        ltf.y = -12f;
        texts.transform.localPosition = ltf;
    }

    public void OnPointerUp(PointerEventData data)
    {
        gameObject.GetComponent<Image>().sprite = imgOff;
        Vector3 ltf = texts.transform.localPosition;
        ltf.y = 0f;
        texts.transform.localPosition = ltf;
        MissionCatcherManager.instance._stateCatcherManager = MissionCatcherManager.Mission_CATCHER_SCENE.StartCatching;
        AppSound.instance.PlayInsertCoin();
        GameDefines.instance.gEventName = "catching";
    }
}
