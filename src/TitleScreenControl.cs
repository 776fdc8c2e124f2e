/*
 * Drives the title screen panel. Awake registers the static instance and hides the panel when the
 * game is being replayed, otherwise it shows it. Awake then initializes the Facebook Android
 * plugin and asks for publish permissions. Start hides the share and leaderboard buttons on
 * devices that are not phones. Play either starts the game or first opens the instruction panel,
 * depending on whether the tutorial has already been shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleScreenControl : MonoBehaviour {


    UIControl uiControl;

    public Button btnShare;
    public Button btnLeaderBoard;
    public static TitleScreenControl instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
        uiControl = this.GetComponent<UIControl>();
        // The pause menu's Replay sets this state before it reloads the scene, so a replay goes
        // straight past the title screen.
        if (GameManager.GameScr == GameManager.State.Replay)
        {
            uiControl.hide();
        }
        else
        {
            uiControl.show();
        }

        Prime31.FacebookAndroid.init(true);
        Prime31.FacebookAndroid.loginWithPublishPermissions(new string[] { "publish_actions","manage_friendlists" });
    }

    void Start()
    {
        if (!GameManager.isDevicePhone())
        {
            btnShare.gameObject.SetActive(false);
            btnLeaderBoard.gameObject.SetActive(false);
        }
    }

    void completionHandler(string error, object result)
    {
        if (error != null)
        {
            Debug.LogError(error);
        }
        else
        {
            Prime31.Utils.logObject(result);
        }
    }

    public void show()
    {
        uiControl.show();
    }

    public void Onclick_Play()
    {
        uiControl.hide();      
        // The instruction panel's show sets this flag. The tutorial therefore appears on the first
        // Play, and because the flag is static, later Play clicks start the game directly.
        if (UIIntructionControl.IS_PLAY_TUTORIAL)
        {
            GameManager.instance.StartGame();
        }
        else
        {
            UIIntructionControl.instance.show();
        }
        Sound.playClickButton();
    }

    public void Onclick_Facebook()
    {
        string customText = "Hey young explorers, lets take the challenging adventure in the CooCooNuts temple. Fight many crazy enemies and one loony boss. Be warned mysterious and rewards ahead!";
        Prime31.Facebook.instance.postMessage(customText, completionHandler);
    }

    public void Onclick_Twitter()
    {
        string customText = "Hey young explorers, lets take the challenging adventure in the CooCooNuts temple. Fight many crazy enemies and one loony boss. Be warned mysterious and rewards ahead!";
        Prime31.Facebook.instance.postMessage(customText, completionHandler);
    }

    public void Onclick_LeaderBoard()
    {
        LeaderBoardControl.instance.showLeaderBoardUI();
    }

	
	
}
