using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the mission's time down and hands the seconds left to GameManager. At 0 survival is won
/// and every other mission is failed.
/// </summary>
public class TimerController : MonoBehaviour
{
    public static TimerController mInstance;
    public Text mTimerText;
    public bool canRunTimer;
    float mSecondsLeft;

    private void Awake()
    {
        mInstance = this;
    }

    public void InitiateCountDownTimer(float seconds)
    {
        mSecondsLeft = seconds;
        canRunTimer = true;
    }

    void Update()
    {
        if (!canRunTimer)
        {
            return;
        }
        mSecondsLeft -= Time.deltaTime;
        if (mSecondsLeft < 0)
        {
            mSecondsLeft = 0;
        }
        // Shown as minutes:seconds, e.g. 04:59.
        mTimerText.text = ((int)mSecondsLeft / 60).ToString("00") + ":" + ((int)mSecondsLeft % 60).ToString("00");
        GameManager.mInstance.Gameplay_Seconds = mSecondsLeft;
        if (mSecondsLeft == 0)
        {
            if (ChaseManager.mInstance.SurvivalMode)
            {
                GameManager.mInstance.SetVictory();
            }
            else
            {
                GameManager.mInstance.SetFailed();
            }
        }
    }
}
