using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tuning shop scene state. ColourSelect and PartsSceneController set CheckForMoney after a
/// purchase attempt; the next Update shows the current balance and clears the flag.
/// </summary>
public class TuningSceneController : MonoBehaviour {

	public Text moneyText;
	public bool CheckForMoney = true;

	void Update ()
	{
		if (CheckForMoney)
		{
			CheckForMoney = false;
			if (moneyText != null && MoneyManager.instance != null)
			{
				moneyText.text = MoneyManager.instance.GetMoney().ToString();
			}
		}
	}
}
