/*
 * Runs a two-step catcher button. Each press moves the arm along the current axis while the button
 * is held. The first release stops the arm, switches the state and cursor to vertical, and enables
 * the gesture image. The second release stops the arm, starts it moving down, sets the catcher
 * manager to Catching and resets to horizontal. The Space key triggers the same press and release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;



public class MoveButtonController : MonoBehaviour,IPointerDownHandler,IPointerUpHandler {

    [SerializeField] Sprite imgOff;
    [SerializeField] Sprite imgOn;

    [SerializeField] GameObject buttonCursor;
    [SerializeField] Sprite imgCursorYoko;
    [SerializeField] Sprite imgCursorTate;

    [SerializeField] GameObject[] catchBtn;
    [SerializeField] GameObject catcher;

    /// <summary>
    /// Local y of a soft button when released and when pressed; catchBtn[0] is the horizontal
    /// button and catchBtn[1] the vertical one.
    /// </summary>
    private float btnOffY = -0.06f; 
    private float btnOnY = -0.12f;

    private bool isHorizontal;


    public enum CATCHER_BUTTON_STATE {
		Horizontal,Vertical
	}
	/// <summary>
	/// An enum field starts at its first member, so the first press is horizontal even before
	/// InitButton is called.
	/// </summary>
	private CATCHER_BUTTON_STATE button_state;
	
	public void InitButton()
	{
		button_state = CATCHER_BUTTON_STATE.Horizontal;
		buttonCursor.GetComponent<Image> ().sprite = imgCursorYoko;
	}

    //IPointerDownHandler
    public void OnPointerDown(PointerEventData data)
    {
        if (button_state == CATCHER_BUTTON_STATE.Horizontal)
		{
            isHorizontal = true;
			buttonCursor.GetComponent<Image> ().sprite = imgCursorYoko;
            //ソフトボタン
            Vector3 btnPos = catchBtn[0].transform.localPosition;
            btnPos.y = btnOnY;
            catchBtn[0].transform.localPosition = btnPos;
		} else
		{
            isHorizontal = false;
            Vector3 btnPos = catchBtn[1].transform.localPosition;
            btnPos.y = btnOnY;
            catchBtn[1].transform.localPosition = btnPos;
			
		}
        // Passes the axis to the arm: true during the first press, false during the second.
        catcher.GetComponent<ArmMoveController>().MoveSideStart(isHorizontal);

        this.gameObject.GetComponent<Image>().sprite = imgOn;

        //物理ボタン
        Vector3 cursorPos = buttonCursor.transform.localPosition;
        // While the button is held, the cursor is lowered to y = −12; both release branches set it
        // back to 0.
        cursorPos.y = -12;
        buttonCursor.transform.localPosition = cursorPos;
    }


    //IPointerUpHandler
    public void OnPointerUp(PointerEventData data)
    {
        // The state is read before it changes, so each release undoes the press that went through
        // the same branch.
        if (button_state == CATCHER_BUTTON_STATE.Horizontal)
        {
            button_state = CATCHER_BUTTON_STATE.Vertical;
            buttonCursor.GetComponent<Image>().sprite = imgCursorTate;

            catcher.GetComponent<ArmMoveController>().MoveSideStop();

            this.gameObject.GetComponent<Image>().sprite = imgOff;

            //物理ボタン
            Vector3 cursorPos = buttonCursor.transform.localPosition;
            cursorPos.y = 0;
            buttonCursor.transform.localPosition = cursorPos;

            //ソフトボタン
            Vector3 btnPos = catchBtn[0].transform.localPosition;
            btnPos.y = btnOffY;
            catchBtn[0].transform.localPosition = btnPos;

            //８の完了：ゲーム開始ボタン

            CatcherManager.instance.enableGestureImage();

        } else {
            //ソフトボタン
            Vector3 btnPos = catchBtn[1].transform.localPosition;
            btnPos.y = btnOffY;
            catchBtn[1].transform.localPosition = btnPos;

            catcher.GetComponent<ArmMoveController> ().MoveSideStop ();
			// The sideways movement is stopped before the downward move starts.
			catcher.GetComponent<ArmMoveController> ().MoveDownStart ();

            this.gameObject.GetComponent<Image>().sprite = imgOff;

            Vector3 cursorPos = buttonCursor.transform.localPosition;
            cursorPos.y = 0;
            buttonCursor.transform.localPosition = cursorPos;

	        //９の終了：ゲーム開始ボタンが消えて、キャッチャーゲーム開始  
			CatcherManager.instance._stateCatcherManager = CatcherManager.CATCHER_SCENE.Catching;
			// Going back to the horizontal state gets the button ready for the next round.
			InitButton ();

		}

    }

    //PCデバッグ用押し
    void Update () {
		if ( Input.GetKeyDown (KeyCode.Space) )
        {
            // Both handlers ignore the event data, so passing null works here.
            this.OnPointerDown(null);
		}

		if (Input.GetKeyUp (KeyCode.Space))
        {
            this.OnPointerUp(null);
        }
    }


}
