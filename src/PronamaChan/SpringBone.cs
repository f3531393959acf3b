using UnityEngine;

namespace PronamaChan
{
	/// <summary>
	/// Swings the bone so its tail trails behind movement and springs back to the rest direction,
	/// staying out of the colliders' spheres. SpringManager calls UpdateSpring once a frame.
	/// </summary>
	public class SpringBone : MonoBehaviour
	{
		public Transform child;                            // 尾端のボーン
		public Vector3 boneAxis = new Vector3(0, 1, 0);    // 休止時の向き（ローカル）
		public float radius = 0.05f;                       // 尾端の当たり判定の半径
		public float stiffnessForce = 0.1f;                // 休止方向へ戻す強さ（0..1／フレーム）
		public float dragForce = 0.4f;                     // 速度の減衰（0..1）
		public SpringCollider[] colliders = new SpringCollider[0];

		float length;
		Quaternion restRotation;
		Vector3 tip;
		Vector3 prevTip;

		void Start()
		{
			restRotation = transform.localRotation;
			length = (child.position - transform.position).magnitude;
			tip = child.position;
			prevTip = tip;
		}

		public void UpdateSpring()
		{
			transform.localRotation = restRotation;
			Vector3 restDir = transform.rotation * boneAxis.normalized;

			// Verlet step: keep the damped velocity, then pull toward the rest tip.
			Vector3 next = tip + (tip - prevTip) * (1.0f - dragForce);
			next += (transform.position + restDir * length - next) * stiffnessForce;
			next = transform.position + (next - transform.position).normalized * length;

			foreach (SpringCollider col in colliders)
			{
				float r = radius + col.radius * col.radiusVolume;
				Vector3 c = col.transform.position - transform.position, n = next - transform.position, u = c.normalized;
				if ((n - c).sqrMagnitude < r * r)
				{
					// The nearest tip at bone length outside the sphere lies on the circle where the two spheres meet.
					float a = (length * length - r * r + c.sqrMagnitude) / (2 * c.magnitude);
					next = transform.position + u * a + (n - u * Vector3.Dot(n, u)).normalized * Mathf.Sqrt(Mathf.Max(0, length * length - a * a));
				}
			}

			prevTip = tip;
			tip = next;
			transform.rotation = Quaternion.FromToRotation(restDir, tip - transform.position) * transform.rotation;
		}
	}
}
