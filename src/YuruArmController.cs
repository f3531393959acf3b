/*
 * Drives a claw arm by tweening one limit of its HingeJoint rather than the transform.
 * CatcherArmHand's Start calls OnStart to fetch the joint, which must happen before any arm call.
 * Each open or close call starts a two-second linear DOTween on jointParam, whose setter writes
 * the value into the joint's min or max limit, as blJointMin selects. Opening tweens toward
 * rotateZ (60 by default), closing toward 0, and open-and-close chains the close tween onto the
 * open tween's completion.
 */
using DG.Tweening;
using UnityEngine;

public class YuruArmController : CatcherArmHand {
    [SerializeField]
    GameObject parent;
    HingeJoint joint;//ジョイント
    [SerializeField]
    private float rotateZ=60;
    [SerializeField]
    bool blJointMin;//最小制限を更新するときTrue
    Tweener tweener;//アーム制御用Tweener
    protected override void OnStart() {
        joint = GetComponent<HingeJoint>();
    }
    //Tweenerで使用する向き変更
    float _jointParam;
    float jointParam {
        get { return _jointParam; }
        set {
            _jointParam = value;
            // JointLimits is a struct, so the setter copies joint.limits, edits the copy and
            // assigns it back; assigning joint.limits.min directly would not compile.
            JointLimits limits = joint.limits;
            //最小値の更新か最大値の更新かで変更
            if (blJointMin) {
                limits.min = _jointParam;
            } else {
                limits.max = _jointParam;
            }
            joint.limits = limits;//向き変更
        }
    }


    //アームを開く
    protected override void OnArmOpenStart() {
        // The getter reads the cached _jointParam, not the joint, so each tween starts from the
        // last value set: the first open runs 0 to 60 over 2 s, about 30 per second.
        tweener = DOTween.To(() => { return jointParam; }, (float n) => { jointParam = n; }, rotateZ, 2) //上方向へリミットを超えないギリギリまで動かす
                   .SetEase(Ease.Linear)
                   .Play();
    }
    //アームを閉じる
    protected override void OnArmCloseStart() {
        tweener = DOTween.To(() => { return jointParam; }, (float n) => { jointParam = n; }, 0, 2) //下方向へリミットを超えないギリギリまで動かす
                   .SetEase(Ease.Linear)
                   .Play();

    }
    protected override void OnArmOpenAndCloseStart() {
        tweener = DOTween.To(() => { return jointParam; }, (float n) => { jointParam = n; }, rotateZ, 2) //上方向へリミットを超えないギリギリまで動かす
                    .SetEase(Ease.Linear)
                    .OnComplete(() => {
                     // Closing starts only after the open tween completes, so a full cycle from 0
                     // takes 4 s.
                     OnArmCloseStart();
                 })
                    .Play();

    }
}
