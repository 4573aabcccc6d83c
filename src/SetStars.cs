using UnityEngine;

public class SetStars : MonoBehaviour {

	public GameObject[] mStars;

	void Awake()
	{
		for (int i = 0; i < mStars.Length; i++) 
		{
			mStars [i].SetActive (false);
		}
	}
	/// <summary>
	/// Turns on the first count stars and never hides any. Count must not exceed mStars.Length.
	/// </summary>
	public void SetStarCount(int count)
	{
		for (int i = 0; i < count; i++) 
		{
			mStars[i].SetActive(true);
		}
	}
}
