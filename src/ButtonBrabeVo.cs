/*
 * Lets a UI element be pressed through the game's own touch list instead of pointer events. Start
 * gives it a trigger box collider sized to its RectTransform, and every frame any touch whose
 * raycast hit an object with this GameObject's name sends the submit event to it. The collider is
 * then off for 0.2 seconds, so one press cannot fire on consecutive frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBrabeVo : MonoBehaviour {

    BoxCollider collider;

	// Use this for initialization
	void Start () {
        collider = this.gameObject.AddComponent<BoxCollider>();
        collider.isTrigger = true;
        collider.size = this.GetComponent<RectTransform>().sizeDelta ;
	}
	
	// Update is called once per frame
    void Update()
    {

        foreach (var touch in Interaction.Instance.TouchList)
        {
            if (touch.hit.collider != null)
            {
                // Matching is by name only, so any other object with the same name also presses
                // this button.
                if (touch.hit.collider.name == this.gameObject.name)
                {
                    collider.enabled = false;
                    this.Invoke("enebleColider", 0.2f);
                    UnityEngine.EventSystems.ExecuteEvents.Execute(
                        this.gameObject, 
                        new UnityEngine.EventSystems.BaseEventData(UnityEngine.EventSystems.EventSystem.current),
                    UnityEngine.EventSystems.ExecuteEvents.submitHandler);
                    Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa");
                }
            }
        }

    }

    void enebleColider()
    {
        collider.enabled = true;
    }
}
