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
	/// Turns on the first index stars and never hides any. Index must not exceed mStars.Length.
	/// </summary>
	public void SetStarCount(int index)
	{
		for (int i = 0; i < index; i++) 
		{
			mStars[i].SetActive(true);
		}
	}
}
