/*
 * Posts a status message with the player's total score and current level through the Facebook
 * plugin when clicked, then reports the outcome through completionHandler.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnShare : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A non-null error string is logged as an error; otherwise the returned result object is
    /// logged instead.
    /// </summary>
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

    public void onclick()
    {
        string customText = string.Format("Wow!I just got {0} points at level {1} on CooCooNuts", Score.TotalScore.ToString(), GameManager.CurrentLevel.ToString());
        Debug.Log(customText);
        Prime31.Facebook.instance.postMessage(customText, completionHandler  );
    }
}
