/*
 * Runs one catch as a chain of tweens and timers, with each stage starting the next from an
 * OnComplete callback or an Invoke. The player first moves the catcher with MoveSideStart and
 * MoveSideStop. MoveDownStart then lowers and opens the arm, closes it, raises and scores it,
 * returns home, drops the items and goes back to waiting. arm_state records the current stage for
 * ArmCatchController. The one tweener field holds the latest tween, which is what MoveSideStop
 * kills.
 */
using DG.Tweening;
using UnityEngine;

public class ArmMoveController : MonoBehaviour
{

    [SerializeField] GameObject catcher;
    [SerializeField] ArmCatchController armController;

    Tweener tweener;

    public ARM_SCENE arm_state = ARM_SCENE.WAITING;

    //----------------------------------------------------

    Vector3 catcherDefaultPosition;
    bool blStart = false;
    bool blStartForward = false;

    public enum ARM_SCENE
    {
        WAITING = 0,            // ボタン待ち状態
        START,                  // スタートボタンが押されて、ゲームがスタートした状態
        MOVE_HORIZON,           // 横移動中
        MOVE_FORWORD,           // 前後移動中
        DOWN,                   // 下に移動中(CatchDown or CatchUp)
        UP,                     // 上にあがっている最中
        MOVE_GOAL,              // ゴールへ移動中
        OPEN_GOAL,              // ゴールでアームをオープン

    }

    void Start()
    {
        // The start position is both the height the arm climbs back to and the home point it
        // returns to in CatchDone.
        catcherDefaultPosition = catcher.transform.localPosition;
    }

    //----------------------------------------------------------

    public void MoveSideStart(bool isHorizontal)
    {
        if (isHorizontal) {
            arm_state = ARM_SCENE.MOVE_HORIZON;
            // currentDis is the fraction of the X rail already covered, and the duration scales
            // with what is left. For example, x = 0.2 gives 0.5 covered, 0.5 remaining and a 1.3 s
            // tween. When exactly nothing remains, no tween starts.
            float currentDis = (catcher.transform.localPosition.x - (-1.1f)) / 2.6f;         // 移動距離（横）横のレールの距離は　-1.1 ~ 1.5 なので、2.6f
            float moveDis = (1-currentDis);
            if (moveDis != 0) {
                tweener = catcher.transform.DOLocalMoveX(1.1f, 2.6f*moveDis);
                tweener.SetEase(Ease.Linear);
                tweener.Play();
            }
        }
        else {
            arm_state = ARM_SCENE.MOVE_FORWORD;
            // Same scheme on Z. For example, z = 0.36 gives 0.5 covered and a 2 s tween.
            float currentDis = (catcher.transform.localPosition.z - (-1.64f)) / 4f;          // 移動距離（奥・手前）奥手前のレールの距離は　-1.64f ~ 2.36 なので、4f
            float moveDis = (1-currentDis);
            if (moveDis != 0) {
                tweener = catcher.transform.DOLocalMoveZ(1.64f, 4f*moveDis);
                tweener.SetEase(Ease.Linear);
                tweener.Play();
            }
        }

    }

    public void MoveSideStop()
    {

        // tweener is only set when a move was started.
        tweener.Kill();
    }

    public void MoveDownStart()
    {

        arm_state = ARM_SCENE.DOWN;
        GameDefines.instance.gEventName = "catchdown";

        blStart = false;

        armController.ArmOpenStart();

        // The arm opens while it descends 1.062 units over 3 s; reaching the bottom starts the
        // grab.
        tweener = catcher.transform.DOLocalMoveY(catcherDefaultPosition.y - 1.062f, 3.0f);
        tweener.SetEase(Ease.Linear);
        tweener.OnComplete(() => {
            CatchStart();
        });
        tweener.Play();
    }

    public void CatchStart()
    {

        arm_state = ARM_SCENE.DOWN;
        GameDefines.instance.gEventName = "catchup";

        armController.ArmCatchStart();

        // Invoke finds the method by this string name, so renaming ArmUpStart breaks the call. The
        // 4 s wait gives the hands time to close.
        Invoke("ArmUpStart", 4f);

    }

    void ArmUpStart()
    {

        // UP is set before scoring and before the rise, so an item that slips out from here on is
        // treated as a drop by OnTriggerExit.
        arm_state = ARM_SCENE.UP;
        armController.CheckPerfectCatch();

        tweener = catcher.transform.DOLocalMoveY(catcherDefaultPosition.y, 2.0f);
        tweener.SetEase(Ease.Linear);
        tweener.OnComplete(() => {
             armController.MoveToCatchedTarget();
            CatchDone();
        });
        tweener.Play();
    }

    void CatchDone()
    {

        arm_state = ARM_SCENE.MOVE_GOAL;

        tweener = catcher.transform.DOLocalMove(catcherDefaultPosition, 2.0f);
        tweener.SetEase(Ease.Linear);
        tweener.OnComplete(() => {
            armController.StopArmParticle();
            // The items are released under itemsFolder before the hands open, so they fall instead
            // of following the claw.
            armController.MoveToItemsFolder();
            DropItem();
        });
        tweener.Play();
    }

    void DropItem()
    {

        arm_state = ARM_SCENE.OPEN_GOAL;

        armController.ArmOpenAndCloseStart();

        Invoke("CheckGetItem", 1.5f);
    }

    void CheckGetItem()
    {
        arm_state = ARM_SCENE.WAITING;
        // While the manager is in EVENTIDLE, the arm only returns to WAITING and no next-catch
        // event is raised.
        if (CatcherManager.instance._stateCatcherManager != CatcherManager.CATCHER_SCENE.EVENTIDLE)
        {
            GameDefines.instance.gEventName = "nextcatch";
            CatcherManager.instance._stateCatcherManager = CatcherManager.CATCHER_SCENE.CheckAndEvent;
        }
    }
}
