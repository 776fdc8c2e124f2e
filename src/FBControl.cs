using UnityEngine;
using Prime31;

public class FBControl : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        Object.DontDestroyOnLoad(gameObject );
    }
}
