/*
 * Holds static tuning values used across the game, covering egg health, boss spawns, per-room
 * monster spawning, key, coin and clock timing, and the time limit for each room. The values shown
 * are defaults. Awake opens an INI file at a path that depends on the platform, but reads only
 * AutoZoom/PlayMode, which selects the WindowMover table layout. The array fields hold weights
 * that follow the order of what they choose among, so their lengths must match the lists that read
 * them.
 */
using UnityEngine;
using System.IO;
using melveRio;

public class ReadINI : MonoBehaviour {
    /// <summary>
    /// This defaults to false; nothing in Awake sets it.
    /// </summary>
    public static bool IsResetBestScore;
    public static int TimeDecreaseWhenTouchSpiky = 5;
    public static int EggHealth = 30;
    public static int EggHealthIncrease = 10;
    public static float TimeSpikyEnable = 4;
    public static float TimeSpikyDisable = 4;
    public static int NumberOfEgg = 1;
    public static int NumberOfBossIncreasePerEgg = 1;
    public static int GreenBossSpawn = 4;
    public static int YellowBossSpawn = 3;
    public static int BlueBossSpawn = 2;
    public static int NumberOfBossSpawn = 1;
    public static float[] PercentageOfShell = { 60, 20, 10, 10 };
    public static float[] TimeClockAppear = { 20, 30, 40 };
    public static float[] PercentageOfBoss = { 5, 10, 85 };

    public static int MonstersPerWave = 8;
    public static int MonstersIncreasePerWave = 3;
    public static int WaveIncreasePerLevel = 0;
    public static float SpeedIncreasePerLevel = 0.05f;

    public static int MaximumMonstersOnScreen1 = 5;
    public static int NumberOfMaxWalk = 5;
    public static int NumberOfMonsterFromTheFireRoom1 = 1;
    public static float Room1DistanceMove = 100;
    public static float Room1MonsterSpeed = 2;
    public static float[] PercentageOfSpwanPointOnScreenInRoom1 = { 5, 20, 20, 5, 10, 20, 10, 10 };
    public static float[] PercentageOfSpwanPointOutScreenWalkInRoom1 = { 25, 10, 25, 30, 10 };
    public static float[] PercentageOfSpwanPointOutScreenJumpInRoom1 = { 34, 30, 30 };
    public static float[] PercentageOfMonsterLevelInRoom1 = { 30, 40, 30 };
    public static float[] PercentageOfMonsterStyleInRoom1 = { 34, 33, 33 };

    public static int MaximumMonstersOnScreen2 = 6;
    public static int NumberOfMaxJump = 4;
    public static int NumberOfMonsterFromTheFireRoom2 = 1;
    public static float Room2DistanceMove = 120;
    public static float Room2MonsterSpeed = 3;
    public static float[] PercentageOfSpwanPointOnScreenInRoom2 = { 8, 6, 10, 15, 10, 5, 5, 10, 5, 10, 10 };
    /// <summary>
    /// The array holds a single zero weight.
    /// </summary>
    public static float[] PercentageOfSpwanPointOutScreenWalkInRoom2 = new float[1];
    public static float[] PercentageOfSpwanPointOutScreenJumpInRoom2 = { 20, 10, 10, 5, 20, 10, 10, 5 };
    public static float[] PercentageOfMonsterLevelInRoom2 = { 25, 35, 40 };
    public static float[] PercentageOfMonsterStyleInRoom2 = { 34, 33, 33 };

    public static int MaximumMonstersOnScreen3 = 6;
    public static float[] PercentageOfSpwanPointOnScreenInRoom3 = { 25, 25, 25, 25 };
    public static int NumberOfMonsterFromTheFireRoom3 = 1;
    public static int TimeBossDecrease = 5;
    public static float Room3DistanceMoveOfBoss = 120;
    public static float Room3DistanceWalk = 100;
    public static float Room3DistanceJump = 120;
    public static float Room3MonsterBossSpeed = 3;
    public static float Room3MonsterWalkSpeed = 2;
    public static float Room3MonsterJumpSpeed = 3;
    public static float[] PercentageOfSpwanPointOutScreenWalkInRoom3 = { 50, 50 };
    public static float[] PercentageOfSpwanPointOutScreenJumpInRoom3 = { 5, 15, 20, 30, 15, 10, 5 };
    public static float[] PercentageOfMonsterLevelInRoom3 = { 20, 30, 50 };
    public static float[] PercentageOfMonsterStypeLevel1InRoom3 = { 25, 75 };
    public static float[] PercentageOfMonsterStypeLevel2InRoom3 = { 34, 66 };
    public static float[] PercentageOfMonsterStypeLevel3InRoom3 = { 40, 60 };
    /// <summary>
    /// Key truncates this to whole seconds for its frame counters but uses the float when it
    /// computes the scale curve.
    /// </summary>
    public static float TimeKeyAnim = 2;
    /// <summary>
    /// This many points are added for each coin that reaches its bonus spot.
    /// </summary>
    public static int CoinScore = 100;
    public static float ComboTimeDuration = 10000;
    /// <summary>
    /// A clock stays this many seconds before a one-second fade; CollectBonus multiplies it by
    /// FrameRate.
    /// </summary>
    public static int ClockDisappear = 5;
    public static int ClockAdd = 15;
    public static int Room1TimeGame = 30;
    public static int Room2TimeGame = 40;
    public static int Room3TimeGame = 50;

    /// <summary>
    /// The Windows editor, iOS and Android use a fixed INI name inside streamingAssetsPath. Windows
    /// and macOS players use working-directory/name/name.ini, where name is the last folder of the
    /// working directory.
    /// </summary>
    string GetDataPath()
    {
        // Name is only the final segment of the current directory, not the full path.
        DirectoryInfo currInfo = new DirectoryInfo(".");
        string mUnityAssetName = currInfo.Name;

        string iniPath = Application.streamingAssetsPath;
        if (Application.platform == RuntimePlatform.WindowsEditor)
            iniPath = Path.Combine(iniPath, "CooCooNuts.ini");
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
            iniPath = Path.Combine(Directory.GetCurrentDirectory(), mUnityAssetName, mUnityAssetName + ".ini");
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
            iniPath = Path.Combine(iniPath, "CooCooNuts.ini");
        else if (Application.platform == RuntimePlatform.Android)
            iniPath = Path.Combine(iniPath, "CooCooNuts.ini");
        // Any other platform gets streamingAssetsPath back unchanged, which is a folder rather
        // than a file.
        return iniPath;
    }

    void Awake()
    {
        IniFile _iniFile = new IniFile(GetDataPath());
        int n = 1;
        n = _iniFile.readInt("AutoZoom", "PlayMode", n);
        // A value outside 1 to 4 leaves WindowMover._Table as it was.
        switch (n)
        {
            case 1:
                WindowMover._Table = WindowMover.Table.Rectangle_4_3;
                break;
            case 2:
                WindowMover._Table = WindowMover.Table.Rectangle_16_9;
                break;
            case 3:
                WindowMover._Table = WindowMover.Table.Rectangle_1_1;
                break;
            case 4:
                WindowMover._Table = WindowMover.Table.Round;
                break;
        }

    }
}
