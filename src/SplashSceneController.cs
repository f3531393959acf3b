/*
 * Shows the loading bar at launch, waits 0.4 seconds, then loads the Title scene asynchronously
 * and feeds the load progress to the bar each frame until loading finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public  class SplashSceneController : MonoBehaviour
{
    [SerializeField]
    GameObject              sliderUI;
    AsyncOperation async;

    void Start()
    {
        sliderUI.GetComponent<LoadingUIController>().Loading();
        StartCoroutine("LoadTitleScene");
    }
    IEnumerator LoadTitleScene(){
          // Brief pause so the loading UI shows before loading starts.
          yield return new WaitForSeconds(0.4f);
        async = SceneManager.LoadSceneAsync("Title");
        while(!async.isDone)
        {
              // async.progressは、0.9でロードが終わるので、0.9で割ることで0～1にしてます
              float val = Mathf.Clamp01(async.progress / 0.9f);
              sliderUI.GetComponent<LoadingUIController>().loadingSlider.value = val;
              yield return null;
        }
    }
}
