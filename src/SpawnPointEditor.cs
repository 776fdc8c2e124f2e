/*
 * Draws the editor outline of this transform's rectangle: localScale.x wide along right and
 * localScale.y tall along up. SpawnPoint reads the same shape when it spreads spawn positions.
 */
using UnityEngine;

public class SpawnPointEditor : MonoBehaviour {

	public Color C = Color.red;
	
	void OnDrawGizmos () {
		Vector3 CW = transform.localScale.x / 2 * transform.right;
		Vector3 CH = transform.localScale.y / 2 * transform.up;
		Gizmos.color = C;
		Gizmos.DrawLine (transform.position - CW + CH, transform.position - CW - CH);
		Gizmos.DrawLine (transform.position - CW - CH, transform.position + CW - CH);
		Gizmos.DrawLine (transform.position + CW - CH, transform.position + CW + CH);
		Gizmos.DrawLine (transform.position - CW + CH, transform.position + CW + CH);
	}
}
