// The host's part, in place of the game's two Unity scenes: builds each scene's objects with their
// inspector values, runs the frames, and turns typed commands into the collisions, triggers and
// button presses a player causes. Placeholders only: no art, no rendering.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The only map from object name to object for the active scene. Build refills it on every scene
/// load, so looking up a name from the other scene throws KeyNotFoundException, which Command
/// reports as "not in this scene".
/// </summary>
public static class Program
{
    /// <summary>
    /// The order sets the spawn x (0, 10, 20, 30, 40) and the order of car lines in State. Only the
    /// first entry, Player, gets no AI controller.
    /// </summary>
    static readonly string[] Cars = { "Player", "Opponent1", "Opponent2", "Opponent3", "Opponent4" };
    /// <summary>
    /// Indexed by level % 5 in BuildLevel; {0} takes the level's tier, and the last entry has no
    /// {0}, so string.Format ignores the tier for it.
    /// </summary>
    static readonly string[] Missions = { "Destroy {0} car(s)", "Score {0}000 points", "Deliver {0} crown(s)", "Survive {0}00 seconds", "Be the last car standing" };
    /// <summary>
    /// Holds only parentless objects, keyed by name; a later Make with the same name replaces the
    /// entry.
    /// </summary>
    static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

    static Program()
    {
        // Every LoadScene then rebuilds the scene through Build, whether Main, the play command or
        // a game script called it. The handler is attached once Program's static members are first
        // used, not only when Main runs.
        SceneManager.sceneLoaded += Build;
    }

    static void Main()
    {
        // Build runs inside this call, because LoadScene raises sceneLoaded synchronously, so the
        // menu objects exist before any frame.
        SceneManager.LoadScene(0);
        // One frame of Step gives the new behaviours their Awake, Start and a first Update, so
        // State reads what the scripts set rather than the blanks Make leaves.
        Engine.Run(Engine.Step);
        Console.WriteLine(State());
        string line;
        // Runs until input ends; ReadLine returns null at end of input.
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    /// <summary>A top-level object of the active scene by name.</summary>
    public static GameObject Find(string name)
    {
        // Throws KeyNotFoundException for a name outside the active scene, and for any child
        // object such as a car's HealthBar, since Make registers only parentless objects.
        return objects[name];
    }

    static T Get<T>(string name) where T : Component
    {
        // Gives null when the object lacks T. For example, Get<RCC_AICarController>("Player") is
        // null, and State relies on that to leave out the Player's chase target.
        return Find(name).GetComponent<T>();
    }

    /// <summary>Does one command, runs a frame after it, and returns the scene's state.</summary>
    public static string Command(string line)
    {
        // RemoveEmptyEntries keeps repeated spaces from making empty words; a blank line yields no
        // words and reaches the default case through "".
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (word.Length > 0 ? word[0] : "")
            {
                case "play":
                    // The level reaches the rebuilt scene only through PlayerPrefs. The tests
                    // treat "play 0" as the first level.
                    PlayerPrefs.SetInt("CurrentLevel", int.Parse(word[1]));
                    SceneManager.LoadScene(1);
                    break;
                case "hit":
                    GameObject a = Find(word[1]), b = Find(word[2]);
                    // The speed lies along x only, so its magnitude is the typed number. The
                    // invariant culture makes "23.8" parse the same in every locale.
                    Vector3 speed = new Vector3(float.Parse(word[3], CultureInfo.InvariantCulture), 0, 0);
                    // Each side is told about the other, a first. An object with only a Collider,
                    // such as Wall, has no MonoBehaviour, so its message reaches nothing.
                    a.SendMessage("OnCollisionEnter", new Collision(b, speed));
                    b.SendMessage("OnCollisionEnter", new Collision(a, speed));
                    break;
                case "touch":
                    // Get returns null when word[1] has no Collider, and the implicit bool
                    // conversion turns that into false.
                    Collider car = Get<Collider>(word[1]);
                    // The trigger name is every word after the car's, so "touch Player Crown
                    // Source" finds "Crown Source". With no words left, the empty name throws
                    // KeyNotFoundException.
                    GameObject trigger = Find(string.Join(" ", word.Skip(2)));
                    // An inactive trigger, such as a pickup already taken or a hidden crown point,
                    // gets no OnTriggerEnter.
                    if (!car || !trigger.activeSelf)
                    {
                        // A refused touch returns without running a frame, so no game time passes.
                        return word[1] + " can't touch " + trigger.name + " now";
                    }
                    trigger.SendMessage("OnTriggerEnter", car);
                    break;
                case "wait":
                    // Frames are rounded to whole steps: "wait 1" runs 50 frames, and "wait 0.01"
                    // gives 0.5, which Math.Round takes to 0, so no frame runs.
                    Engine.Run(double.Parse(word[1], CultureInfo.InvariantCulture));
                    // No extra frame is added after a wait, unlike every other accepted command.
                    return State();
                case "pause":
                    // The next five commands stand for the in-game buttons. The Game object exists
                    // only in a level, so in the menu they reply "not in this scene".
                    Get<Game>("Game").PauseGame();
                    break;
                case "resume":
                    Get<Game>("Game").ResumeGame();
                    break;
                case "restart":
                    Get<Game>("Game").RestartGame();
                    break;
                case "home":
                    Get<Game>("Game").HomeScene();
                    break;
                case "next":
                    Get<Game>("Game").NextLevel();
                    break;
                case "volume":
                    // The slider clamps to 0..1 and raises onValueChanged only when the value
                    // really changes. So "volume 5" sets 1, and repeating the current value
                    // reaches no listener.
                    Get<Slider>("MusicSlider").value = float.Parse(word[1], CultureInfo.InvariantCulture);
                    break;
                case "reset":
                    // The three audio commands reach the menu's AudioController; in a level, the
                    // name is not registered.
                    Get<AudioController>("AudioController").ResetAudio();
                    break;
                case "click":
                    Get<AudioController>("AudioController").PlayButtonClickSound();
                    break;
                case "invalid":
                    Get<AudioController>("AudioController").PlayInvalidClickSound();
                    break;
                default:
                    return "unknown command: " + line;
            }
        }
        catch (KeyNotFoundException)
        {
            // Call passes exceptions through unwrapped, so a KeyNotFoundException thrown inside a
            // game script's handler also lands here.
            return "not in this scene: " + line;
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            // FormatException comes from a number that does not parse. IndexOutOfRangeException
            // comes from a missing word, for example "hit Player" has no word[2].
            return "unknown command: " + line;
        }
        // One frame after each command lets effects that the scripts finish in Update show in the
        // returned state.
        Engine.Run(Engine.Step);
        return State();
    }

