/*
 * Shows a crown on the vehicle that holds it and passes it on contact with another Player or
 * Opponent car, then asks ChaseManager to retarget the AI. A new holder cannot pass the crown for
 * one second, so it does not bounce straight back during the same contact.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CrownHandler : MonoBehaviour
{
    public GameObject mCrownObj;
    public bool CrownEnabled;
    public bool canHoldCrown;
    // Use this for initialization
    void Start()
    {
        // Needs a child named Crown, which starts hidden.
        mCrownObj = transform.Find("Crown").gameObject;
        SetCrownEnabled(false);
    }

    private void OnCollisionEnter(Collision mCol)
    {
        // This check comes before the blasted test, so a wrecked holder still gives up its crown
        // to whoever touches it.
        if (this.transform.root.tag == "Demolished") {
            if(mCol.transform.root.tag == "Player" || mCol.transform.root.tag == "Opponent") {
                if(canHoldCrown && CrownEnabled) {
                    SetCrownEnabled(false);
                    // The other collider's own GameObject must carry a CrownHandler.
                    mCol.gameObject.GetComponent<CrownHandler>().SetCrownEnabled(true);
                    ChaseManager.mInstance.UpdateCrownTargets(mCol.gameObject);

                }
            }
        }

        if (this.GetComponent<DamageController>().blasted)
        {
            return;
        }
        if (this.transform.root.tag == "Player")
        {
            if (mCol.transform.root.tag == "Player" || mCol.transform.root.tag == "Opponent" )
            {
                if (canHoldCrown && CrownEnabled)
                {
                    SetCrownEnabled(false);
                    mCol.gameObject.GetComponent<CrownHandler>().SetCrownEnabled(true);
                    ChaseManager.mInstance.UpdateCrownTargets(mCol.gameObject);
                    
                }

            }

        }

        if (this.transform.root.tag == "Opponent" )
        {


            if (mCol.transform.root.tag == "Player" || mCol.transform.root.tag == "Opponent")
            {
                if (canHoldCrown && CrownEnabled)
                {
                    SetCrownEnabled(false);
                    mCol.gameObject.GetComponent<CrownHandler>().SetCrownEnabled(true);
                    ChaseManager.mInstance.UpdateCrownTargets(mCol.gameObject);
                   
                }

            }

        }
    }

    /// <summary>
    /// Giving the crown clears canHoldCrown, and DisableBool sets it back after 1 second. Taking
    /// the crown away leaves canHoldCrown unchanged.
    /// </summary>
    public void SetCrownEnabled(bool status) {
        if (mCrownObj)
        {
            mCrownObj.SetActive(status);
        }
        CrownEnabled = status;
        if (status) {
            canHoldCrown = false;
            this.Invoke("DisableBool", 1f);
        }
    }

    void  DisableBool() {
        canHoldCrown = true;
    }
}
