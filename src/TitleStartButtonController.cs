/*
 * Gives a title button its pressed look. On the first release only, it starts the game or opens
 * the prize scene through the title controller, depending on typeButton.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TitleStartButtonController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	[SerializeField] private Sprite imgOff;
	[SerializeField] private Sprite imgOn;
    [SerializeField] private TitleSceneController titleSceneController;
    [SerializeField] private int typeButton;

    /// <summary>
    /// Set on the first release and never cleared, so later releases only swap the sprite.
    /// </summary>
    private bool blStart;

	public void OnPointerDown ( PointerEventData data ) {
		gameObject.GetComponent<Image> ().sprite = imgOn;
	}

	public void OnPointerUp ( PointerEventData data ) {
		gameObject.GetComponent<Image> ().sprite = imgOff;
        if (!blStart) {
            blStart = true;
            if (typeButton == 0) {
                titleSceneController.TappedStart();
            }
            else {
                titleSceneController.TappedPrize();
            }
        }
	}
}
