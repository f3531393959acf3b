/*
 * One UI button that alternates between starting a catch and releasing it. Pointer down shows the
 * pressed sprite and lifts the cursor. In Catch state, pointer up lowers the arm and switches to
 * Release. In Release state, it drops the items, sets the manager to Catching and switches back to
 * Catch. The space key replays the same pointer events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BallMoveButtonController : MonoBehaviour , IPointerDownHandler, IPointerUpHandler
{
  public enum BALL_CATCHER_BUTTON_STATE
  {
    Catch = 0,
    Release = 1,
  }


  [SerializeField]
  private Sprite imgOff;

  [SerializeField]
  private Sprite imgOn;

  [SerializeField]
  private GameObject buttonCursor;

  [SerializeField]
  private GameObject catcher;

  private bool isCatch = false;

  BALL_CATCHER_BUTTON_STATE button_state = BALL_CATCHER_BUTTON_STATE.Catch;

  float btnOffY = -0.06f;
  float btnOnY = -0.12f;

  /// <summary>
  /// Resets the button to Catch without touching the sprite or cursor.
  /// </summary>
  public void InitButton(){
   button_state = BALL_CATCHER_BUTTON_STATE.Catch;
  }

  public void OnPointerDown(PointerEventData data)
  {
    if(this.button_state == BALL_CATCHER_BUTTON_STATE.Catch)
    {
      isCatch = true;
    }
    else
    {
      isCatch = false;
    }

   gameObject.GetComponent<Image>().sprite = imgOn;

   Vector3 cursorPos = buttonCursor.transform.localPosition;
   // Cursor local Y is 1 while pressed, 10.9 after a catch starts and 0 after a release.
   cursorPos.y = 1f;

   buttonCursor.transform.localPosition = cursorPos;
  }

  public void OnPointerUp(PointerEventData data)
  {
    if(this.button_state == BALL_CATCHER_BUTTON_STATE.Catch)
    {
      catcher.GetComponent<BallArmMoveController>().MoveCatchStart();
      gameObject.GetComponent<Image>().sprite = imgOff;

      Vector3 cursorPos = buttonCursor.transform.localPosition;
      cursorPos.y = 10.9f;
      buttonCursor.transform.localPosition = cursorPos;


      this.button_state = BALL_CATCHER_BUTTON_STATE.Release;
    }
    else
    {
      catcher.GetComponent<BallArmMoveController>().DropItem();
      gameObject.GetComponent<Image>().sprite = imgOff;

      Vector3 cursorPos = buttonCursor.transform.localPosition;
      cursorPos.y = 0f;
      buttonCursor.transform.localPosition = cursorPos;

      // Catching makes the manager hide both button canvases on its next Update and then wait in
      // CatchingWait.
      CatcherBallManager.instance._stateCatcherManager = CatcherBallManager.CATCHER_BALL_SCENE.Catching;
      InitButton();
    }
  }

   void Update()
   {
     if (Input.GetKeyDown (KeyCode.Space)) {
         // Null is passed because neither handler reads the event data.
         OnPointerDown (null);
     }
 
     if (Input.GetKeyUp (KeyCode.Space)) {
         OnPointerUp (null);
     }
   }
}
