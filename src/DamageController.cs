/*
 * Turns collisions into health loss on a slider health bar, scores the player's hits, and wrecks
 * the vehicle when health runs out. Wrecking disables driving, retags the object Demolished,
 * credits a player kill to the level objectives, and reports the loss to ChaseManager and, for the
 * player, to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DamageController : MonoBehaviour
{
    public string VehicleName;
    RCC_CarControllerV3 mCarController;
    public Slider mHealthBar;
    public float DamageMultiplier;
    public float MaxHealth;
    /// <summary>
    /// Last vehicle that hit this one. A kill bonus is paid only if this object still has the
    /// Player tag at wreck time.
    /// </summary>
    public GameObject mKiller;
    /// <summary>
    /// Set at the start of BlastVehicle; once true, collisions are ignored.
    /// </summary>
    public bool blasted;
    public GameObject SmokeParticle, FireParticle;
    // Use this for initialization
    void Start()
    {
        mCarController = this.gameObject.GetComponent<RCC_CarControllerV3>();
        if (mHealthBar)
        {
            mHealthBar.maxValue = MaxHealth;
            mHealthBar.value = MaxHealth;
        }
    }

    private void OnCollisionEnter(Collision mCol)
    {
        if (blasted)
        {
            return;
        }
        if (this.gameObject.tag.Equals("Player") && mCol.gameObject.tag.Equals("Opponent"))
        {
            mKiller = mCol.gameObject;
            // Example: a relative speed of 12.7 adds 12 points and, with a multiplier of 2, deals
            // 25.4 damage.
            ScoreManager.mInstance.AddScore((int)mCol.relativeVelocity.magnitude);
            if (LevelManager.mInstance.Achievepoints)
            {
                GameManager.mInstance.CheckObjectiveCounter_AchievePoints(ScoreManager.mInstance.mScore);
            }
            DamageVehicle(mCol.relativeVelocity.magnitude * DamageMultiplier);

        }
        if (this.gameObject.tag.Equals("Opponent"))
        {
            if (mCol.gameObject.tag == "Player" || mCol.gameObject.tag == "Opponent")
            {
                mKiller = mCol.gameObject;
                DamageVehicle(mCol.relativeVelocity.magnitude * DamageMultiplier);
                // Outside crown mode, each hit on an opponent reshuffles every AI car's target.
                if (!ChaseManager.mInstance.CrownMode) {
                    ChaseManager.mInstance.AssignOpponentTargets();
                }
            }
        }
        if (this.gameObject.tag.Equals("Player") && !mCol.gameObject.tag.Equals("ground") && !mCol.gameObject.tag.Equals("Opponent"))
        {
            // Bumps from other objects below 10 units of relative speed do nothing; harder ones
            // take a flat 2 health.
            if (mCol.relativeVelocity.magnitude < 10f)
            {
                return;
            }
            DamageVehicle(2f);

        }
    }

    public void DamageVehicle(float damage)
    {
        // Slider clamps its value into its range, so damage beyond the remaining health stops at
        // the minimum. The wreck triggers only when the value reads exactly 0.
        mHealthBar.value -= damage;
        if (mHealthBar.value == 0)
        {
            BlastVehicle();
        }
    }
    public void HealVehicle(float mHealth)
    {
        mHealthBar.value += mHealth;
        if (mHealthBar.value >= MaxHealth)
        {
            mHealthBar.value = MaxHealth;
        }
    }

    void BlastVehicle()
    {
        blasted = true;
        if (mKiller && mKiller.tag.Equals("Player"))
        {
            if (LevelManager.mInstance.DestroyCars)
            {
                GameManager.mInstance.CheckObjectiveCounter_DestroyCars();
            }
            ScoreManager.mInstance.AddScore(1000);
            if (LevelManager.mInstance.Achievepoints)
            {
                GameManager.mInstance.CheckObjectiveCounter_AchievePoints(ScoreManager.mInstance.mScore);
            }

        }
        FireParticle.SetActive(true);
        SmokeParticle.SetActive(true);
        mCarController.canControl = false;
        mCarController.engineRunning = false;
        mCarController.brakeInput = 1f;
        if (this.tag == "Player")
        {
            GameManager.mInstance.SetFailed();
        }
        // The tag changes before ChaseManager runs, so tag checks there and in CrownHandler no
        // longer count this wreck as Player or Opponent.
        this.gameObject.tag = "Demolished";
        if (ChaseManager.mInstance.CrownMode) {
            ChaseManager.mInstance.DestroyedCrownTargets(this.gameObject);
        } else {
            ChaseManager.mInstance.UpdateOpponentTargets(this.gameObject);
        }
    }
}
