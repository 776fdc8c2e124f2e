using UnityEngine;
using System.Collections.Generic;

public class Interaction : MonoBehaviour {

	public static Interaction Instance;
	public List<Data> TouchList = new List<Data>();

	public class Data {
		public RaycastHit hit;
	}

	void Awake () {
		Instance = this;
	}

	// Each frame the list holds one Data per press that began this frame, with what the ray through it hits.
	void Update () {
		TouchList.Clear();
		if (Input.GetMouseButtonDown(0)) {
			Data data = new Data();
			Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out data.hit);
			TouchList.Add(data);
		}
	}
}
