/*
 * Checks the game's rules by feeding command lines to Program.Command and then reading objects,
 * texts, singletons and saved PlayerPrefs. Each "play N" reloads the level scene, so one test can
 * walk through several levels in turn. The helpers look names up through Program.Find, so they see
 * only the active scene's top-level objects, and a child such as a car's HealthBar or Crown is
 * reached through Transform.Find.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The scripts keep static singletons, and PlayerPrefs is one store.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scenes through its own command lines, as a player would.
/// </summary>
public class GameTests
{
    static readonly string[] Opponents = { "Opponent1", "Opponent2", "Opponent3", "Opponent4" };

    public GameTests()
    {
        // DeleteAll also deletes the file, so no coins, stars, volume or unlocked levels carry
        // over from another test.
        PlayerPrefs.DeleteAll();
        // timeScale is static and scales both deltaTime and the Invoke clock, so it is set back to
        // 1 in case an earlier test changed it.
        Time.timeScale = 1;
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            // The returned state text is ignored; each line except wait adds one frame of 0.02
            // seconds.
            Program.Command(line);
        }
    }

    static void Menu()
    {
        SceneManager.LoadScene(0);
        // Loading directly skips Command's frame, so one frame is run here for the menu scripts'
        // Awake and Start.
        Run("wait 0.02");
    }

    static T Get<T>(string name) where T : Component => Program.Find(name).GetComponent<T>();

    static string TextOf(string name) => Get<Text>(name).text;

    static float Health(string car) => Get<DamageController>(car).mHealthBar.value;

    /// <summary>
    /// Shown means the screen's Animator has received any trigger since the scene was built.
    /// </summary>
    static bool Shown(string screen) => Get<Animator>(screen).trigger != null;

    static Transform Target(string car) => Get<RCC_AICarController>(car).targetChase;

    static Transform Place(string name) => Program.Find(name).transform;

    [Fact]
    public void LevelSetupShowsTheMissionAndSetsTheMode()
    {
        Run("play 0");
        Assert.True(Program.Find("Level1Instructions").activeSelf);
        Assert.Equal(LevelManager.mInstance.MissionInfo[0], TextOf("MissionInfoText"));
        // After the one frame that play runs, 300 - 0.02 = 299.98 is cast to 299, which shows as
        // 4:59.
        Assert.Equal("04:59", TextOf("TimerText"));
        Assert.Equal("<color=orange>0/1</color>", TextOf("ObjectiveInfoText"));
        Assert.True(LevelManager.mInstance.DestroyCars);

        Run("play 3");
        Assert.True(Program.Find("Level4Instructions").activeSelf);
        // Level index 3 is "Survive 100 seconds", and its text gains a leading newline.
        Assert.Equal("\n" + LevelManager.mInstance.MissionInfo[3], TextOf("MissionInfoText"));
        // 99.98 seconds left shows as 01:39, so this countdown starts at 100 seconds.
        Assert.Equal("01:39", TextOf("TimerText"));
        Assert.False(Get<Text>("ObjectiveInfoText").enabled);
        Assert.True(ChaseManager.mInstance.SurvivalMode);
    }

    [Fact]
    public void CountdownWinsSurvivalAtZeroAndFailsEveryOtherMission()
    {
        Run("play 3", "wait 50");
        // 100 - 0.02 - 50 = 49.98 seconds left, shown as 00:49; the next 51 seconds pass zero,
        // which the timer clamps to 00:00.
        Assert.Equal("00:49", TextOf("TimerText"));
        Run("wait 51");
        Assert.Equal("00:00", TextOf("TimerText"));
        // The result screens appear about two seconds after the outcome, so two more seconds are
        // run.
        Run("wait 2");
        Assert.True(Shown("VictoryGUI"));
        Assert.False(Shown("FailedGUI"));

        // Level 1 is a scoring mission, so reaching zero fails it; 303 seconds covers the
        // 300-second countdown plus the delay.
        Run("play 1", "wait 303");
        Assert.True(Shown("FailedGUI"));
        Assert.False(Shown("VictoryGUI"));
    }

    [Fact]
    public void ChaseTargetsFollowTheModeAndTheCarsLeft()
    {
        Run("play 3");
        Assert.All(Opponents, car => Assert.Same(Place("Player"), Target(car)));

        // Opponent1 takes 60 and then 40, reaching 0 and being wrecked, while Opponent2 and
        // Opponent3 survive at 40 and 60.
        Run("play 0", "hit Opponent1 Opponent2 60", "hit Opponent1 Opponent3 40");
        Assert.Equal("Demolished", Program.Find("Opponent1").tag);
        Assert.DoesNotContain(Place("Opponent1"), ChaseManager.mInstance.mAllVehicles);
        foreach (string car in Opponents.Skip(1))
        {
            Assert.NotSame(Place("Opponent1"), Target(car));
            Assert.NotSame(Place(car), Target(car));
        }
    }

    [Fact]
    public void HitsRetargetExceptInCrownModeWhereAWreckOnlyLeavesTheTargets()
    {
        Run("play 3");
        // The target is pointed at Wall first, so the check shows that the hit itself chose the
        // Player.
        Get<RCC_AICarController>("Opponent1").targetChase = Place("Wall");
        Run("hit Opponent1 Opponent2 5");
        Assert.Same(Place("Player"), Target("Opponent1"));

        // Level 2 is the crown mission. A 100-speed hit wrecks Opponent1, yet its target and its
        // place in mAllVehicles stay; only its entry among the opponent targets goes.
        Run("play 2");
        Get<RCC_AICarController>("Opponent1").targetChase = Place("Wall");
        Run("hit Opponent1 Opponent2 100");
        Assert.Same(Place("Wall"), Target("Opponent1"));
        Assert.Contains(Place("Opponent1"), ChaseManager.mInstance.mAllVehicles);
        Assert.DoesNotContain(Place("Opponent1"), ChaseManager.mInstance.mOpponentTargets);
    }

    [Fact]
    public void RammingScoresTheTruncatedSpeedAndSceneryCostsTwoFromSpeedTen()
    {
        Run("play 0", "hit Player Opponent1 23.8");
        Assert.Equal(23, ScoreManager.mInstance.mScore);
        // Both sides lose the full 23.8: 100 - 23.8 = 76.2. The score gains only the truncated 23.
        Assert.Equal(76.2, Health("Player"), 3);
        Assert.Equal(76.2, Health("Opponent1"), 3);

        Run("hit Player Wall 9.9", "hit Player Ground 50");
        Assert.Equal(76.2, Health("Player"), 3);
        // Only hits at 10 and 80 cost anything, 2 each: 76.2 - 4 = 72.2.
        Run("hit Player Wall 10", "hit Player Wall 80");
        Assert.Equal(72.2, Health("Player"), 3);
    }

    [Fact]
    public void PlayerKillWinsWithRewardsAfterTwoSecondsAndTheLastCarStandingWins()
    {
        // The Player's own hits score 40 + 30, and the kill adds 1000, giving 1070. Opponent2's 30
        // on Opponent1 scores nothing but brings it to exactly 0 on the third hit.
        Run("play 0", "hit Player Opponent1 40", "hit Opponent2 Opponent1 30", "hit Player Opponent1 30");
        Assert.Equal("<color=orange>1/1</color>", TextOf("ObjectiveInfoText"));
        Assert.Equal(1070, ScoreManager.mInstance.mScore);
        // At 1.9 seconds the victory texts are still empty; by 2.1 seconds the screen, stars, best
        // time, unlocked level and coins equal to the score are in place.
        Run("wait 1.9");
        Assert.Equal("", TextOf("VictoryScoreText"));
        Run("wait 0.2");
        Assert.True(Shown("VictoryGUI"));
        Assert.Equal("Timer 04:59", TextOf("VictoryTimerText"));
        Assert.Equal("Score 1070", TextOf("VictoryScoreText"));
        Assert.Equal(5, Get<SetStars>("VictoryGUI").mStars.Count(star => star.activeSelf));
        Assert.Equal(5, LevelData.GetLevelStars(0));
        Assert.Equal("04:59", LevelData.GetLevelBestScore(0));
        Assert.Equal("YES", PlayerPrefs.GetString("Level2"));
        Assert.Equal(1070, GameData.GetTotalCoins());

        // A chain of 100-speed hits wrecks every opponent, and victory is expected two seconds on.
        Run("play 4", "hit Opponent1 Opponent2 100", "hit Opponent2 Opponent3 100", "hit Opponent3 Opponent4 100", "hit Opponent4 Player 100", "wait 2");
        Assert.True(Shown("VictoryGUI"));
    }

    [Fact]
    public void StarsFollowTheFiveBandsAndSavedBestsOnlyImprove()
    {
        // The bands by seconds left: 210 and up give 5, 180 give 4, 150 give 3, 90 give 2, and
        // anything below 90 gives 1.
        foreach ((float seconds, int stars) in new[] { (210f, 5), (209.9f, 4), (180f, 4), (179.9f, 3), (150f, 3), (149.9f, 2), (90f, 2), (89.9f, 1) })
        {
            Assert.Equal(stars, StarsFor(seconds));
        }
        // A later, worse result of 100 seconds still shows 2 stars, but the saved 5 stars and best
        // of 250 seconds stay.
        StarsFor(250);
        Assert.Equal(2, StarsFor(100));
        Assert.Equal(5, LevelData.GetLevelStars(0));
        Assert.Equal(250, LevelData.GetLevelBestScoreSec(0));
    }

    static int StarsFor(float secondsLeft)
    {
        Run("play 0");
        GameManager.mInstance.SetVictory();
        // The override lasts through the wait only while the countdown is stopped, since
        // TimerController.Update rewrites Gameplay_Seconds on every frame it runs.
        GameManager.mInstance.Gameplay_Seconds = secondsLeft;
        Run("wait 2");
        return Get<SetStars>("VictoryGUI").mStars.Count(star => star.activeSelf);
    }

    [Fact]
    public void PlayerWreckFailsWithTextsAtOnceCoinsLaterAndNoVictoryAfter()
    {
        // A 100-speed hit wrecks the Player. Both texts are set at once, but coins arrive only
        // with the failed screen, and a later SetVictory shows nothing.
        Run("play 0", "hit Player Opponent1 100");
        Assert.Equal("Timer 04:59", TextOf("FailedTimerText"));
        Assert.Equal("Score 100", TextOf("FailedScoreText"));
        Assert.Equal(0, GameData.GetTotalCoins());
        GameManager.mInstance.SetVictory();
        Run("wait 2");
        Assert.True(Shown("FailedGUI"));
        Assert.False(Shown("VictoryGUI"));
        Assert.Equal(100, GameData.GetTotalCoins());
    }

    [Fact]
    public void HealthPickupsHealToTheMaximumHurtWithoutCreditAndReturnAfterTwentySeconds()
    {
        // 100 - 30 = 70, and the pickup heals 20 to 90; it stays hidden at 19.9 seconds and is
        // back by 20.1.
        Run("play 0", "hit Player Opponent1 30", "touch Player HealthPositive");
        Assert.Equal(90, Health("Player"), 3);
        Run("wait 19.9");
        Assert.False(Program.Find("HealthPositive").activeSelf);
        Run("wait 0.2", "touch Player HealthPositive");
        // A second pickup at 90 stops at the maximum of 100.
        Assert.Equal(100, Health("Player"));

        // Opponent1 drops to 40, and the harmful pickup then wrecks it; the objective count stays
        // 0, and the score is only the Player's hits, 30 + 60 = 90.
        Run("hit Player Opponent1 60", "touch Opponent1 HealthNegitive");
        Assert.Equal("Demolished", Program.Find("Opponent1").tag);
        Assert.Equal(0, GameManager.mInstance.currentObjectiveCount);
        Assert.Equal(90, ScoreManager.mInstance.mScore);
    }

    [Fact]
    public void CrownIsTakenAtTheSourceChasedAndDeliveredToWin()
    {
        Run("play 2", "touch Player Crown Source");
        Assert.True(Place("Player").Find("Crown").gameObject.activeSelf);
        Assert.All(Opponents, car => Assert.Same(Place("Player"), Target(car)));
        Assert.False(Program.Find("Crown Source").activeSelf);

        Run("touch Player Crown Destination", "wait 2");
        Assert.False(Get<CrownHandler>("Player").CrownEnabled);
        Assert.True(Program.Find("Crown Source").activeSelf);
        Assert.True(Shown("VictoryGUI"));
    }

    [Fact]
    public void CrownPassesOnABumpOnlyFromAHolderOfOneSecondEvenWrecked()
    {
        // Opponent1 reaches the destination without the crown, so nothing is delivered.
        Run("play 2", "touch Player Crown Source", "touch Opponent1 Crown Destination");
        Assert.True(Program.Find("Crown Destination").activeSelf);
        Assert.Equal(0, GameManager.mInstance.currentObjectiveCount);

        // A bump within the first second of holding the crown does not pass it; after one second
        // it does, and the chase turns to the new holder.
        Run("hit Player Opponent1 5");
        Assert.True(Get<CrownHandler>("Player").CrownEnabled);
        Run("wait 1", "hit Player Opponent1 5");
        Assert.False(Get<CrownHandler>("Player").CrownEnabled);
        Assert.True(Get<CrownHandler>("Opponent1").CrownEnabled);
        Assert.Same(Place("Crown Destination"), Target("Opponent1"));
        Assert.Same(Place("Opponent1"), Target("Opponent2"));

        Run("wait 1");
        // Opponent1 is wrecked after holding the crown for a second, yet its bump still passes the
        // crown back.
        Get<DamageController>("Opponent1").DamageVehicle(100);
        Run("hit Opponent1 Player 5");
        Assert.True(Get<CrownHandler>("Player").CrownEnabled);
    }

    [Fact]
    public void PauseHoldsTheCountdownAndPendingResultsUntilResume()
    {
        // While paused, the timer stays at 04:59, and the victory set during the pause stays
        // pending until two seconds after resume.
        Run("play 0", "pause", "wait 5");
        Assert.Equal("04:59", TextOf("TimerText"));
        GameManager.mInstance.SetVictory();
        Run("wait 5");
        Assert.False(Shown("VictoryGUI"));
        Run("resume", "wait 2");
        Assert.True(Shown("VictoryGUI"));
    }

    [Fact]
    public void RestartHomeAndNextLevelLoadTheirScenes()
    {
        // Restarting from a pause reloads level 3 with a fresh 100-second countdown and timeScale
        // back to 1.
        Run("play 3", "wait 10", "pause", "restart");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("01:39", TextOf("TimerText"));
        Assert.Equal(1, Time.timeScale);

        Run("home");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        Run("play 0", "next");
        // Next level returns to the menu and saves "Levels" under TargetGUI.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("Levels", PlayerPrefs.GetString("TargetGUI"));
    }

    [Fact]
    public void MenuShowsCoinsAndTheStarsOfTwentyLevels()
    {
        GameData.SetTotalCoins(1234);
        LevelData.SetLevelStars(0, 5);
        LevelData.SetLevelStars(19, 3);
        LevelData.SetLevelStars(20, 5);
        Menu();
        Assert.Equal("1234", TextOf("CoinsGUI"));
        // Only levels 0 to 19 count, out of 5 × 20 = 100 stars: 5 + 3 = 8, and level 20 is left
        // out.
        Assert.Equal("8/100", TextOf("StarsGUI"));
    }

    [Fact]
    public void VolumeStartsFullIsSavedRestoredAndReset()
    {
        AudioListener.volume = 0.5f;
        Menu();
        // With nothing saved, the menu sets the volume to full, overriding the 0.5 set before.
        Assert.Equal(1, AudioListener.volume);
        Run("volume 0.3");
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("AudioVolume"));

        AudioListener.volume = 1;
        Menu();
        Assert.Equal(0.3f, AudioListener.volume);
        Assert.Equal(0.3f, Get<Slider>("MusicSlider").value);
        Run("reset");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetFloat("AudioVolume"));
    }

    [Fact]
    public void HealthBarFacesTheCameraAfterTheFirstFrames()
    {
        Run("play 0", "wait 0.02");
        Transform bar = Place("Player").Find("HealthBar");
        // The bar sits at (0, 2, 0) and the camera at (0, 10, -10), so the facing is (0, 8, -10) /
        // 12.81 = (0.00, 0.62, -0.78). The vectors are compared as two-decimal text.
        Assert.Equal((Place("Camera").position - bar.position).normalized.ToString(), bar.forward.ToString());
    }

    [Fact]
    public void LevelOneIsWonByTwoKillsAndFailedByOne()
    {
        Run("play 1");
        // Progress is reported directly: two kills win level 1, and one fails it.
        LevelManager.mInstance.CheckLevelProgress(2);
        Run("wait 2");
        Assert.True(Shown("VictoryGUI"));

        Run("play 1");
        LevelManager.mInstance.CheckLevelProgress(1);
        Run("wait 2");
        Assert.True(Shown("FailedGUI"));
    }
}
