/*
 * Returns a point 4 units above this transform; its gizmo box, 8 high, rests on the transform.
 */
using UnityEngine;

public class BonusPosition : MonoBehaviour {
	public Vector3 GetPosition() {
		return transform.position + Vector3.zero.SetY(4f);
	}
	private void OnDrawGizmos() {
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireCube(transform.position + Vector3.zero.SetY(4f), (Vector3.one * 3f).SetY(8f));
	}
}
