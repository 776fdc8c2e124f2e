/*
 * Sets x once at start to 384 times the aspect ratio, signed by XPosition and shifted back by it.
 * For example, 16:9 with -158 gives about -524.7.
 */
using UnityEngine;

public class UIAutoAdjustScreenPosition : MonoBehaviour {
	
	public float XPosition = -158f;
	
	void Start () {

		float ScreenRate = (float)Screen.width/Screen.height;
		
		float Position = 512  * ScreenRate / 4 * 3;
		
		transform.position = new Vector3(Mathf.Sign(XPosition) * Position -XPosition , transform.position.y, transform.position.z);
	}

}
