/*
 * Opens and closes one claw finger by tweening a hinge joint limit. The jointParam property writes
 * each tweened value into the HingeJoint's min or max limit, chosen by blJointMin.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MissionArmHandController : MonoBehaviour {
	[SerializeField] private GameObject parent;
	[SerializeField] private float rotateZ = 60f;
	private HingeJoint joint;
	[SerializeField]private bool blJointMin;
	private Tweener tweener;

	private float _jointParam;
	/// <summary>
	/// Setting this copies the JointLimits struct, changes one bound and assigns it back, since
	/// JointLimits is a value type and editing a copy alone would not reach the joint.
	/// </summary>
	private float jointParam
	{
		get
		{
			return _jointParam;
		}
		set
		{
			_jointParam = value;
			JointLimits limits = joint.limits;
			if (blJointMin)
			{
				limits.min = _jointParam;
			}
			else {
				limits.max = _jointParam;
			}
			joint.limits = limits;
		}
	}

	// Use this for initialization
	void Start () {
		joint = GetComponent<HingeJoint>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ArmOpenStart()
	{
		// Opening tweens the limit from its current value to rotateZ over 2 s, and closing tweens
		// it back to 0 over 2 s; open-and-close runs the close once the open finishes.
		tweener = DOTween.To(() => jointParam, n => jointParam = n, rotateZ, 2).SetEase(Ease.Linear).Play();

	}

	public void ArmCloseStart()
	{
		tweener = DOTween.To(() => jointParam, n => jointParam = n, 0f, 2).SetEase(Ease.Linear).Play();

	}

	public void ArmOpenAndCloseStart()
	{
		tweener = DOTween.To(() => jointParam, n => jointParam = n, rotateZ, 2).SetEase(Ease.Linear).OnComplete(() => ArmCloseStart()).Play();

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
		gameObject.GetComponent<Rigidbody>().angularVelocity = new Vector3(0,0,0);
	}
}
