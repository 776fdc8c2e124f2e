/*
 * Controls the pause popup. show writes the current level into the label, opens the panel and
 * pauses the game, and hide closes it and resumes. Home and Replay both reload the same scene and
 * differ only in the GameManager state they set. The title screen reads that state in Awake to
 * show or skip itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPauseControl : MonoBehaviour {


    UIControl uiControl;
    public static UIPauseControl instance;

    public Text txtLevel;
    
    // Use this for initialization
	void Start () {
        instance = this;
        uiControl = this.GetComponent<UIControl>();
    }
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void show()
    {
        txtLevel.text = "LEVEL " + GameManager.CurrentLevel.ToString();
        uiControl.show();
        GameManager.instance.pauseGame();
        Sound.playClickButton();
    }

    public void hide()
    {
        uiControl.hide(); 
        GameManager.instance.ResumeGame();
        Sound.playClickButton();
    }
    public void Onclick_home()
    {
        uiControl.hide(); 
        TitleScreenControl.instance.show();
        GameManager.GameScr = GameManager.State.Intro;
        Sound.playClickButton();
        Application.LoadLevel("Scene_4-3");
        
    }
    public void Onclick_Resume()
    {
        this.hide();
    }
    public void Onclick_Replay()
    {
        uiControl.hide(); 
        GameManager.GameScr = GameManager.State.Replay;
        Sound.playClickButton();
        Application.LoadLevel("Scene_4-3");
    }
}
