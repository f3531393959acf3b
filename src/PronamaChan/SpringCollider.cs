/*
 * Marks a sphere of radius times radiusVolume and draws it as a green wire gizmo while the object
 * is selected.
 */
using UnityEngine;

namespace PronamaChan
{
	public class SpringCollider : MonoBehaviour
	{
		public float radius = 0.5f;              // 物理的な当たり判定の半径（大きさの目安として使用）
		public float radiusVolume = 1.0f;        // 衝突判定のボリューム(radiusから算出される値に乗算される係数値)

		void OnDrawGizmosSelected()	// デバッグ用に、Sceneビュー上で球を表示
		{
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere (transform.position, radius * radiusVolume);
		}
	}
}
