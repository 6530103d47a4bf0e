/*
 * Keeps the player's coins in a persistent singleton. The amount is a static field, and every
 * change writes it to PlayerPrefs under "playerMoney" and saves at once. The first instance loads
 * the saved value in Awake; any later copy removes only its component. KeypadPlus adds 50 coins.
 */
using UnityEngine;

public class MoneyManager : MonoBehaviour
{
	public static MoneyManager instance;

	private static int money;
	private int defaultStartingAmmount = 0;

	private string moneyKey = "playerMoney";

	public const int RewardPerPuzzle = 35;
	public const int RewardPerTrack = 25;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.KeypadPlus))
		{
			AddMoney(50);
		}
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			instance.SetMoney(PlayerPrefs.GetInt(moneyKey, defaultStartingAmmount));
		}
		else
		{
			// Destroys only this component, not its GameObject.
			Destroy(this);
		}

	}

	public int GetMoney()
	{
		return money;
	}

	public void SetMoney(int ammount)
	{
		money = ammount;
		SaveCurrentMoney();
	}

	public void AddMoney(int ammount)
	{
		money += ammount;
		SaveCurrentMoney();
	}

	public void RemoveMoney(int ammount)
	{
		// No lower bound is kept here, so callers compare against GetMoney first.
		money -= ammount;
		SaveCurrentMoney();
	}

	void SaveCurrentMoney()
	{
		PlayerPrefs.SetInt(moneyKey, money);
		PlayerPrefs.Save();
	}

	[ContextMenu("Reset money to 100")]
	void ResetMoney()
	{
		// Resets the coins to defaultStartingAmmount, which is 0.
		instance.SetMoney(defaultStartingAmmount);
	}
}
