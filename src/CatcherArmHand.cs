using DG.Tweening;
using UnityEngine;

/// <summary>
/// アームのコントローラー
/// </summary>
public abstract class CatcherArmHand : MonoBehaviour {
    /// <summary>
    /// Called from Unity's Start. Public open or close calls made before Start reach a subclass
    /// that has not been set up yet.
    /// </summary>
    protected abstract void OnStart();//初期設定
    protected abstract void OnArmOpenStart();//アーム開く
    protected abstract void OnArmCloseStart();//アーム閉じる
    protected abstract void OnArmOpenAndCloseStart();//アーム開閉
    // Use this for initialization
    void Start() {
        //ジョイントやHingeジョイント設定
        OnStart();
    }
    //アームを開く
    public void ArmOpenStart() {
        OnArmOpenStart();
    }
    //アームを閉じる
    public void ArmCloseStart() {
        OnArmCloseStart();
    }
    //開いてから閉じる
    public void ArmOpenAndCloseStart() {
         OnArmOpenAndCloseStart();
    }
}
