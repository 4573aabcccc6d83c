/*
 * Shows the coin total and the stars earned on two text labels, refreshing them once on start;
 * other code can call UpdateCurrency through mInstance.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyHandler : MonoBehaviour {

	public static CurrencyHandler mInstance;

	public Text CoinsGUI, StarsGUI;
	int TotalStars;

	void Awake()
	{
		mInstance = this;
	}
	void Start () 
	{
		UpdateCurrency ();
	}
	public int GetTotalStars()
	{
		TotalStars = 0;
		// Sums the stars for level indices 0 through 19.
		for (int i = 0; i < 20; i++) 
		{
			TotalStars += LevelData.GetLevelStars (i);
		}
		return TotalStars;
	}
	public void UpdateCurrency()
	{
		CoinsGUI.text = GameData.GetTotalCoins ().ToString ();
		StarsGUI.text = GetTotalStars ().ToString () + "/" + 100;
	}
	void Update () 
	{

	}
}
