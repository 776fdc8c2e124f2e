/*
 * Makes a SpriteRenderer act as a button through Unity's mouse events. Pressing tints it with
 * Highlight, and leaving or releasing restores Normal. The callback runs only when the release
 * happens while the pointer is still over the object that was pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSprRenderer : MonoBehaviour {

    public Color Normal = Color.white;
    public Color Highlight = new Vector4(0.8f,0.8f,0.8f,1.0f);
    public EventDelegate callback;

    bool isMouseDown = false;
    bool isMouseIn = false;

    SpriteRenderer sprRender;

	// Use this for initialization
	void Start () {
        sprRender = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    void OnMouseDown()
    {
        isMouseDown = true;
        sprRender.color = Highlight;
    }

    void OnMouseUp()
    {
        // Both flags are required, so pressing, dragging off and releasing elsewhere cancels the
        // click.
        if (isMouseDown && isMouseIn && callback != null)
        {
            callback.Execute();
        }
        sprRender.color = Normal;
        isMouseDown = false;
    }

    void OnMouseEnter()
    {
        isMouseIn = true ;
        if (isMouseDown)
        {
            sprRender.color = Highlight;
        }
    }
    void OnMouseExit()
    {
        isMouseIn = false; 
        sprRender.color = Normal;
    }
}
