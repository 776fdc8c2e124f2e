/*
 * Scales the object along the curve Anim over TimeAnim seconds, multiplied by the base scale given
 * to setLocalScale. Alpha follows the same curve played backward. Awake schedules the object's
 * destruction, and that of its mesh copy, at TimeAnim.
 */
using UnityEngine;

public class DieEffect : MonoBehaviour {

	public MeshFilter MF;
	private float CurrentTime;
	public float TimeAnim = 1.0f;
	
	public AnimationCurve Anim;
	private Vector3 localscale = Vector3.one;
	
	void Awake()
	{
		Destroy(this.gameObject,TimeAnim);
		Destroy(MF.mesh,TimeAnim);
	}
	
	public void setLocalScale(Vector3 scale)
	{
		localscale = scale;
	}
	
	void Update()
	{
		CurrentTime +=Time.deltaTime;
		
		transform.localScale = localscale* Anim.Evaluate(CurrentTime/TimeAnim);
		
		Color[] color1 =new Color[4];
		for(int i=0;i<color1.Length;i++)
		{
			color1[i] = new Color(1.0f, 1.0f, 1.0f,Anim.Evaluate(1.0f-CurrentTime/TimeAnim));
		}
		
		MF.mesh.colors =color1;
	}
}
