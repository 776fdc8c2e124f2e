using UnityEngine;
using UnityEngine.UI;

public class BtnHome : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void onclick()
    {
        UIPauseControl.instance.Onclick_home();
    }
}
