/*
 * Sets the Spine animation speed when Anim is given, and destroys the object TimeDestroy seconds
 * after Awake.
 */
using UnityEngine;

public class AutoDestroyEffect : MonoBehaviour {

	public SkeletonAnimation Anim;

	public float Scale = 2.0f;
	public float TimeDestroy = 0.5f;
	
	void Awake () {
		if(Anim!=null)
		{
			Anim.timeScale= Scale;
		}
		Destroy(gameObject,TimeDestroy);
	}
}
