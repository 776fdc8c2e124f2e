/*
 * Pulses a four-vertex mesh's alpha between MinValue and MaxValue at a speed set by TimeScale,
 * rewriting white vertex colors every frame.
 */
using UnityEngine;

public class AutoBlur : MonoBehaviour {

	public float MinValue = 0.5f;
	public float MaxValue = 1.0f;
	public float TimeScale = 1.0f;
	
	void Update () {
	
		MeshFilter MF = gameObject.GetComponent<MeshFilter>();
		
		Color[] color1 = new Color[4];
		float C =Mathf.PingPong( Time.time*TimeScale, MaxValue-MinValue)+MinValue;
		
		for(int i=0;i<color1.Length;i++)
		{
			color1[i] = new Color(1.0f, 1.0f, 1.0f,C);
		}
		
		MF.mesh.colors =color1;
	}
}
