using UnityEngine;

/// <summary>
/// The player's total coins, kept in PlayerPrefs under "TotalCoins".
/// </summary>
public class GameData : MonoBehaviour {

    public static int GetTotalCoins()
    {
        return PlayerPrefs.GetInt("TotalCoins");
    }

    public static void SetTotalCoins(int mCoins)
    {
        PlayerPrefs.SetInt("TotalCoins", mCoins);
    }
}
