/*
 * Opens and closes one claw finger by tweening the parent transform's local X angle with DOTween.
 * Y and Z are kept as they are. An open goes to rotateX over 1 s and a close goes to 0 over 2 s.
 * ArmOpenAndCloseStart chains a 2 s open into a close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BallArmHandController : MonoBehaviour
{

  [SerializeField]
  private GameObject parent;

  Tweener tweener;

  [SerializeField]
  private float rotateX = 60f;
  
  private Vector3 rotorg;

  void Update()
  {
   
  }

  public void ArmOpenStart()
  {
    // Y and Z are re-read before each tween so only X changes; e.g. (10, 90, 0) with rotateX 60
    // tweens to (60, 90, 0).
    rotorg = this.parent.gameObject.transform.localRotation.eulerAngles;

    tweener = this.parent.gameObject.transform.DOLocalRotate(new Vector3(rotateX, rotorg.y, rotorg.z), 1).SetEase(Ease.Linear).Play();
  }

  public void ArmCloseStart()
  {
    rotorg = this.parent.gameObject.transform.localRotation.eulerAngles;

    this.parent.gameObject.transform.DOLocalRotate(new Vector3(0, rotorg.y, rotorg.z), 2).SetEase(Ease.Linear).Play();
  }

  public void ArmOpenAndCloseStart()
  {
    rotorg = this.parent.gameObject.transform.localRotation.eulerAngles;

    // The close starts from OnComplete, so the full open-and-close cycle takes about 4 s.
    tweener = this.parent.gameObject.transform.DOLocalRotate(new Vector3(rotateX, rotorg.y, rotorg.z), 2).SetEase(Ease.Linear).OnComplete(() =>
    {
      ArmCloseStart();
    }).Play();
  }

  void OnCollisionEnter(Collision collision)
  {
  }
  void OnCollisionStay(Collision collision)
  {
  }

  IEnumerator ArmStop()
  {
    yield return new WaitForSeconds(0.24f);
    this.gameObject.GetComponent<Rigidbody>().angularVelocity = new Vector3(0f, 0f, 0f);
  }
}
