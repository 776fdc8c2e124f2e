/*
 * After CameraShaking is called, moves the camera vertically along ContactAnimation for
 * FrameRate/2 frames, shows RedObject during the shake if asked, and hides it when the count
 * reaches zero.
 */
using UnityEngine;

public class CameraEffect : MonoBehaviour {
	
	public AnimationCurve ContactAnimation;
	public GameObject RedObject;
	int TimeShaking = GameManager.FrameRate/2;
	int TimeCameraShaking = 0;
	
	public void CameraShaking(bool IsRedEffect){
		TimeCameraShaking = TimeShaking;
		RedObject.SetActive(IsRedEffect);
	}
	
	void LateUpdate () {
		
		if (TimeCameraShaking > 0) {
			TimeCameraShaking--;
			
			float Per = 1-(float)TimeCameraShaking/TimeShaking;
			
			// Sets y outright to the curve value times 20 rather than adding an offset, so the
			// curve's end value decides where the camera rests.
			transform.position = new Vector3 (transform.position.x,ContactAnimation.Evaluate (Per) * 20.0f,transform.position.z);
			if(TimeCameraShaking==0){
				RedObject.SetActive(false);
			}
		}
	}
}
