/*
 * Pickups chosen by their own GameObject name. HealthPositive heals 20 and HealthNegitive deals
 * 20. Each hides itself and calls ReEnableHealth 20 seconds later.
 */
using UnityEngine;

public class HealthHandler : MonoBehaviour
{

    public AudioSource HealthPostiveSound, HealthNegitiveSound;
    private void OnTriggerEnter(Collider mCol)
    {
        // The root's tag decides, and the root must carry a DamageController.
        switch (mCol.transform.root.tag)
        {
            case "Player":
            case "Opponent":
                if (gameObject.name.Equals("HealthPositive"))
                {
                    HealthPostiveSound.Play();
                    mCol.transform.root.gameObject.GetComponent<DamageController>().HealVehicle(20f);
                    gameObject.SetActive(false);
                    Invoke("ReEnableHealth", 20f);
                }
                if (gameObject.name.Equals("HealthNegitive"))
                {
                    HealthNegitiveSound.Play();
                    // Clearing the killer means a wreck caused by this pickup earns no player kill
                    // credit.
                    mCol.transform.root.gameObject.GetComponent<DamageController>().mKiller = null;
                    mCol.transform.root.gameObject.GetComponent<DamageController>().DamageVehicle(20f);
                    gameObject.SetActive(false);
                    Invoke("ReEnableHealth", 20f);
                }
                break;
        }
    }

    void ReEnableHealth()
    {
        gameObject.SetActive(true);
    }
}
