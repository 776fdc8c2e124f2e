/*
 * Sets ISLOADED on Start, then loads Scene_4-3 after TimeSplash seconds.
 */
using UnityEngine;

public class SplashLoader : MonoBehaviour {

	public static bool ISLOADED = false;
	public float TimeSplash = 2f;

	void Start () {
		ISLOADED = true;
		Invoke("LoadGame", TimeSplash);
	}

	void LoadGame () {
		Application.LoadLevel("Scene_4-3");
	}
}
