/*
 * Sets the canvas group's alpha to 0, fades it in over 1 s, holds it for 3 s and fades it out over
 * 1 s. Meanwhile two endless yoyo tweens run: imgSayuu's alpha swings toward 0.5 over easetime,
 * and imgTouch slides to local x 30 over 2 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 操作説明UIの表示
/// </summary>
public class InfoUIController : MonoBehaviour {

    [SerializeField]
    CanvasGroup imgSayuu;
    [SerializeField]
    Image imgTouch;

    [SerializeField]
    float easetime = 0.5f;
    [SerializeField]
    Ease EaseType;

    // Use this for initialization
    void Start () {
        var me = GetComponent<CanvasGroup>();
        me.alpha = 0;

        Sequence sequences = DOTween.Sequence();

        // A loop count of -1 repeats forever, and Yoyo plays each loop back in reverse, so the
        // value swings between its start and the target.
        DOTween.To(() => imgSayuu.alpha, num => imgSayuu.alpha = num, 0.5f, easetime)
            .SetEase(EaseType).SetLoops(-1,LoopType.Yoyo).Play();

        imgTouch.transform.DOLocalMoveX(30, 2f)
            .SetEase(EaseType).SetLoops(-1, LoopType.Yoyo).Play();

        sequences.Append(DOTween.To(() => me.alpha,
                             (alpha) => me.alpha = alpha,
                             1f, 1f));
        //Wait
        sequences.AppendInterval(3f);
        sequences.Append(DOTween.To(() => me.alpha,
                             (alpha) => me.alpha = alpha,
                             0f, 1f));
        sequences.Play();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
