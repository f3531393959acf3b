/*
 * Draws a wire sphere of radius gizmoSize in gizmoColor at the object's position in the editor.
 */
using UnityEngine;

/// <summary>
/// 画面上でオブジェクトの位置を明示するだけの処理
/// </summary>
public class Gizmo : MonoBehaviour {

    public float gizmoSize = 0.3f;
    public Color gizmoColor = Color.yellow;

    void OnDrawGizmos() {
        Gizmos.color = gizmoColor;
        Gizmos.DrawWireSphere(this.transform.position,gizmoSize);
    }
}
