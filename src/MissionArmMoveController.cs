/*
 * Moves the crane head through one catch as a fixed chain. MoveSideStart and MoveSideStop slide it
 * along X or Z. MoveDownStart opens the claws and lowers it, CatchStart closes them, ArmUpStart
 * grades and raises, CatchDone carries the items back, and DropItem releases them before handing
 * control back to MissionCatcherManager. Each step starts from the tween completion or Invoke of
 * the step before it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MissionArmMoveController : MonoBehaviour
{
    [SerializeField] private GameObject catcher;
    [SerializeField] private MissionArmCatchController armController;
    Tweener tweener;

    public enum Misson_ARM_SCENE
    {
        WAITING = 0,
        START,
        MOVE_HORIZON,
        MOVE_FORWORD,
        DOWN,
        UP,
        MOVE_GOAL,
        OPEN_GOAL,
    }
    public Misson_ARM_SCENE arm_state;
    private Vector3 catcherDefaultPosition;

    private bool blStart;
    private bool blStartForward;

    void Start()
    {
        // Captured once; the descent, lift and return are all measured from this local position.
        catcherDefaultPosition = catcher.transform.localPosition;
    }

    /// <summary>
    /// 右へ移動開始
    /// </summary>
    public void MoveSideStart(bool isHorizontal)
    {
        if (isHorizontal)
        {
            // The duration shrinks linearly with the current x: at x = -1.1 the move to 1.1 takes
            // 2.6 s, while at x = 0.2, d = 0.5 and it takes 1.3 s.
            float d = 1 - (catcher.transform.localPosition.x + 1.1f) / 2.6f;
            if (d != 0)
            {
                tweener = catcher.transform.DOLocalMoveX(1.1f, 2.6f * d).SetEase(Ease.Linear);
                tweener.Play();
            }
        }
        else {
            // Same rule on Z: at z = -1.64 the move to 1.64 takes 4 s, while at z = 0.36, d = 0.5
            // and it takes 2 s.
            float d = 1 - (catcher.transform.localPosition.z + 1.64f) / 4f;
            if (d != 0)
            {
                tweener = catcher.transform.DOLocalMoveZ(1.64f, 4f * d).SetEase(Ease.Linear);
                tweener.Play();
            }
        }
    }

    /// <summary>
    /// 右の移動を停止
    /// </summary>
    public void MoveSideStop()
    {
        // Kill() stops at the current spot instead of jumping to the target.
        tweener.Kill();
    }

    /// <summary>
    /// 下への移動開始
    /// </summary>
    public void MoveDownStart()
    {
        GameDefines.instance.gEventName = "catchdown";
        blStart = false;
        armController.ArmOpenStart();
        tweener = catcher.transform.DOLocalMoveY(catcherDefaultPosition.y - 1.062f, 3).SetEase(Ease.Linear).OnComplete(() => CatchStart());
        tweener.Play();
    }

    /// <summary>
    /// 開始ボタンイベントの終了
    /// </summary>
    public void CatchStart()
    {
        GameDefines.instance.gEventName = "catchup";
        armController.ArmCatchStart();

        // Invoke finds ArmUpStart by its name string, so renaming that method stops the lift.
        Invoke("ArmUpStart", 4f);//掴んでから上がる時間は4秒
    }

    private void ArmUpStart()
    {
        armController.CheckPerfectCatch();

        // Grading happens before the rise starts, while the items still sit where the claws
        // closed.
        tweener = catcher.transform.DOLocalMoveY(catcherDefaultPosition.y, 2).SetEase(Ease.Linear).OnComplete(() => { armController.MoveToCatchedTarget(); CatchDone(); });
        tweener.Play();
    }

    private void CatchDone()
    {
        tweener = catcher.transform.DOLocalMove(catcherDefaultPosition, 2).SetEase(Ease.Linear).OnComplete(
            () => {
                armController.StopArmParticle();
                armController.MoveToItemsFolder();
                DropItem();
            
            });
        tweener.Play();
    }


    private void DropItem()
    {
        armController.ArmOpenAndCloseStart();
        // CheckGetItem ends the attempt 1.5 s after the release, unless the manager is already in
        // EVENTIDLE running the prize event.
        Invoke("CheckGetItem", 1.5f);
    }

    private void CheckGetItem()
    {
        if (MissionCatcherManager.instance._stateCatcherManager != MissionCatcherManager.Mission_CATCHER_SCENE.EVENTIDLE)
        {
            GameDefines.instance.gEventName = "nextcatch";
            MissionCatcherManager.instance._stateCatcherManager = MissionCatcherManager.Mission_CATCHER_SCENE.EndCatching;
        }
    }
}
