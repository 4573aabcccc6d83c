/*
 * Keeps one running score, reachable through the static instance set in Awake.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager mInstance;
    public int mScore;

    private void Awake()
    {
        mInstance = this;
    }

    public void AddScore(int points)
    {
        mScore += points;
    }
}