    static string State()
    {
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            // Menu summary: the coin and star texts, the live AudioListener volume and the slider
            // position.
            return $"menu: coins {Get<Text>("CoinsGUI").text}, stars {Get<Text>("StarsGUI").text}, volume {AudioListener.volume}, slider {Get<Slider>("MusicSlider").value}";
        }
        // These singletons are assigned in the scripts' Awake, which has run by the time State is
        // called, since every path to State runs at least one frame after a load.
        GameManager game = GameManager.mInstance;
        List<string> lines = new List<string>
        {
            $"level {LevelManager.mInstance.CurrentLevel}: {LevelManager.mInstance.MissionInfoText.text.Trim()} | objective {(game.ObjectiveInfoText.enabled ? game.ObjectiveInfoText.text : "hidden")} | timer {TimerController.mInstance.mTimerText.text} | score {ScoreManager.mInstance.mScore}"
        };
        foreach (string name in Cars)
        {
            // The chase part is skipped for the Player, whose AI controller is null.
            RCC_AICarController ai = Get<RCC_AICarController>(name);
            // The tag shows a car's state; the tests expect "Demolished" after a wreck.
            lines.Add($"  {name}: health {Get<DamageController>(name).mHealthBar.value}, {Find(name).tag}"
                + (ai ? ", chasing " + (ai.targetChase ? ai.targetChase.gameObject.name : "nothing") : "")
                + (Get<CrownHandler>(name).CrownEnabled ? ", holds the crown" : ""));
        }
        // Lists which health pickups and crown points are active, in this fixed order.
        lines.Add("  active: " + string.Join(", ", new[] { "HealthPositive", "HealthNegitive", "Crown Source", "Crown Destination" }.Where(name => Find(name).activeSelf)));
        // The bar is a child object, so it is reached through Transform.Find rather than the name
        // map.
        lines.Add("  player's health bar faces " + Find("Player").transform.Find("HealthBar").forward);
        // The victory screen counts as shown once its Animator has received any trigger. A reload
        // makes a fresh Animator whose trigger is null again.
        if (game.VictoryGUI.GetComponent<Animator>().trigger != null)
        {
            int stars = game.VictoryGUI.GetComponent<SetStars>().mStars.Count(star => star.activeSelf);
            lines.Add($"  victory: {game.VictoryTimerText.text}, {game.VictoryScoreText.text}, stars {stars}, coins {GameData.GetTotalCoins()}");
        }
        // The failure texts are filled at once, but the coins appear only after the failed
        // screen's Animator is triggered. So this line can show texts without coins.
        if (game.FailedScoreText.text != "")
        {
            lines.Add($"  failed: {game.FailedTimerText.text}, {game.FailedScoreText.text}" + (game.FailedGUI.GetComponent<Animator>().trigger != null ? $", coins {GameData.GetTotalCoins()}" : ""));
        }
        return string.Join(Environment.NewLine, lines);
    }

    static void Build(Scene scene)
    {
        // Entries from the previous scene are dropped here, while LoadScene's Engine.Clear has
        // already removed their behaviours and pending Invokes.
        objects.Clear();
        if (scene.buildIndex == 0)
        {
            BuildMenu();
        }
        else
        {
            BuildLevel();
        }
    }

    static GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        // The tag is set before the parent and active state, so a tag given here is in place
        // before any script on the object can run.
        GameObject obj = new GameObject(name) { tag = tag };
        obj.transform.parent = parent;
        // Engine gives no Awake, Start or Update to behaviours of an object that is inactive here,
        // or whose parent is, until it becomes active.
        obj.SetActive(active);
        if (parent == null)
        {
            objects[name] = obj;
        }
        return obj;
    }

    static T Make<T>(string name) where T : Component, new()
    {
        // Always makes a new top-level object, registered under name, with one new T on it.
        return Make(name).AddComponent<T>();
    }

    static void BuildMenu()
    {
        CurrencyHandler currency = Make<CurrencyHandler>("CurrencyHandler");
        currency.CoinsGUI = Make<Text>("CoinsGUI");
        currency.StarsGUI = Make<Text>("StarsGUI");
        AudioController audio = Make<AudioController>("AudioController");
        audio.BGM = Make<AudioSource>("BGM");
        audio.ButtonClick = Make<AudioSource>("ButtonClick");
        audio.InvalidButtonClick = Make<AudioSource>("InvalidButtonClick");
        audio.HealthPostiveSound = Make<AudioSource>("HealthPostiveSound");
        audio.HealthNegitiveSound = Make<AudioSource>("HealthNegitiveSound");
        audio.MusicSlider = Make<Slider>("MusicSlider");
        // Wired after the slider exists, so any later change to MusicSlider.value, including one
        // from a script's Start, calls OnAudioValueChange.
        audio.MusicSlider.onValueChanged.AddListener(audio.OnAudioValueChange);
    }

    /// <summary>
    /// Engine runs Awake, Start and Update in the order components are added, so the order of the
    /// Make calls below is the run order.
    /// </summary>
    static void BuildLevel()
    {
        // Managers first: LevelManager.Start must run before ChaseManager's and the crown points'.
        GameManager game = Make<GameManager>("GameManager");
        LevelManager level = Make<LevelManager>("LevelManager");
        ChaseManager chase = Make<ChaseManager>("ChaseManager");
        TimerController timer = Make<TimerController>("TimerController");
        Make<ScoreManager>("ScoreManager");
        Game buttons = Make<Game>("Game");
        Make<AdManager>("AdManager");
        Make<AdmobManager>("AdmobManager");

        chase.mAllVehicles = new List<Transform>();
        // Starts empty; nothing in this method adds to it.
        chase.mOpponentTargets = new List<Transform>();
        foreach (string name in Cars)
        {
            // The Player keeps the "Player" tag and every other car gets "Opponent".
            GameObject car = Make(name, tag: name == "Player" ? "Player" : "Opponent");
            // The position is taken before this car is added to mAllVehicles, so the count is this
            // car's index and x runs 0, 10, 20, 30, 40.
            car.transform.position = new Vector3(chase.mAllVehicles.Count * 10, 0, 0);
            car.AddComponent<Collider>();
            DamageController damage = car.AddComponent<DamageController>();
            damage.MaxHealth = 100;
            damage.DamageMultiplier = 1;
            // The bar is a child 2 units above its car, so it is reached through the car's
            // transform and not through Find.
            GameObject bar = Make("HealthBar", car.transform);
            bar.transform.localPosition = new Vector3(0, 2, 0);
            damage.mHealthBar = bar.AddComponent<Slider>();
            // The tests expect this bar to face the Camera after the first frames.
            bar.AddComponent<LookAt>();
            // Smoke and Fire start inactive.
            damage.SmokeParticle = Make("Smoke", car.transform, false);
            damage.FireParticle = Make("Fire", car.transform, false);
            car.AddComponent<CrownHandler>();
            Make("Crown", car.transform);
            car.AddComponent<RCC_CarControllerV3>();
            // Only opponents get an AI controller, so chase targets exist for Opponent1 to
            // Opponent4 only.
            if (name != "Player")
            {
                car.AddComponent<RCC_AICarController>();
            }
            chase.mAllVehicles.Add(car.transform);
        }
        game.mCurrentPlayer = Find("Player");

        // Three top-level points at x -30, 0 and 30, each at z 40. Because they have no parent,
        // localPosition is also the world position.
        Transform[] locations = Enumerable.Range(0, 3).Select(i => Make("Location" + i).transform).ToArray();
        for (int i = 0; i < locations.Length; i++)
        {
            locations[i].localPosition = new Vector3(-30 + 30 * i, 0, 40);
        }
        chase.CrownDestination = Make("Crown Destination");
        // Both crown points draw on the same array of three locations.
        chase.CrownDestination.AddComponent<CrownManager>().RandomLocations = locations;
        chase.CrownSource = Make("Crown Source");
        chase.CrownSource.AddComponent<CrownManager>().RandomLocations = locations;

        AudioSource positiveSound = Make<AudioSource>("HealthPostiveSound");
        AudioSource negativeSound = Make<AudioSource>("HealthNegitiveSound");
        // Both pickups share the same two sound sources.
        foreach (string name in new[] { "HealthPositive", "HealthNegitive" })
        {
            HealthHandler pickup = Make<HealthHandler>(name);
            pickup.HealthPostiveSound = positiveSound;
            pickup.HealthNegitiveSound = negativeSound;
        }
        // Wall has a Collider and no script. The tests expect a hit on it at speed 10 or more to
        // cost 2 health, and a hit on the "ground"-tagged Ground to cost none.
        Make<Collider>("Wall");
        Make("Ground", tag: "ground").AddComponent<Collider>();
        RCC_Camera view = Make<RCC_Camera>("Camera");
        view.cam = view.gameObject.AddComponent<Camera>();
        // The camera sits at (0, 10, -10), the point the health bars turn toward.
        view.transform.position = new Vector3(0, 10, -10);

        level.MissionInfoText = Make<Text>("MissionInfoText");
        // Twenty texts, five per tier. For example, level 7 takes entry 7 % 5 = 2 with tier 7 / 5
        // + 1 = 2, giving "Score 2000 points".
        level.MissionInfo = Enumerable.Range(0, 20).Select(i => string.Format(Missions[i % 5], i / 5 + 1)).ToArray();
        game.ObjectiveInfoText = Make<Text>("ObjectiveInfoText");
        timer.mTimerText = Make<Text>("TimerText");
        // The five instruction panels start hidden; the tests expect "play 0" to show
        // Level1Instructions and "play 3" to show Level4Instructions.
        level.Level1Instructions = Make("Level1Instructions", active: false);
        level.Level2Instructions = Make("Level2Instructions", active: false);
        level.Level3Instructions = Make("Level3Instructions", active: false);
        level.Level4Instructions = Make("Level4Instructions", active: false);
        level.Level5Instructions = Make("Level5Instructions", active: false);
        game.VictoryGUI = Make("VictoryGUI");
        game.VictoryGUI.AddComponent<Animator>();
        // The five stars are children of VictoryGUI, so they stay out of the name map and are
        // counted through mStars.
        game.VictoryGUI.AddComponent<SetStars>().mStars = Enumerable.Range(1, 5).Select(i => Make("Star" + i, game.VictoryGUI.transform)).ToArray();
        game.FailedGUI = Make("FailedGUI");
        game.FailedGUI.AddComponent<Animator>();
        game.VictoryTimerText = Make<Text>("VictoryTimerText");
        game.VictoryScoreText = Make<Text>("VictoryScoreText");
        game.FailedTimerText = Make<Text>("FailedTimerText");
        game.FailedScoreText = Make<Text>("FailedScoreText");
        // Gives 300 seconds to each of the 20 levels.
        game.mIdealMission_Seconds = Enumerable.Repeat(300, 20).ToArray();
        // LoadingGUI starts inactive.
        buttons.LoadingGUI = Make("LoadingGUI", active: false);
    }
}
