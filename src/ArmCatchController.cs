/*
 * Tracks the items inside the claw's trigger, scores a grab by how close each item sits to a
 * reference point, and moves grabbed items between two parent folders. ArmMoveController calls
 * CheckPerfectCatch as the arm starts rising, MoveToCatchedTarget when it reaches the top, and
 * MoveToItemsFolder at the goal, in that order. The trigger callbacks keep targetList current
 * between those calls. If an item leaves the trigger while the arm is rising or later, the catch
 * ends early as a drop. Hand open and close requests are forwarded to the CatcherArmHand under
 * each hand.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

using DG.Tweening;

public class ArmCatchController: MonoBehaviour {

    /// <summary>
    /// Either hand may be left unassigned; the open and close methods skip a missing one, while
    /// ArmCatchStop expects a Rigidbody on each assigned hand.
    /// </summary>
    [SerializeField] GameObject lefthand;
    [SerializeField] GameObject righthand;
    /// <summary>
    /// Items are reparented under catchedFolder while they ride the arm and back under itemsFolder
    /// when released or dropped.
    /// </summary>
    [SerializeField] GameObject itemsFolder;
    [SerializeField] GameObject catchedFolder;

    /// <summary>
    /// Only the X and Z world coordinates of this object are used, as the target point in
    /// CheckPerfectCatch.
    /// </summary>
    [SerializeField] GameObject XZbaseObject;

    [SerializeField] GameObject armMsgObj;
    /// <summary>
    /// Index 0 is used for a good catch and index 1 for a perfect one, so at least two materials
    /// are needed.
    /// </summary>
    [SerializeField] Material[] armMsgMaterials;
    [SerializeField] ParticleSystem armParticle;

    [SerializeField] ArmTokutenCanvasController armTokutenCanvas;
    [SerializeField] TextMeshPro perfectTextPrefav;

    /// <summary>
    /// Initial pool size only; perfectText adds more instances when all of them are showing.
    /// </summary>
    [SerializeField] int maxPerfectText = 2;
    List<TextMeshPro> perfectTexts;

    /// <summary>
    /// Colliders tagged Item that are inside the trigger now, with no duplicates; it is cleared by
    /// MoveToItemsFolder.
    /// </summary>
    List<Collider> targetList;

    /// <summary>
    /// Found on this object or an ancestor, and read in OnTriggerExit to tell whether the arm is
    /// already rising.
    /// </summary>
    ArmMoveController armMoveController;

    //============================================================

    public enum CATCHED_TYPE
    {
        normal = 0,
        good,
        perfect
    }

    //============================================================

    // Start is called before the first frame update
    void Start() {

        targetList = new List<Collider>();

        // Start runs before any trigger callback or public call can use these lists, so both are
        // created here.
        armMoveController = gameObject.GetComponentInParent<ArmMoveController>();

        perfectTexts = new List<TextMeshPro>();
        for (int i = 0; i < maxPerfectText; i++)
        {
            TextMeshPro obj = Instantiate( perfectTextPrefav );
            obj.transform.parent = gameObject.transform;
            obj.gameObject.SetActive(false);
            perfectTexts.Add(obj);
        }

    }

    /// <summary>
    /// Returns the first inactive pooled text; if every one is active, it makes a new inactive one
    /// and adds it to the pool, so the pool only grows. The caller activates the text it gets.
    /// </summary>
    TextMeshPro perfectText() {

        TextMeshPro returnObj = null;

        foreach ( TextMeshPro obj in perfectTexts )
        {
            if (obj.gameObject.activeSelf == false) {
                returnObj = obj;
                break;
            }
        }
        if (returnObj == null) {
            returnObj = Instantiate( perfectTextPrefav );
            returnObj.transform.parent = gameObject.transform;
            returnObj.gameObject.SetActive(false);
            perfectTexts.Add(returnObj);
        }

        return returnObj;
    }

    public void ShowPerfect(CATCHED_TYPE type, Vector3 target) {

        TextMeshPro perfectTextObj = perfectText();

        perfectTextObj.gameObject.GetComponent<MeshRenderer>().material.color = Color.green;

        // The text appears 1.5 units above the item and later rises another 0.4 from there.
        perfectTextObj.gameObject.transform.position = new Vector3(target.x, target.y + 1.5f, target.z);
        perfectTextObj.text = (type == CATCHED_TYPE.perfect) ? "Perfect!" : "Good!";

        float yBase = perfectTextObj.gameObject.transform.position.y;

        // Y scale starts at 0 so the text grows out of nothing. The negative X scale at both ends
        // of the tween keeps the text mirrored on X throughout.
        perfectTextObj.gameObject.transform.localScale = new Vector3(-0.6f, 0, 0.6f);
        perfectTextObj.alpha = 1;

        perfectTextObj.gameObject.SetActive(true);

        // The scale bounce runs for 1 s. Then the fade and the 0.4 rise run together for 1 s,
        // because Join attaches to the fade. The whole effect takes 2 s.
        DOTween.Sequence().Append(
                perfectTextObj.gameObject.transform.DOScale(new Vector3(-0.3f, 0.3f, 0.3f), 1).SetEase(Ease.OutBounce)
            )
            .Append(
                perfectTextObj.DOFade(0, 1)
            )
            .Join(
                perfectTextObj.gameObject.transform.DOMoveY(yBase + 0.4f, 1).SetEase(Ease.Linear)
            )
            .OnComplete(() => {
                // Deactivating returns the text to the pool for perfectText to reuse.
                perfectTextObj.gameObject.SetActive(false);
            })
            .Play();
    }
    /// <summary>
    /// Only the score reaches the canvas, which adds it to the top bar and shows the floating "+N"
    /// text.
    /// </summary>
    public void ShowTokutenAnd(int tokuten, Vector3 target) {

        armTokutenCanvas.ShowTokuten(tokuten);
    }

    //======================================================================

    public void ArmOpenStart() {

        // Each hand's CatcherArmHand is looked up on every call, in its children, rather than
        // cached.
        if (lefthand) {
            lefthand.GetComponentInChildren<CatcherArmHand>().ArmOpenStart();
        }
        if (righthand) {
            righthand.GetComponentInChildren<CatcherArmHand>().ArmOpenStart();
        }
    }

    public void ArmCatchStart() {

        if (lefthand) {
            lefthand.GetComponentInChildren<CatcherArmHand>().ArmCloseStart();
        }
        if (righthand) {
            righthand.GetComponentInChildren<CatcherArmHand>().ArmCloseStart();
        }
    }

    public void ArmOpenAndCloseStart() {

        if (lefthand) {
            lefthand.GetComponentInChildren<CatcherArmHand>().ArmOpenAndCloseStart();
        }
        if (righthand) {
            righthand.GetComponentInChildren<CatcherArmHand>().ArmOpenAndCloseStart();
        }
    }

    /// <summary>
    /// Stops any spin of the hand rigidbodies by zeroing their angular velocity.
    /// </summary>
    void ArmCatchStop() {

        if (lefthand) {
            lefthand.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
        }
        if (righthand) {
            righthand.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// With nothing held, the catch ends straight away with the "nextcatch" event. Otherwise each
    /// held item starts following the arm.
    /// </summary>
    public void MoveToCatchedTarget() {

        if (targetList.Count == 0)
        {
            GameDefines.instance.gEventName = "nextcatch";
            return;
        }

        foreach (Collider col in targetList) {
            if (col && col.tag == "Item") {
                // The item is reparented first, so the seeds read below are local to
                // catchedFolder. The added component then jiggles the item around those
                // coordinates while blMove is true.
                col.transform.parent = catchedFolder.transform;

                CatchedItemMoveController cimc = col.gameObject.AddComponent<CatchedItemMoveController>();
                cimc.xsa = col.transform.localPosition.x;
                cimc.zsa = col.transform.localPosition.z;
                cimc.blMove = true;
            }
        }
    }

    public void MoveToItemsFolder() {

        // The children are copied to a list first, because reparenting while iterating the
        // transform would change the set being iterated.
        List<Transform> children = new List<Transform>();
        foreach(Transform child in catchedFolder.transform) {
            children.Add(child);
        }

        foreach(Transform child in children) {
            // Every child of catchedFolder is expected to carry the component added by
            // MoveToCatchedTarget; the code reads it without a null check.
            CatchedItemMoveController cimc = child.gameObject.GetComponent<CatchedItemMoveController>();
            cimc.blMove = false;
            Destroy(cimc);

            child.transform.parent = itemsFolder.transform;
        }
        targetList.Clear();
    }

    //======================================================================

    void OnTriggerEnter(Collider other) {
        Debug.Log("OnTriggerEnter" + other.gameObject.tag);

        // The Contains check keeps an item from being listed twice if its collider enters again.
        if (other.gameObject.tag == "Item" && targetList.Contains(other) == false) {
            targetList.Add(other);
        }
    }

    void OnTriggerStay(Collider other) {
    }

    void OnTriggerExit(Collider other) {
        Debug.Log("OnTriggerExit" + other.gameObject.tag);


        // The check covers only listed colliders, and only Item-tagged ones are listed. The wobble
        // component is stopped and removed, and the item is handed back to itemsFolder so it falls
        // free of the arm.
        if (targetList.Contains(other) == true) {

            CatchedItemMoveController cimc = other.gameObject.GetComponent<CatchedItemMoveController>();
            if (cimc)
            {
                cimc.blMove = false;
                Destroy(cimc);
            }

            other.transform.parent = itemsFolder.transform;
            targetList.Remove(other);

            // Counts as a drop only when the last item leaves while the manager is in CatchingWait
            // and the arm is UP or later. By enum order that means UP, MOVE_GOAL or OPEN_GOAL, so
            // items shifting during the descent do not end the turn.
            if (targetList.Count == 0 && 
                CatcherManager.instance._stateCatcherManager == CatcherManager.CATCHER_SCENE.CatchingWait &&
                (ArmMoveController.ARM_SCENE.UP <= armMoveController.arm_state)) {

                AppSound.instance.PlayDrop();

                StopArmParticle();
                GameDefines.instance.gEventName = "nextcatch";
                armMoveController.arm_state = ArmMoveController.ARM_SCENE.WAITING;

            }
        }
    }

    /// <summary>
    /// Scores each held item on its own, so two items in one grab earn two scores and two effects.
    /// </summary>
    public void CheckPerfectCatch() {

        foreach ( Collider col in targetList ) {
            // Absolute offsets along world X and Z from XZbaseObject; height does not matter.
            float xsa = Mathf.Abs(col.gameObject.transform.position.x - XZbaseObject.transform.position.x);
            float zsa = Mathf.Abs(col.gameObject.transform.position.z - XZbaseObject.transform.position.z);
            Debug.Log("CheckPerfectCatch xsa: " + xsa + " zsa: " + zsa);

            // Perfect needs both offsets small. For example, xsa 0.03 and zsa 0.01 gives 500
            // points.
            if ( zsa < 0.02f && xsa < 0.04f) {
                Debug.Log("パーフェクト");

                AppSound.instance.PlayCatch();
                PlayArmParticle(CATCHED_TYPE.perfect);
                ShowPerfect( CATCHED_TYPE.perfect, col.gameObject.transform.position );
                ShowTokutenAnd( 500, col.gameObject.transform.position );
            }
            else if( zsa < 0.05f ) {
                Debug.Log("GOOD!");
                
                AppSound.instance.PlayCatch();
                PlayArmParticle(CATCHED_TYPE.good);
                ShowPerfect( CATCHED_TYPE.good, col.gameObject.transform.position );
                ShowTokutenAnd( 300, col.gameObject.transform.position );
            }
            else {
                AppSound.instance.PlayCatch();
                ShowTokutenAnd( 100, col.gameObject.transform.position );
            }
        }
    }

    /// <summary>
    /// normal hides the message. good and perfect set the message's material and make it
    /// transparent white, then show it.
    /// </summary>
    void PlayArmParticle(CATCHED_TYPE type) {

        switch(type)
        {
        case CATCHED_TYPE.normal:
            {
                armMsgObj.SetActive(false);
                break;
            }

        case CATCHED_TYPE.good:
            {
                armMsgObj.GetComponent<MeshRenderer>().material = armMsgMaterials[0];
                armMsgObj.GetComponent<MeshRenderer>().material.color = new Color(1,1,1,0);
                armMsgObj.SetActive(true);
                break;
            }
        case CATCHED_TYPE.perfect:
            {
                armMsgObj.GetComponent<MeshRenderer>().material = armMsgMaterials[1];
                armMsgObj.GetComponent<MeshRenderer>().material.color = new Color(1,1,1,0);
                armMsgObj.SetActive(true);
                break;
            }
        }

        // The message fades in over 3 s only when it is shown; a hidden message skips the fade.
        if (armMsgObj.activeSelf) {

            DOTween.Sequence()
                .Append(
                    armMsgObj.GetComponent<MeshRenderer>().material.DOFade(1, 3)
                )
                .Play();
        }

        // Stopping a running system before Play restarts the burst from the beginning instead of
        // continuing the old one.
        if (armParticle.isPlaying) {
            armParticle.Stop();
        }
        armParticle.Play();
    }

    /// <summary>
    /// The message fades to transparent over 3 s but stays active. PlayArmParticle resets its alpha
    /// to 0 before the next fade-in.
    /// </summary>
    public void StopArmParticle() {

        if (armParticle.isPlaying) {
            armParticle.Stop();
        }
        if (armMsgObj.activeSelf) {

            DOTween.Sequence()
                .Append(
                    armMsgObj.GetComponent<MeshRenderer>().material.DOFade(0, 3)
                )
                .Play();
        }

    }

    //======================================================================
}
