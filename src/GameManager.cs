/*
 * Holds the level's objective counter and ends the round. SetVictory or SetFailed freezes the
 * timer and brakes every listed vehicle. Two seconds later it shows the result panel, adds the
 * round score to the saved coin total, and shows an interstitial ad. Victory also rates the run in
 * stars and saves progress.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager mInstance;
    public GameObject mCurrentPlayer;
    public Text ObjectiveInfoText;
    public int TotalObjectiveCount, currentObjectiveCount;
    public GameObject VictoryGUI;
    public GameObject FailedGUI;

    public Text VictoryTimerText, FailedTimerText, VictoryScoreText, FailedScoreText;
    public int[] mIdealMission_Seconds;
    public float Gameplay_Seconds;
    int EarnedStars;
    private void Awake()
    {
        mInstance = this;
    }
    // Use this for initialization
    void Start()
    {
        UpdateObjectiveCount();
    }

    public void SetVictory()
    {
        // Any pending Invoke blocks the call, so whichever of victory or failure arrives first
        // within the 2-second delay wins. Once the panel shows, the guard no longer applies.
        if (this.IsInvoking())
        {
            return;
        }
        this.Invoke("ShowVictoryUI", 2f);
        TimerController.mInstance.canRunTimer = false;
        ApplyBrakes();
    }

    void CalculateLevelProgress()
    {
        int mCurrentLevel = PlayerPrefs.GetInt("CurrentLevel", 0);
        VictoryTimerText.text = "Timer " + TimerController.mInstance.mTimerText.text;
        VictoryScoreText.text = "Score " + ScoreManager.mInstance.mScore;
        // mIdealMission_Seconds needs an entry for every level index stored under CurrentLevel.
        int mCurrentIdealTiming = mIdealMission_Seconds[mCurrentLevel];
        // Stars scale with Gameplay_Seconds as a share of the ideal. With an ideal of 100: 75
        // gives 5 stars, 65 gives 4, 55 gives 3, 40 gives 2 and 20 gives 1.
        if (Gameplay_Seconds >= mCurrentIdealTiming * 0.7)
        {
            EarnedStars = 5;
        }
        else if (Gameplay_Seconds >= mCurrentIdealTiming * 0.6 && Gameplay_Seconds < mCurrentIdealTiming * 0.7)
        {
            EarnedStars = 4;
        }
        else if (Gameplay_Seconds >= mCurrentIdealTiming * 0.5 && Gameplay_Seconds < mCurrentIdealTiming * 0.6)
        {
            EarnedStars = 3;
        }
        else if (Gameplay_Seconds >= mCurrentIdealTiming * 0.3 && Gameplay_Seconds < mCurrentIdealTiming * 0.5)
        {
            EarnedStars = 2;
        }
        else if (Gameplay_Seconds < mCurrentIdealTiming * 0.3)
        {
            EarnedStars = 1;
        }
        // A larger Gameplay_Seconds counts as a new best, and the timer text is saved alongside
        // it.
        if (Gameplay_Seconds > LevelData.GetLevelBestScoreSec(mCurrentLevel))
        {
            LevelData.SetLevelBestScore(mCurrentLevel, TimerController.mInstance.mTimerText.text);
            LevelData.SetLevelBestScoreSec(mCurrentLevel, Gameplay_Seconds);
        }
        // Stored stars only rise or stay the same; a tie rewrites the same value.
        if (EarnedStars >= LevelData.GetLevelStars(mCurrentLevel))
        {
            LevelData.SetLevelStars(mCurrentLevel, EarnedStars);
        }
        // Example: level index 0 writes the key Level2.
        int NextLevel = mCurrentLevel + 2;
        PlayerPrefs.SetString("Level" + NextLevel, "YES");
        VictoryGUI.GetComponent<SetStars>().SetStarCount(EarnedStars);
        GameData.SetTotalCoins(GameData.GetTotalCoins() + ScoreManager.mInstance.mScore);

    }
    void ShowVictoryUI()
    {
        CalculateLevelProgress();
        VictoryGUI.GetComponent<Animator>().SetTrigger("ScaleUp");
        AdmobManager.mInstance.ShowInterstitial();

    }
    public void SetFailed()
    {
        if (this.IsInvoking())
        {
            return;
        }
        this.Invoke("ShowFailedUI", 2f);
        // Failure fills its texts now, while victory fills them in CalculateLevelProgress after
        // the delay.
        FailedTimerText.text = "Timer " + TimerController.mInstance.mTimerText.text;
        FailedScoreText.text = "Score " + ScoreManager.mInstance.mScore;
        
        TimerController.mInstance.canRunTimer = false;
        ApplyBrakes();
    }
    void ShowFailedUI()
    {
        GameData.SetTotalCoins(GameData.GetTotalCoins() + ScoreManager.mInstance.mScore);
        FailedGUI.GetComponent<Animator>().SetTrigger("ScaleUp");
        AdManager.mInstance.ShowIntertitial();
    }

    void ApplyBrakes()
    {
        // Only vehicles still in mAllVehicles are stopped; outside crown mode, wrecks have already
        // been removed. Each vehicle needs an RCC_CarControllerV3.
        for (int i = 0; i < ChaseManager.mInstance.mAllVehicles.Count; i++)
        {
            ChaseManager.mInstance.mAllVehicles[i].GetComponent<RCC_CarControllerV3>().canControl = false;
            ChaseManager.mInstance.mAllVehicles[i].GetComponent<RCC_CarControllerV3>().engineRunning = false;
            ChaseManager.mInstance.mAllVehicles[i].GetComponent<RCC_CarControllerV3>().brakeInput = 1f;
        }
    }

    public void CheckObjectiveCounter_DestroyCars()
    {
        currentObjectiveCount++;
        UpdateObjectiveCount();
        if (currentObjectiveCount >= TotalObjectiveCount)
        {
            SetVictory();
        }
    }
    public void CheckObjectiveCounter_AchievePoints(int num)
    {
        // Unlike the car counter, this takes the score itself: a score of 1012 against a total of
        // 1000 wins.
        currentObjectiveCount = num;
        UpdateObjectiveCount();
        if (currentObjectiveCount >= TotalObjectiveCount)
        {
            SetVictory();
        }
    }
    public void UpdateObjectiveCount()
    {
        ObjectiveInfoText.text = "<color=orange>" + currentObjectiveCount + "/" + TotalObjectiveCount + "</color>";
    }
    /// <summary>
    /// Writes the same text as UpdateObjectiveCount.
    /// </summary>
    public void UpdatePointsCount()
    {
        ObjectiveInfoText.text = "<color=orange>" + currentObjectiveCount + "/" + TotalObjectiveCount + "</color>";
    }
    public void UpdateCrownCount() {
        // Counts one step per call, like the destroy-cars counter.
        currentObjectiveCount++;
        UpdateObjectiveCount();
        if (currentObjectiveCount >= TotalObjectiveCount) {
            SetVictory();
        }
    }

}
