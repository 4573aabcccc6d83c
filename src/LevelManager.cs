/*
 * Configures the scene for the level index saved under CurrentLevel. Indices 0 to 19 cycle through
 * five mission kinds: destroy cars, reach a score, crown, survival and last stand, with the target
 * growing on each pass. Each case sets the flags other scripts read, starts the countdown timer
 * and writes the mission text from MissionInfo. The singleton is set in Awake, so collision
 * handlers elsewhere can read the flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public static LevelManager mInstance;    
    public int CurrentLevel;
    public string[] MissionInfo;
    public Text MissionInfoText;
    /// <summary>
    /// Read by DamageController when the player wrecks a car, to advance GameManager's counter by
    /// one.
    /// </summary>
    public bool DestroyCars;
    public bool DestroyCars_Crowns;
    /// <summary>
    /// Read by DamageController to pass the running score to GameManager after each scoring hit and
    /// kill.
    /// </summary>
    public bool Achievepoints;
    public GameObject Level1Instructions, Level2Instructions, Level3Instructions, Level4Instructions, Level5Instructions;
    private void Awake()
    {
        mInstance = this;
    }
    // Use this for initialization
    void Start()
    {
        // CurrentLevel defaults to 0 when the key is missing. Any index outside 0 to 19 matches no
        // case, leaving flags, timer and objective text untouched.
        CurrentLevel = PlayerPrefs.GetInt("CurrentLevel", 0);
        switch (CurrentLevel)
        {
            // Destroy-cars levels (0, 5, 10, 15) need 1, 2, 3 and 4 player kills.
            case 0:
                Level1Instructions.SetActive(true);
                DestroyCars = true;
                TimerController.mInstance.InitiateCountDownTimer(300f);
                // UpdateObjectiveCount runs again after the total is set, because
                // GameManager.Start may already have shown the old total.
                GameManager.mInstance.TotalObjectiveCount = 1;
                // MissionInfo needs an entry at every index used here.
                MissionInfoText.text = MissionInfo[CurrentLevel];
                GameManager.mInstance.UpdateObjectiveCount();
                break;
            // Score levels (1, 6, 11, 16) need 1000, 2000, 3000 and 4000 points, compared against
            // the running score.
            case 1:
                Level2Instructions.SetActive(true);
                Achievepoints = true;
                TimerController.mInstance.InitiateCountDownTimer(300f);
                GameManager.mInstance.TotalObjectiveCount = 1000;
                MissionInfoText.text = MissionInfo[CurrentLevel];
                GameManager.mInstance.UpdateObjectiveCount();
                break;
            case 2:
                Level3Instructions.SetActive(true);
                // Crown levels (2, 7, 12, 17) show the crown source and switch ChaseManager to
                // crown mode, needing 1 to 4 crown counts. ChaseManager's Start clears NormalMode
                // and picks targets from the flags it sees when it runs.
                ChaseManager.mInstance.CrownSource.SetActive(true);
                ChaseManager.mInstance.CrownMode = true;
                TimerController.mInstance.InitiateCountDownTimer(300f);
                GameManager.mInstance.TotalObjectiveCount = 1;
                MissionInfoText.text = MissionInfo[CurrentLevel];
                GameManager.mInstance.UpdateObjectiveCount();
                break;
            // Survival levels (3, 8, 13, 18) run 100, 200, 300 and 400 on the countdown, hide the
            // objective counter and set no objective total.
            case 3:
                Level4Instructions.SetActive(true);
                TimerController.mInstance.InitiateCountDownTimer(100f);
                GameManager.mInstance.ObjectiveInfoText.enabled = false;
                MissionInfoText.text = "\n" + MissionInfo[CurrentLevel];
                // SurvivalMode makes AssignOpponentTargets send every AI car at
                // GameManager.mCurrentPlayer.
                ChaseManager.mInstance.SurvivalMode = true;
                break;
            // Last-stand levels (4, 9, 14, 19) run 300 on the countdown and also hide the counter.
            case 4:
                Level5Instructions.SetActive(true);
                TimerController.mInstance.InitiateCountDownTimer(300f);
                GameManager.mInstance.ObjectiveInfoText.enabled = false;
                MissionInfoText.text = "\n" + MissionInfo[CurrentLevel];
                // With this flag, ChaseManager turns the player being the last vehicle left into a
                // victory; in other modes that is a failure.
                ChaseManager.mInstance.LastStandMode = true;
                break;
            // From here on no instruction object is shown; only levels 0 to 4 have one.
            case 5:
                DestroyCars = true;
                TimerController.mInstance.InitiateCountDownTimer(300f);
                GameManager.mInstance.TotalObjectiveCount = 2;
                MissionInfoText.text = MissionInfo[CurrentLevel];
                GameManager.mInstance.UpdateObjectiveCount();
                break;
            case 6:
                Achievepoints = true;
                TimerController.mInstance.InitiateCountDownTimer(300f);
                GameManager.mInstance.TotalObjectiveCount = 2000;
                MissionInfoText.text = MissionInfo[CurrentLevel];
                GameManager.mInstance.UpdateObjectiveCount();
                break;
            case 7:
                ChaseManager.mInstance.CrownSource.SetActive(true);
                ChaseManager.mInstance.CrownMode = true;
                TimerController.mInstance.InitiateCountDownTimer(300f);
                GameManager.mInstance.TotalObjectiveCount = 2;
                MissionInfoText.text = MissionInfo[CurrentLevel];
                GameManager.mInstance.UpdateObjectiveCount();
                break;
            case 8:
                TimerController.mInstance.InitiateCountDownTimer(200f);
                GameManager.mInstance.ObjectiveInfoText.enabled = false;
                MissionInfoText.text = "\n" + MissionInfo[CurrentLevel];
                ChaseManager.mInstance.SurvivalMode = true;
                break;
            case 9:
                TimerController.mInstance.InitiateCountDownTimer(300f);
                GameManager.mInstance.ObjectiveInfoText.enabled = false;
                MissionInfoText.text = "\n" + MissionInfo[CurrentLevel];
                ChaseManager.mInstance.LastStandMode = true;
                break;
            case 10:
                DestroyCars = true;
                TimerController.mInstance.InitiateCountDownTimer(300f);
                GameManager.mInstance.TotalObjectiveCount = 3;
                MissionInfoText.text = MissionInfo[CurrentLevel];
                GameManager.mInstance.UpdateObjectiveCount();
                break;
            case 11:
                Achievepoints = true;
                TimerController.mInstance.InitiateCountDownTimer(300f);
                GameManager.mInstance.TotalObjectiveCount = 3000;
                MissionInfoText.text = MissionInfo[CurrentLevel];
                GameManager.mInstance.UpdateObjectiveCount();
                break;
            case 12:
                ChaseManager.mInstance.CrownSource.SetActive(true);
                ChaseManager.mInstance.CrownMode = true;
                TimerController.mInstance.InitiateCountDownTimer(300f);
                GameManager.mInstance.TotalObjectiveCount = 3;
                MissionInfoText.text = MissionInfo[CurrentLevel];
                GameManager.mInstance.UpdateObjectiveCount();
                break;
            case 13:
                TimerController.mInstance.InitiateCountDownTimer(300f);
                GameManager.mInstance.ObjectiveInfoText.enabled = false;
                MissionInfoText.text = "\n" + MissionInfo[CurrentLevel];
                ChaseManager.mInstance.SurvivalMode = true;
                break;
            case 14:
                TimerController.mInstance.InitiateCountDownTimer(300f);
                GameManager.mInstance.ObjectiveInfoText.enabled = false;
                MissionInfoText.text = "\n" + MissionInfo[CurrentLevel];
                ChaseManager.mInstance.LastStandMode = true;
                break;
            case 15:
                DestroyCars = true;
                TimerController.mInstance.InitiateCountDownTimer(300f);
                GameManager.mInstance.TotalObjectiveCount = 4;
                MissionInfoText.text = MissionInfo[CurrentLevel];
                GameManager.mInstance.UpdateObjectiveCount();
                break;
            case 16:
                Achievepoints = true;
                TimerController.mInstance.InitiateCountDownTimer(300f);
                GameManager.mInstance.TotalObjectiveCount = 4000;
                MissionInfoText.text = MissionInfo[CurrentLevel];
                GameManager.mInstance.UpdateObjectiveCount();
                break;
            case 17:
                ChaseManager.mInstance.CrownSource.SetActive(true);
                ChaseManager.mInstance.CrownMode = true;
                TimerController.mInstance.InitiateCountDownTimer(300f);
                GameManager.mInstance.TotalObjectiveCount = 4;
                MissionInfoText.text = MissionInfo[CurrentLevel];
                GameManager.mInstance.UpdateObjectiveCount();
                break;
            case 18:
                TimerController.mInstance.InitiateCountDownTimer(400f);
                GameManager.mInstance.ObjectiveInfoText.enabled = false;
                MissionInfoText.text = "\n" + MissionInfo[CurrentLevel];
                ChaseManager.mInstance.SurvivalMode = true;
                break;
            case 19:
                TimerController.mInstance.InitiateCountDownTimer(300f);
                GameManager.mInstance.ObjectiveInfoText.enabled = false;
                MissionInfoText.text = "\n" + MissionInfo[CurrentLevel];
                ChaseManager.mInstance.LastStandMode = true;
                break;

        }
    }

    /// <summary>
    /// Judges by the CurrentLevel read in Start. Only level index 1 is handled: 2 or more kills win
    /// and fewer fail, while other levels return without effect.
    /// </summary>
    public void CheckLevelProgress(int killCount)
    {

        switch (CurrentLevel)
        {
            case 1:
                if (killCount >= 2)
                {
                    GameManager.mInstance.SetVictory();
                }
                else
                {
                    GameManager.mInstance.SetFailed();
                }
                break;

        }

    }
}
