/*
 * Tracks which Item colliders are inside the catcher's trigger and drives all three hands
 * together. It also moves caught items between two folder transforms. BallArmMoveController calls
 * MoveToCatchedTarget once the arm has risen, which parents the tracked items under catchedFolder.
 * On release it calls MoveToItemsFolder, which hands them back to itemsFolder and empties
 * targetList. OnTriggerExit ends the round early when the last tracked item falls out during
 * CatchingWait. It does this through the GameDefines, AppSound, CatcherBallManager and parent
 * BallArmMoveController state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BallArmCatchController : MonoBehaviour
{
  [SerializeField]
  private GameObject hand1;

  [SerializeField]
  private GameObject hand2;

  [SerializeField]
  private GameObject hand3;

  [SerializeField]
  private GameObject itemsFolder;

  [SerializeField]
  private GameObject catchedFolder;

  List<Collider> targetList;

  private BallArmMoveController armMoveController = null;

  void Start()
  {
    // The list holds Collider references, so Contains and Remove in the trigger callbacks match
    // the exact collider that entered.
    targetList = new List<Collider>();

    // Searches this object and its ancestors; OnTriggerExit writes arm_state through this
    // reference.
    armMoveController = gameObject.GetComponentInParent<BallArmMoveController>();
  }

  public void ArmOpenStart()
  {

    // Each hand slot is optional and skipped when unassigned; its BallArmHandController is looked
    // up among the hand's children on every call.
    if (hand1)
    {
      hand1.GetComponentInChildren<BallArmHandController>().ArmOpenStart();
    }

    if (hand2)
    {
      hand2.GetComponentInChildren<BallArmHandController>().ArmOpenStart();
    }

    if (hand3)
    {
      hand3.GetComponentInChildren<BallArmHandController>().ArmOpenStart();
    }
  }

  public void ArmCatchStart()
  {
    if (hand1)
    {
      hand1.GetComponentInChildren<BallArmHandController>().ArmCloseStart();
    }

    if (hand2)
    {
      hand2.GetComponentInChildren<BallArmHandController>().ArmCloseStart();
    }

    if (hand3)
    {
      hand3.GetComponentInChildren<BallArmHandController>().ArmCloseStart();
    }

  }

  public void ArmOpenAndCloseStart()
  {
    if (hand1)
    {
      hand1.GetComponentInChildren<BallArmHandController>().ArmOpenAndCloseStart();
    }
    if (hand2)
    {
      hand2.GetComponentInChildren<BallArmHandController>().ArmOpenAndCloseStart();
    }
    if (hand3)
    {
      hand3.GetComponentInChildren<BallArmHandController>().ArmOpenAndCloseStart();
    }
  }

  void ArmCatchStop()
  {
    if (hand1)
    {
      hand1.GetComponent<Rigidbody>().angularVelocity = new Vector3(0f, 0f, 0f);
    }

    if (hand2)
    {
      hand2.GetComponent<Rigidbody>().angularVelocity = new Vector3(0f, 0f, 0f);
    }

    if (hand3)
    {
      hand3.GetComponent<Rigidbody>().angularVelocity = new Vector3(0f, 0f, 0f);
    }

  }

  public void MoveToCatchedTarget()
  {
    // With nothing caught the round only posts "nextcatch" and stops here.
    if (targetList.Count == 0)
    {
      GameDefines.instance.gEventName = "nextcatch";
      return;
    }
    foreach (Collider col in targetList)
    {
      // The col check skips colliders destroyed since they entered the trigger.
      if (col && col.tag == "Item")
      {
        col.transform.parent = catchedFolder.transform;
      }
    }
  }

  public void MoveToItemsFolder()
  {
    // Children are copied to a list first because reparenting removes them from catchedFolder's
    // live child enumeration.
    foreach (Transform child in catchedFolder.transform.Cast<Transform>().ToList())
    {
      child.transform.parent = itemsFolder.transform;
    }

    // Once cleared, later exits of these colliders no longer reach the drop branch in
    // OnTriggerExit.
    targetList.Clear();
  }
  void OnTriggerEnter(Collider other)
  {
    Debug.Log("OnTriggerEnter" + other.gameObject.tag);

    if (other.gameObject.tag == "Item")
    {
      // Repeated enter events for the same collider keep a single entry.
      if (!targetList.Contains(other))
      {
        targetList.Add(other);
      }
    }
  }
  void OnTriggerStay(Collider other)
  {
  }

  void OnTriggerExit(Collider other)
  {
    Debug.Log("OnTriggerExit" + other.gameObject.tag);

    // Only tracked items are handled; a leaving item goes back under itemsFolder.
    if (targetList.Contains(other))
    {
      other.transform.parent = itemsFolder.transform;
      targetList.Remove(other);

      // Example: two items held, first falls out → count 1, nothing more; second falls out during
      // CatchingWait → count 0, drop sound, "nextcatch" and the arm returns to WAITING.
      if (targetList.Count == 0 && CatcherBallManager.instance._stateCatcherManager == CatcherBallManager.CATCHER_BALL_SCENE.CatchingWait)
      {
        AppSound.instance.PlayDrop();
        GameDefines.instance.gEventName = "nextcatch";
        armMoveController.arm_state = BallArmMoveController.BALL_ARM_SCENE.WAITING;
      }
    }
  }
}
