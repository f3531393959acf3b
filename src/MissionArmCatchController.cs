/*
 * Runs the catching side of the arm. A trigger collider tracks items tagged "Item" that enter the
 * claw, and MissionArmMoveController calls the remaining steps in order. During the lift,
 * CheckPerfectCatch first grades each tracked item by its XZ distance from a reference object, and
 * plays sound, particles, floating text and a score. Next, MoveToCatchedTarget parents the items
 * to a folder that carries them, and MoveToItemsFolder later returns them and clears the list.
 * Hand open and close calls go to the MissionArmHandController under each hand, and losing the
 * last item while the manager waits on a catch ends the attempt early.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class MissionArmCatchController : MonoBehaviour
{
    [SerializeField] private GameObject lefthand;
    [SerializeField] private GameObject righthand;
    [SerializeField] private GameObject itemsFolder;
    [SerializeField] private GameObject catchedFolder;
    [SerializeField] private GameObject XZbaseObject;
    [SerializeField] private GameObject armMsgObj;
    /// <summary>
    /// Index 0 is used for a good catch and index 1 for a perfect one, so at least two entries are
    /// needed.
    /// </summary>
    [SerializeField] private Material[] armMsgMaterials;
    [SerializeField] private ParticleSystem armParticle;
    [SerializeField] private ArmTokutenCanvasController armTokutenCanvas;
    [SerializeField] private TextMeshPro perfectTextPrefav;
    /// <summary>
    /// Number of floating texts made up front in Start; the pool grows past this when all of them
    /// are showing.
    /// </summary>
    [SerializeField]private int maxPerfectText = 2;

    private List<TextMeshPro> perfectTexts;
    /// <summary>
    /// Colliders tagged "Item" currently inside this trigger, without duplicates; filled by
    /// OnTriggerEnter, trimmed by OnTriggerExit and emptied by MoveToItemsFolder.
    /// </summary>
    private List<Collider> targetList;
    private MissionArmMoveController armMoveController;
    /// <summary>
    /// Grade of a catch; CheckPerfectCatch passes only good and perfect, while normal in
    /// PlayArmParticle hides the message object.
    /// </summary>
    public enum Mission_CATCHED_TYPE
    {
        normal = 0,
        good = 1,
        perfect = 2,
    }

    private void Start()
    {
        targetList = new List<Collider>();
        // Taken from a parent so OnTriggerExit can put the arm back into WAITING.
        armMoveController = gameObject.GetComponentInParent<MissionArmMoveController>();
        perfectTexts = new List<TextMeshPro>();
        for(int i = 0; i < maxPerfectText; i++)
        {
            TextMeshPro text = Instantiate(perfectTextPrefav);
            text.transform.parent = transform;
            text.gameObject.SetActive(false);
            perfectTexts.Add(text);
        }

    }

    /// <summary>
    /// Returns the first inactive text in the pool; if every one is showing, a new inactive one is
    /// made, parented here and added, so the caller always gets a usable text.
    /// </summary>
    TextMeshPro perfectText()
    {
        TextMeshPro freeText = null;
        foreach (TextMeshPro text in perfectTexts)
        {
            if (!text.gameObject.activeSelf)
            {
                freeText = text;
                break;
            }
        }
        if (freeText == null)
        {
            freeText = Instantiate(perfectTextPrefav);
            freeText.transform.parent = transform;
            freeText.gameObject.SetActive(false);
            perfectTexts.Add(freeText);
        }
        return freeText;
    }

    public void ShowPerfect(Mission_CATCHED_TYPE type, Vector3 target)
    {
        TextMeshPro perfect = perfectText();

        Renderer renderer = perfect.gameObject.GetComponent<MeshRenderer>();
        renderer.material.color = Color.green;

        perfect.gameObject.transform.position = new Vector3(target.x, target.y + 1.5f, target.z);
        perfect.text = ((type == Mission_CATCHED_TYPE.perfect) ? "Perfect!" : "Good!");
        float posy = perfect.gameObject.transform.position.y;

        // X scale is negative, so the text is mirrored, and Y starts at 0, so the first tween
        // grows it to 0.3 with a bounce over 1 s.
        perfect.gameObject.transform.localScale = new Vector3(-0.6f, 0f, 0.6f);
        perfect.alpha = 1f;
        perfect.gameObject.SetActive(true);

        // Scale for 1 s, then fade out and rise 0.4 together over another 1 s; deactivating at the
        // end returns the text to the pool.
        DOTween.Sequence().Append(

               perfect.gameObject.transform.DOScale(new Vector3(-0.3f, 0.3f, 0.3f), 1).SetEase(Ease.OutBounce)
               ).Append(

               perfect.DOFade(0, 1)
               ).Join(

               perfect.gameObject.transform.DOMoveY(posy + 0.4f, 1).SetEase(Ease.Linear)
               ).OnComplete(
               () =>
               {
                   perfect.gameObject.SetActive(false);
               }
               ).Play();
    }

    public void ShowTokutenAnd(int tokuten, Vector3 target)
    {
        armTokutenCanvas.ShowTokuten(tokuten);
    }

    /// <summary>
    /// Each hand is optional: a missing hand is skipped, and its MissionArmHandController is looked
    /// up in its children on every call.
    /// </summary>
    public void ArmOpenStart()
    {
        if (lefthand)
        {
            lefthand.GetComponentInChildren<MissionArmHandController>().ArmOpenStart();
        }

        if (righthand)
        {
            righthand.GetComponentInChildren<MissionArmHandController>().ArmOpenStart();
        }
    }

    public void ArmCatchStart()
    {
        if (lefthand)
        {
            lefthand.GetComponentInChildren<MissionArmHandController>().ArmCloseStart();
        }

        if (righthand)
        {
            righthand.GetComponentInChildren<MissionArmHandController>().ArmCloseStart();
        }
    }

    public void ArmOpenAndCloseStart()
    {

        if (lefthand)
        {
            lefthand.GetComponentInChildren<MissionArmHandController>().ArmOpenAndCloseStart();
        }

        if (righthand)
        {
            righthand.GetComponentInChildren<MissionArmHandController>().ArmOpenAndCloseStart();
        }
    }

    void ArmCatchStop()
    {
        if (lefthand)
        {
            lefthand.GetComponent<Rigidbody>().angularVelocity = new Vector3(0,0,0);
        }
        if (righthand)
        {
            righthand.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
        }
    }

    public void MoveToCatchedTarget()
    {
        if(targetList.Count == 0)//持ちながら降下した場合はここに入るのがおかしい
        {
            // With nothing held, the event name is set to "nextcatch" and the carry step is
            // skipped.
            GameDefines.instance.gEventName = "nextcatch";
            return;
        }
        foreach (Collider col in targetList)
        {
            if (col)
            {
                if (col.tag == "Item")
                {
                    // Reparenting to catchedFolder turns the local position into an offset from
                    // that folder, which the mover keeps in xsa and zsa.
                    col.transform.parent = catchedFolder.transform;
                    // A new mover is added on each call; MoveToItemsFolder and OnTriggerExit
                    // destroy it again.
                    CatchedItemMoveController move = col.gameObject.AddComponent<CatchedItemMoveController>();

                    move.xsa = col.transform.localPosition.x; //差の取得
                    move.zsa = col.transform.localPosition.z; //差の取得
                    move.blMove = true;
                }
            }
        }
    }

    public void MoveToItemsFolder()
    {
        // The children are copied to a list first because reparenting each one removes it from the
        // collection being walked.
        foreach(Transform child in catchedFolder.transform.Cast<Transform>().ToList())
        {
            CatchedItemMoveController cimc = child.gameObject.GetComponent<CatchedItemMoveController>();
            cimc.blMove = false;
            Destroy(cimc);
            child.transform.parent = itemsFolder.transform;
        }
        // Items still inside the trigger are not tracked again until they leave and re-enter it.
        targetList.Clear();
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("OnTriggerEnter" + other.gameObject.tag);
        // Contains keeps a repeated enter from adding the same collider twice.
        if (other.gameObject.tag == "Item")
        {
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
        if (targetList.Contains(other))
        {
            // An item leaving the claw loses its mover and goes back under itemsFolder, whether or
            // not it was being carried.
            CatchedItemMoveController cimc = other.gameObject.GetComponent<CatchedItemMoveController>();
            if (cimc)
            {
                cimc.blMove = false;
                Destroy(cimc);
            }
            other.transform.parent = itemsFolder.transform;
            targetList.Remove(other);
            // The attempt ends early only when the last item is lost while the manager is in
            // CatchingWait: drop sound, particles stopped, event "nextcatch" and the arm set to
            // WAITING.
            if (targetList.Count == 0 && MissionCatcherManager.instance._stateCatcherManager == MissionCatcherManager.Mission_CATCHER_SCENE.CatchingWait)
            {
                AppSound.instance.PlayDrop();
                StopArmParticle();
                GameDefines.instance.gEventName = "nextcatch";
                armMoveController.arm_state = MissionArmMoveController.Misson_ARM_SCENE.WAITING;
            }
        }
    }

    public void CheckPerfectCatch()
    {
        foreach (Collider col in targetList)
        {
            // Distances are measured in world space on X and Z only; height is ignored.
            float xsa = Mathf.Abs(col.gameObject.transform.position.x - XZbaseObject.transform.position.x);
            float zsa = Mathf.Abs(col.gameObject.transform.position.z - XZbaseObject.transform.position.z);
            Debug.Log("CheckPerfectCatch xsa: " + xsa + " zsa: " + zsa);
            // Perfect needs both zsa < 0.02 and xsa < 0.04 and scores 1000; good needs only zsa <
            // 0.05 and scores 500; anything else scores 100 with no text or particles. For
            // example, xsa 0.10 with zsa 0.03 fails perfect on X but counts as good.
            if (zsa < 0.02f && xsa < 0.04f)
            {
                Debug.Log("パーフェクト");
                AppSound.instance.PlayCatch();
                PlayArmParticle(Mission_CATCHED_TYPE.perfect);
                ShowPerfect(Mission_CATCHED_TYPE.perfect, col.gameObject.transform.position);
                ShowTokutenAnd(1000, col.gameObject.transform.position);
            }
            else if (zsa < 0.05f)
            {
                Debug.Log("GOOD!");
                AppSound.instance.PlayCatch();
                PlayArmParticle(Mission_CATCHED_TYPE.good);
                ShowPerfect(Mission_CATCHED_TYPE.good, col.gameObject.transform.position);
                ShowTokutenAnd(500, col.gameObject.transform.position);
            }
            else
            {
                AppSound.instance.PlayCatch();
                ShowTokutenAnd(100, col.gameObject.transform.position);
            }
        }
    }

    private void PlayArmParticle(Mission_CATCHED_TYPE type)
    {
        switch (type)
        {
            case Mission_CATCHED_TYPE.normal:
                armMsgObj.SetActive(false);
                break;
            case Mission_CATCHED_TYPE.good:
                armMsgObj.GetComponent<MeshRenderer>().material = armMsgMaterials[0];
                // Alpha starts at 0 so the fade below brings the message in.
                armMsgObj.GetComponent<MeshRenderer>().material.color = new Color(1f, 1f, 1f, 0f);
                armMsgObj.SetActive(true);
                break;
            case Mission_CATCHED_TYPE.perfect:
                armMsgObj.GetComponent<MeshRenderer>().material = armMsgMaterials[1];
                armMsgObj.GetComponent<MeshRenderer>().material.color = new Color(1f, 1f, 1f, 0f);
                armMsgObj.SetActive(true);
                break;
            default:
                break;

        }
        // The message fades to full over 3 s only when it is shown; normal leaves it hidden.
        if (armMsgObj.activeSelf)
        {
            DOTween.Sequence().Append(
                armMsgObj.GetComponent<MeshRenderer>().material.DOFade(1, 3)
                ).Play();
        }
        // Stopping first makes each new catch restart the particles from the beginning.
        if (armParticle.isPlaying)
        {
            armParticle.Stop();
        }
        armParticle.Play();
    }

    public void StopArmParticle()
    {
        if (armParticle.isPlaying)
        {
            armParticle.Stop();
        }

        // The message fades out over 3 s but stays active; PlayArmParticle sets alpha back to 0
        // before the next fade-in.
        if (armMsgObj.activeSelf)
        {
            DOTween.Sequence().Append(
                armMsgObj.GetComponent<MeshRenderer>().material.DOFade(0, 3)
                ).Play();
        }
    }
}
