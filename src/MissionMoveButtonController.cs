/*
 * Drives the mission catcher arm with one button used twice per catch. The first press moves the
 * arm along one axis until release, and that release switches to the second stage. The next press
 * moves it along the other axis until release; that release stops it, starts the drop, sets the
 * mission manager to Catching and resets to the first stage. Each stage lowers its own catchBtn
 * image while held, and the Space key feeds the same handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
///  ミッションのアーム移動ボタンのコントローラクラス
/// </summary>
///  
public class MissionMoveButtonController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public enum CATCHER_BUTTON_STATE
    {
        Horizontal = 0,
        Vertical = 1,
    }

    [SerializeField]
    private Sprite imgOff;
    [SerializeField]
    private Sprite imgOn;
    [SerializeField]
    private GameObject buttonCursor;
    [SerializeField]
    private Sprite imgCursorYoko;
    [SerializeField]
    private Sprite imgCursorTate;
    [SerializeField]
    private GameObject[] catchBtn;
    [SerializeField]
    private GameObject catcher;

    private bool isHorizontal;
    /// <summary>
    /// Starts as Horizontal, the enum's zero value, even before InitButton runs.
    /// </summary>
    private CATCHER_BUTTON_STATE button_state;

    /// <summary>
    /// Local y of a catchBtn image when released and when pressed; a held button sits 0.06 lower.
    /// </summary>
    private float btnOffY = -0.06f;
    private float btnOnY = -0.12f;

    public void InitButton()
    {
        button_state = CATCHER_BUTTON_STATE.Horizontal;
        buttonCursor.GetComponent<Image>().sprite = imgCursorYoko;
    }

    //ボタンが押された時
    public void OnPointerDown(PointerEventData data)
    {
        if (button_state == CATCHER_BUTTON_STATE.Horizontal)
        {
            isHorizontal = true;
            buttonCursor.GetComponent<Image>().sprite = imgCursorYoko;
            Vector3 btnPos = catchBtn[0].transform.localPosition;
            btnPos.y = btnOnY;
            catchBtn[0].transform.localPosition = btnPos;
        }
        else
        {
            isHorizontal = false;
            Vector3 btnPos = catchBtn[1].transform.localPosition;
            btnPos.y = btnOnY;
            catchBtn[1].transform.localPosition = btnPos;
        }
        // The flag passed to MoveSideStart follows the stage: true in the first, false in the
        // second.
        catcher.GetComponent<MissionArmMoveController>().MoveSideStart(isHorizontal);
        gameObject.GetComponent<Image>().sprite = imgOn;

        Vector3 cursorPos = buttonCursor.transform.localPosition;
        cursorPos.y = -12f;
        buttonCursor.transform.localPosition = cursorPos;
    }

    //ボタンが離された時
    public void OnPointerUp(PointerEventData data)
    {
        if (button_state == CATCHER_BUTTON_STATE.Horizontal)
        {
            button_state = CATCHER_BUTTON_STATE.Vertical;
            buttonCursor.GetComponent<Image>().sprite = imgCursorTate;
            catcher.GetComponent<MissionArmMoveController>().MoveSideStop();
            gameObject.GetComponent<Image>().sprite = imgOff;

            Vector3 cursorPos = buttonCursor.transform.localPosition;
            cursorPos.y = 0f;
            buttonCursor.transform.localPosition = cursorPos;

            Vector3 btnPos = catchBtn[0].transform.localPosition;
            btnPos.y = btnOffY;
            catchBtn[0].transform.localPosition = btnPos;
            // Returning here keeps the first release from also starting the drop.
            return;
        }

        Vector3 verticalBtnPos = catchBtn[1].transform.localPosition;
        verticalBtnPos.y = btnOffY;
        catchBtn[1].transform.localPosition = verticalBtnPos;

        catcher.GetComponent<MissionArmMoveController>().MoveSideStop();
        catcher.GetComponent<MissionArmMoveController>().MoveDownStart();
        gameObject.GetComponent<Image>().sprite = imgOff;

        Vector3 verticalCursorPos = buttonCursor.transform.localPosition;
        verticalCursorPos.y = 0f;
        buttonCursor.transform.localPosition = verticalCursorPos;

        // Hands over to the catching phase before the button is reset for the next catch.
        MissionCatcherManager.instance._stateCatcherManager = MissionCatcherManager.Mission_CATCHER_SCENE.Catching;
        InitButton();
    }

    //スペースキーでもボタン操作できるようにする
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Neither handler reads its pointer data, so null is passed for the keyboard.
            OnPointerDown(null);
        }
        if (Input.GetKeyUp(KeyCode.Space))
        {
            OnPointerUp(null);
        }
    }
}
