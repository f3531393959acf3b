/*
 * Shows the score feedback on a UI canvas. ShowTokuten adds the score to the top bar and pops a
 * "+N" text with a particle burst. ShowCoin flies a coin from a world position to the origin of
 * coinParent. Both effects draw from pools that start with four inactive objects and grow as
 * needed; an object goes back to its pool when it is deactivated. The top bar is found in Start by
 * the "TopBar" tag, so an object with that tag must exist by then.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArmTokutenCanvasController : MonoBehaviour
{
    [SerializeField] GameObject tokutenBasePrefav;
    [SerializeField] GameObject tokutenParent;

    [SerializeField] GameObject coinBasePrefav;
    [SerializeField] GameObject coinParent;

    [SerializeField] Camera uiCam;
    [SerializeField] Canvas uiCanvas;

    List<GameObject> tokutenList;
    List<GameObject> coinList;

    TopBarController topBar;

    // Start is called before the first frame update
    void Start()
    {

        tokutenList = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            GameObject tokutenObj = Instantiate(tokutenBasePrefav, tokutenParent.transform);
            tokutenObj.gameObject.SetActive(false);
            tokutenList.Add( tokutenObj );
        }

        coinList = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            // Pooled coins wait under the canvas root and move under coinParent only while they
            // fly.
            GameObject coinObj = Instantiate(coinBasePrefav, uiCanvas.gameObject.transform);
            coinObj.gameObject.SetActive(false);
            coinList.Add( coinObj );
        }

        topBar = GameObject.FindWithTag("TopBar").GetComponent<TopBarController>();
    }

    /// <summary>
    /// Returns the first inactive coin, or makes and adds a new inactive one when all coins are in
    /// flight.
    /// </summary>
    private GameObject coinObj()
    {
        GameObject returnObj = null;
        foreach( GameObject obj in coinList )
        {
            if (obj.gameObject.activeSelf == false) {
                returnObj = obj;
                break;
            }
        }
        if (returnObj == null) {
            returnObj = Instantiate(coinBasePrefav, uiCanvas.gameObject.transform);
            returnObj.gameObject.SetActive(false);
            coinList.Add(returnObj);
        }

        return returnObj;
    }

    public void ShowCoin(int tokuten, Vector3 basePosition) {

        Vector2 localPosition = Vector2.zero;
        Camera cam = uiCam;

        Camera mainCam = Camera.main;
        RectTransform rectCanvas = uiCanvas.GetComponent<RectTransform>();

        // The world point becomes a screen point through the main camera, then a point local to
        // the canvas rectangle through uiCam, which must be the camera rendering the canvas.
        Vector2 baseScreenPosition = RectTransformUtility.WorldToScreenPoint(mainCam, basePosition);

        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectCanvas, baseScreenPosition, cam, out localPosition);

        GameObject obj = coinObj();
        CanvasGroup cg  = obj.GetComponent<CanvasGroup>();
        RectTransform rt = obj.GetComponent<RectTransform>();
        rt.localPosition = localPosition;

        // Setting transform.parent keeps the world position, so the coin stays where it was placed
        // in canvas space.
        obj.transform.parent = coinParent.gameObject.transform;

        // The first waypoint's Y is 40–80% of the start Y. For example, y = -200 gives a waypoint
        // between -80 and -160.
        float targetY = (rt.localPosition.y * Random.Range(2f, 4.0f)) / 5;                  // 最初のコインポップ先の距離

        cg.alpha = 0;
        obj.gameObject.SetActive(true);

        Vector3 []paths = new Vector3[3];
        paths[0] = rt.localPosition;
        paths[1] = new Vector3(rt.localPosition.x + Random.Range(-100f, 100f), targetY, 0);           // 最初にコインが飛び出して行く座標
        // The flight ends at coinParent's local origin, after passing a point up to 100 units to
        // the left or right of the start.
        paths[2] = new Vector3(0, 0, 0);

        // The fade-in runs alongside the 2 s curved path, whose InQuint ease starts slowly and
        // then speeds up. The fade-out is appended after the path, so the whole effect takes 2.8
        // s.
        DOTween.Sequence()
            .Append(
                cg.DOFade(0.8f, 0.8f)                                                       // 0.8秒かけて表示
            )
            .Join(
                rt.DOLocalPath(paths, 2, PathType.CatmullRom).SetEase(Ease.InQuint)          // 2秒かかって集まる
            )
            .Append(
                cg.DOFade(0f, 0.8f)                                                         // 集まったらフェードアウト
            )
            .OnComplete(() => {
                obj.gameObject.SetActive(false);
                // Moving the coin back under the canvas root puts it back in the state the pool
                // expects.
                obj.transform.parent = uiCanvas.gameObject.transform;
            })
            .Play();
    }

    /// <summary>
    /// Same pooling as coinObj, for the score texts under tokutenParent.
    /// </summary>
    private GameObject tokutenTextObj()
    {
        GameObject returnObj = null;
        foreach( GameObject obj in tokutenList )
        {
            if (obj.gameObject.activeSelf == false) {
                returnObj = obj;
                break;
            }
        }
        if (returnObj == null) {
            returnObj = Instantiate(tokutenBasePrefav, tokutenParent.transform);
            returnObj.gameObject.SetActive(false);
            tokutenList.Add(returnObj);
        }

        return returnObj;
    }

    public void ShowTokuten(int tokuten)
    {

        topBar.AddCoin(tokuten);

        GameObject obj = tokutenTextObj();

        Text txt = obj.gameObject.GetComponent<Text>();
        txt.color = new Color( 58/255f, 222/255f, 84/255f );
        CanvasGroup cg  = txt.GetComponent<CanvasGroup>();

        txt.text = "+" + tokuten.ToString();

        Vector3 localPos = obj.gameObject.transform.localPosition;
        // A random offset of up to 20 units on each axis keeps quick repeated scores from stacking
        // exactly.
        localPos.y = Random.Range(-20f, 20f);
        localPos.x = Random.Range(-20f, 20f);
        obj.gameObject.transform.localPosition = localPos;

        cg.alpha = 0;

        txt.gameObject.SetActive(true);

        // The text fades in over 1 s while its scale shakes for 0.5 s, and the particle fires at
        // time 0; a 2 s fade-out follows.
        Sequence seq = DOTween.Sequence()
            .Append(
                cg.DOFade(1f, 1f)
            )
            .Join(
                txt.gameObject.transform.DOShakeScale(0.5f, 1, 7, 90, false)
            )
            .InsertCallback(0f, () => {
                PlayParticle(obj);
            })
            .Append(
                cg.DOFade(0f, 2f)
            )
            .OnComplete(() => {
                txt.gameObject.SetActive(false);
             })
            .Play();

        // Hides at 2 seconds, before the 3-second fade ends, so the object may return to the pool
        // early; its sequence is killed then, so it cannot hide the object's next use.
        StartCoroutine( HideItem(obj, seq) );
    }

    IEnumerator HideItem(GameObject obj, Sequence seq)
    {
        yield return new WaitForSeconds(2);
        seq.Kill();
        obj.SetActive(false);
    }

    private void PlayParticle(GameObject obj)
    {
        // Each pooled text object must carry a ParticleSystem. Stopping a running system first
        // restarts the burst for a fresh score.
        ParticleSystem ps = obj.GetComponent<ParticleSystem>();
        if (ps.isPlaying) {
            ps.Stop();
        }
        ps.Play();
    }
}
