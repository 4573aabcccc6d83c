/*
 * Saves per-level progress in PlayerPrefs under keys made of a prefix plus the level number; each
 * getter reads the key its setter writes, for stars, best seconds and a best-time string.
 */
using UnityEngine;

public class LevelData : MonoBehaviour {

    public static void SetLevelStars(int LevelNum, int mStars)
    {
        PlayerPrefs.SetInt("LevelStars_" + LevelNum, mStars);
    }

    public static int GetLevelStars(int LevelNum)
    {
        return PlayerPrefs.GetInt("LevelStars_" + LevelNum);
    }

    public static void SetLevelBestScoreSec(int LevelNum, float mScore)
    {
        PlayerPrefs.SetFloat("LevelBestTimeSec_" + LevelNum, mScore);
    }

    public static float GetLevelBestScoreSec(int LevelNum)
    {
        // Returns -9999 when no time has been saved for this level.
        return PlayerPrefs.GetFloat("LevelBestTimeSec_" + LevelNum, -9999f);
    }

    public static void SetLevelBestScore(int LevelNum, string mScore)
    {
        PlayerPrefs.SetString("LevelBestTime_" + LevelNum, mScore);
    }

    public static string GetLevelBestScore(int LevelNum)
    {
        // Levels with no saved string read as "----".
        return PlayerPrefs.GetString("LevelBestTime_" + LevelNum, "----");
    }
}
