/*
 * Wraps Unity's Social API for a single leaderboard id. Start stores the static instance and
 * authenticates the local user; on success a leaderboard with that id is created, and its scores
 * are loaded and logged. Other scripts call ReportScore and showLeaderBoardUI through the static
 * instance, which stays null until Start has run.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LeaderBoardControl : MonoBehaviour {

    public static LeaderBoardControl instance;

    // Use this for initialization

    ILeaderboard Leaderboard;
    public const string NAME_LEADERBOARD = "1";
    void Start()
    {
        instance = this; 
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    void ProcessAuthentication(bool success)
    {
        if (success)
        {
            initLeaderBoard();
        }
        else
            Debug.Log("Failed to authenticate");
    }

    void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        if (achievements.Length == 0)
            Debug.Log("Error: no achievements found");
        else
            Debug.Log("Got " + achievements.Length + " achievements");

        Social.ReportProgress("Achievement01", 100.0, result =>
        {
            if (result)
                Debug.Log("Successfully reported achievement progress");
            else
                Debug.Log("Failed to report achievement");
        });
    }

    void initLeaderBoard()
    {
        Leaderboard = Social.CreateLeaderboard();
        Leaderboard.id = NAME_LEADERBOARD;
        // The callback reads the scores from the Leaderboard field, so the field must stay
        // assigned until loading finishes.
        Leaderboard.LoadScores(result => DidLoadLeaderboard(result));
    }

    void DidLoadLeaderboard(bool result)
    {
        Debug.Log("Received " + Leaderboard.scores.Length + " scores");
        foreach (IScore score in Leaderboard.scores)
            Debug.Log(score);
    }

    public void ReportScore(long score)
    {
        Debug.Log("Reporting score " + score + " on leaderboard " + NAME_LEADERBOARD);
        // Reporting is asynchronous. The outcome is only logged and never returned to the caller.
        Social.ReportScore(score, NAME_LEADERBOARD, success =>
        {
            Debug.Log(success ? "Reported score successfully" : "Failed to report score");
        });
    }


    public void showLeaderBoardUI()
    {
        Social.ShowLeaderboardUI();
    }
}
