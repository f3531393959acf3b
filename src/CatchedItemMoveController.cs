/*
 * While blMove is true, random-walks the object's local X and Z every frame by up to ±0.01 each,
 * starting from the seeds xsa and zsa, so a held item wobbles. Y is never changed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CatchedItemMoveController : MonoBehaviour {

    public float xsa, zsa;
    public bool blMove = false;

    bool updateFlug = false;
    // Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

        if (blMove) {
            Vector3 pos = transform.localPosition;
            xsa += Random.Range(-10f, 10f) / 1000f;
            zsa += Random.Range(-10f, 10f) / 1000f;
            pos.x = xsa;
            pos.z = zsa;
            transform.localPosition = pos;
        }
        Debug.Log("xsa: " + xsa + " zsa: " + zsa);

	}
}
