/*
 * Animates a score popup: one second after Start it squashes the object, springs it back to normal
 * scale, then floats it up and fades it out before deactivating it.
 */
using UnityEngine;
using DG.Tweening;

public class TextAddScoreController : MonoBehaviour {
	void Start () 
	{
		Invoke("MoveAndRemove", 1.0f);	
	}

	void MoveAndRemove()
	{
        Vector3 v = gameObject.transform.localScale;
        v.x = 2.0f;
        v.y = 0;
        gameObject.transform.localScale = v;
        // Scale tweens to 1 over 0.5 s, then a 30-unit rise runs alongside a CanvasGroup fade for
        // 2 s, so the effect ends about 3.5 s after Start; the object needs a CanvasGroup.
        DOTween.Sequence()
            .Append(gameObject.transform.DOScaleX(1.0f, 0.5f))
            .Join(gameObject.transform.DOScaleY(1.0f, 0.5f))
            .Append(gameObject.transform.DOLocalMoveY(transform.localPosition.y + 30.0f, 2))
            .Join(gameObject.GetComponent<CanvasGroup>().DOFade(0, 2))
            .OnComplete(()=> {
		        gameObject.SetActive( false );
            })
            .Play();
	}
}
