/*
 * Fades and scales a popup panel with three tweens: a black background alpha, a content alpha and
 * a content scale. show reactivates the background and content objects and plays the tweens
 * forward after the configured delay. hide plays them backward with no delay and deactivates the
 * objects once the scale tween's duration has passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIControl : MonoBehaviour {

    public float duration = 0.3f;

    public float delay = 0;



    public TweenAlpha twABgBlackAlpha;
    public TweenAlpha twAcontent;
    public TweenScale twScontent;

    public Button btnClose;
	// Use this for initialization
	void Start () {

        twABgBlackAlpha.duration = duration;
        twAcontent.duration = duration;
        twScontent.duration = duration;

        twABgBlackAlpha.delay = this.delay;
        twAcontent.delay = this.delay;
        twScontent.delay = this.delay;
	}
	
	// Update is called once per frame
	void Update () {
      
	}

    public void show()
    {

        // Cancels a deactivation still pending from an earlier hide. Without this, showing during
        // a hide animation would switch the panel off moments later.
        CancelInvoke("disable");
        enable();
        twABgBlackAlpha.delay = this.delay;
        twAcontent.delay = this.delay;
        twScontent.delay = this.delay;

        twABgBlackAlpha.PlayForward();
        twAcontent.PlayForward();
        twScontent.PlayForward();

    }

    public void showInstant()
    {

      
    }

    public void hide()
    {
        twABgBlackAlpha.delay = 0;
        twAcontent.delay = 0;
        twScontent.delay = 0;

        twABgBlackAlpha.PlayReverse();
        twAcontent.PlayReverse();
        twScontent.PlayReverse();

        // Delay was just set to 0, so the wait equals the duration, 0.3 seconds by default.
        Invoke("disable", twScontent.delay + twScontent.duration);
    }

    public void hideImedialy()
    {
       disable(); 
    }

    void enable()
    {
        twABgBlackAlpha.gameObject.SetActive(true);
        twAcontent.gameObject.SetActive(true);
    }
    void disable()
    {
        twABgBlackAlpha.gameObject.SetActive(false);
        twAcontent.gameObject.SetActive(false);
    }
    public void Onclick_btn_close()
    {
        this.hide();
    }
}
