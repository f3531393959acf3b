/*
 * Opens and closes one claw hand by tweening the local Z rotation of the parent object: to rotateZ
 * over 1 s to open, and back to 0 over 2 s to close. The combined action opens over 2 s, then
 * closes when the open tween completes.
 */
using DG.Tweening;
using UnityEngine;

public class ArmHandController : CatcherArmHand
{
    [SerializeField] float rotateZ = 60;
    [SerializeField] GameObject parent;

    Tweener tweener;

    //======================================================

    protected override void OnStart()
    {

    }

    protected override void OnArmOpenStart()
    {
        tweener =
            parent.gameObject.transform.DOLocalRotate(new Vector3(0, 0, rotateZ), 1)
            .SetEase(Ease.Linear)
            .Play();
    }
    protected override void OnArmCloseStart()
    {
        parent.gameObject.transform.DOLocalRotate(new Vector3(0, 0, 0), 2)
            .SetEase(Ease.Linear)
            .Play();
    }
    protected override void OnArmOpenAndCloseStart()
    {
        tweener =
            parent.gameObject.transform.DOLocalRotate(new Vector3(0, 0, rotateZ), 2)
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    OnArmCloseStart();
                })
                .Play();
    }
}
