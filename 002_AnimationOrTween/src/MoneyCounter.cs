using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Persistent coin display; one copy survives scene loads and animates larger changes.
/// </summary>
public class MoneyCounter : MonoBehaviour
{
	public Text moneyText;

	private Canvas canvas;

	int lastMoneyAmmount;
	float textSwitchTime = 0.8f;


	void Start()
	{
		// Extra copies from later scenes remove themselves so only the first remains.
		if (FindObjectsOfType<MoneyCounter>().Length > 1)
		{
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);

		int money = MoneyManager.instance.GetMoney();
		// Negative stored balances are clamped to zero.
		if (money <= 0)
		{
			money = 0;
			MoneyManager.instance.SetMoney(money);
		}

		// Starting from 0 makes the first Update animate up to the current balance.
		lastMoneyAmmount = 0;

	}

	public void OnLevelWasLoaded(int level)
	{
		if (canvas == null)
		{
			canvas = transform.GetComponentInChildren<Canvas>();
		}

		Camera[] cameras = FindObjectsOfType<Camera>();
		Camera highestOne = null;
		float lastHighestDepth = -9999.0f;


			// In the Tuning scene, or without a GameScene, no camera is chosen and the canvas gets
			// a null camera.
			if (GameScene.instance != null && Application.loadedLevelName != "Tuning")
			{
				foreach (Camera camera in cameras)
				{

					// Check if the camera renders to the UI layer
					var cHasUI = (camera.cullingMask & (1 << 5)) > 0;

					// Check if this is the highest depth one
					if (cHasUI && camera.depth > lastHighestDepth)
					{
						highestOne = camera;
						lastHighestDepth = camera.depth;

					}

				}
			}
			canvas.worldCamera = highestOne;
			canvas.planeDistance = 0;

	}

	void Update()
	{
		int money = MoneyManager.instance.GetMoney();
		if (lastMoneyAmmount != money)
		{

			// Changes of up to 2 coins show at once; larger ones count over 0.8 seconds. A count
			// still running is stopped so it cannot write its older target later.
			StopAllCoroutines();
			if (Mathf.Abs(money - lastMoneyAmmount) <= 2) //2 - max ammount of money taken/earned in some instances. 
			InstantNumberChange(money);
			else
				StartCoroutine(AnimatedNumberChange(money));
			
			lastMoneyAmmount = money;
		}
	}

	IEnumerator AnimatedNumberChange(int target)
	{
		int starting = 0;
		int.TryParse(moneyText.text, out starting);

		moneyText.text = starting.ToString();

		float timer = 0;
		while (timer < textSwitchTime)
		{
			timer += Time.deltaTime;
			yield return new WaitForEndOfFrame();

			// Example: from 100 to 135 at half time shows 117.
			int money = (int)Mathf.Lerp(starting, target, timer / textSwitchTime);
			moneyText.text = money.ToString();
		}

		moneyText.text = target.ToString();
	}
	private void InstantNumberChange(int target)
	{
		moneyText.text = target.ToString();
	}
}
