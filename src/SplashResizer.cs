using UnityEngine;

public class SplashResizer : MonoBehaviour {

	private float RatioWidth;
	private float RatioHeight;

	// Use this for initialization
	void Start () {
		RatioHeight = 3;
		RatioWidth = 4;
	}
	
	// Update is called once per frame
	void Update () {
		float Ratio = (RatioHeight * Screen.width) / (RatioWidth * Screen.height);
		transform.localScale = new Vector3 (Ratio,Ratio,Ratio);
	}
}
