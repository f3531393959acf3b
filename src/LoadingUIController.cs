/*
 * Runs a looping indicator over the mikans objects: Start hides them all, and Loading starts a
 * coroutine that shows the first three one by one every 0.3 seconds and then hides them together,
 * a 1.2-second cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingUIController : MonoBehaviour
{

    [SerializeField]GameObject[] mikans;
    [SerializeField] public Slider loadingSlider;

    // Start is called before the first frame update
    void Start()
    {
        for (int i=0; i<mikans.Length; i++)
        {
            mikans[i].SetActive(false);
        }
    }

    public void Loading()
    {
        StartCoroutine("loadingMikan");
    }

    private IEnumerator loadingMikan()
    {
        // The loop never exits on its own; Unity stops it when this object is deactivated or
        // destroyed. The array needs at least three entries or indexing throws.
        while(true)
        {
            yield return new WaitForSeconds(0.3f);
            mikans[0].SetActive(true);
            yield return new WaitForSeconds(0.3f);
            mikans[1].SetActive(true);
            yield return new WaitForSeconds(0.3f);
            mikans[2].SetActive(true);
            yield return new WaitForSeconds(0.3f);
            mikans[0].SetActive(false);
            mikans[1].SetActive(false);
            mikans[2].SetActive(false);
        }
    }

}
