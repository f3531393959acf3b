/*
 * Slides the claw rig horizontally from joystick input each frame and runs the timed catch
 * sequence. MoveCatchStart opens the hands and lowers moveTarget over 2 s, then CatchStart closes
 * them. After 4 s ArmUpStart raises the rig over 2 s and has the catch controller keep what it
 * holds. DropItem releases the items and cycles the hands, and 1.5 s later CheckGetItem pushes the
 * manager to EndCatching. Each stage also writes gEventName on GameDefines.
 */
using UnityEngine;
using DG.Tweening;

public class BallArmMoveController : MonoBehaviour
{
  public enum BALL_ARM_SCENE
  {
    WAITING = 0,
    START,
    MOVE_BEFORE,
    MOVE_AFTER,
    DOWN,
    UP,
    MOVE_GOAL,
    OPEN_GOAL,
  }

  [SerializeField]
  private GameObject catcher;

  [SerializeField]
  private GameObject moveTarget;

  [SerializeField]
  private Joystick joystick;

  private float moveSpeed = 0.5f;

  Tweener tweener;

  Vector3 firstPos;

  public BALL_ARM_SCENE arm_state = BALL_ARM_SCENE.WAITING;
  Vector3 catcherDefaultPosition;

  void Start()
  {
   firstPos = moveTarget.transform.localPosition;

    // Local Y at start is the rise height; the lowering tween goes 1.097 below it.
    catcherDefaultPosition = moveTarget.transform.localPosition;
  }

  void Update()
  {
	// Movement uses moveTarget's own right and forward axes; normalizing gives a fixed 0.5 units/s
	// for any non-zero stick tilt, and zero input stays zero.
	var direction = moveTarget.transform.right * joystick.Horizontal + moveTarget.transform.forward * joystick.Vertical;

	direction.Normalize();
	
	moveTarget.transform.Translate(direction * moveSpeed * Time.deltaTime, Space.World);
  }

  public void MoveCatchStart()
  {
    GameDefines.instance.gEventName = "catchdown";

    catcher.GetComponent<BallArmCatchController>().ArmOpenStart();

    // Lowering starts together with the hands opening (1 s), so they are open before the 2 s
    // descent ends.
    tweener = moveTarget.transform.DOLocalMoveY(catcherDefaultPosition.y - 1.097f, 2)
          .SetEase(Ease.Linear)
          .OnComplete(() =>
          {
            CatchStart();
          });
    tweener.Play();
    }

  public void CatchStart()
  {
    GameDefines.instance.gEventName = "catchup";

    catcher.GetComponent<BallArmCatchController>().ArmCatchStart();

    // The 4 s delay covers the 2 s close tween before the rise; Invoke looks the method up by
    // name, so renaming ArmUpStart would silently stop the rise.
    Invoke("ArmUpStart", 4f);
  }

  void ArmUpStart()
  {
    tweener = moveTarget.transform.DOLocalMoveY(catcherDefaultPosition.y, 2)
          .SetEase(Ease.Linear)
          .OnComplete(() =>
          {
            // Items are parented to the catch folder only after the rig is back at its start
            // height.
            catcher.GetComponent<BallArmCatchController>().MoveToCatchedTarget();

            CatchDone();
          });
    tweener.Play();
  }

  void CatchDone()
  {
  }

  public void DropItem()
  {
    catcher.GetComponent<BallArmCatchController>().MoveToItemsFolder();
    catcher.GetComponent<BallArmCatchController>().ArmOpenAndCloseStart();

    // The 1.5 s delay gives the open-and-close cycle time to drop the items first.
    Invoke("CheckGetItem", 1.5f);
  }

  void CheckGetItem()
  {
    // EVENTIDLE is the state kept while item-get events run, and it is not overwritten here.
    if (CatcherBallManager.instance._stateCatcherManager != CatcherBallManager.CATCHER_BALL_SCENE.EVENTIDLE)
    {
      CatcherBallManager.instance._stateCatcherManager = CatcherBallManager.CATCHER_BALL_SCENE.EndCatching;
    }
  }
}
