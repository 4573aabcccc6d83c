/*
 * Runs a crown pickup-and-delivery loop, with each instance acting as source or destination
 * according to its object name. Touching the source gives the toucher the crown, reports the
 * carrier to ChaseManager and shows the destination at a random spot. Delivering with the crown
 * clears it, adds a crown count for the player and respawns the source.
 */
using UnityEngine;

public class CrownManager : MonoBehaviour {

	/// <summary>
	/// If several objects carry this component, the last one to wake overwrites this reference.
	/// </summary>
	public static CrownManager mInstance;
	public Transform[] RandomLocations;

	void Awake()
	{
		mInstance = this;
	}
	void Start () 
	{
		// The source always gets a random spot, but it is shown only in crown mode; the
		// destination stays hidden until the crown is picked up.
		SetRandomCrownSource();
		if (ChaseManager.mInstance.CrownMode) 
		{
			ChaseManager.mInstance.CrownSource.SetActive (true);
		} 
		else 
		{
			ChaseManager.mInstance.CrownSource.SetActive (false);
		}
		ChaseManager.mInstance.CrownDestination.SetActive (false);
	}
	void OnTriggerEnter(Collider mCol)
	{
		// Reads the root's tag so that hits on child colliders of a character still count.
		switch (mCol.transform.root.tag) 
		{
		case "Player":

			if (gameObject.name.Equals ("Crown Source")) 
			{
				mCol.transform.root.GetComponent<CrownHandler> ().SetCrownEnabled (true);
				ChaseManager.mInstance.UpdateCrownTargets (mCol.transform.root.gameObject);
				SetRandomCrownDestination ();
				ChaseManager.mInstance.CrownDestination.SetActive (true);
				gameObject.SetActive (false);
			}

			if (gameObject.name.Equals ("Crown Destination")) 
			{
				if (!mCol.transform.root.GetComponent<CrownHandler> ().CrownEnabled) 
				{
					return;
				} 
				if(mCol.transform.root.tag.Equals("Player"))
				{
					GameManager.mInstance.UpdateCrownCount ();
				}
				mCol.transform.root.GetComponent<CrownHandler> ().SetCrownEnabled (false);
				SetRandomCrownSource ();
				ChaseManager.mInstance.CrownSource.SetActive (true);
				ChaseManager.mInstance.AssignOpponentTargets ();
				gameObject.SetActive (false);
			}
			break;

		case "Opponent":

			if (gameObject.name.Equals ("Crown Source")) 
			{
				mCol.transform.root.GetComponent<CrownHandler> ().SetCrownEnabled (true);
				ChaseManager.mInstance.UpdateCrownTargets (mCol.transform.root.gameObject);
				SetRandomCrownDestination ();
				ChaseManager.mInstance.CrownDestination.SetActive (true);
				gameObject.SetActive (false);
			}

			if (gameObject.name.Equals ("Crown Destination")) 
			{
				if (!mCol.transform.root.GetComponent<CrownHandler> ().CrownEnabled) 
				{
					return;
				} 
				// Inside the Opponent case this check cannot pass, so opponent deliveries add
				// nothing to the count.
				if(mCol.transform.root.tag.Equals("Player"))
				{
					GameManager.mInstance.UpdateCrownCount ();
				}
				mCol.transform.root.GetComponent<CrownHandler> ().SetCrownEnabled (false);
				SetRandomCrownSource ();
				ChaseManager.mInstance.CrownSource.SetActive (true);
				ChaseManager.mInstance.AssignOpponentTargets ();
				gameObject.SetActive (false);
			}

			break;
		}
	}
	public void SetRandomCrownSource()
	{
		for (int i = 0; i < RandomLocations.Length; i++) 
		{
			// Each pass overwrites the position, so only the last random pick counts; for example,
			// with four locations, four picks are made and the fourth decides. With an empty array
			// the source is not moved.
			ChaseManager.mInstance.CrownSource.transform.position = RandomLocations [Random.Range (0, RandomLocations.Length)].transform.localPosition;
		}
	}
	public void SetRandomCrownDestination()
	{
		for (int i = 0; i < RandomLocations.Length; i++) 
		{
			ChaseManager.mInstance.CrownDestination.transform.position = RandomLocations [Random.Range (0, RandomLocations.Length)].transform.localPosition;
		}
	}
}
