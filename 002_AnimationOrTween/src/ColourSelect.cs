/*
 * Unlocks and selects items in one customisation category, named by PrefKey, for the current car.
 * Ownership of item i is stored in PlayerPrefs as "Car{CarNumber}{PrefKey}{i}" = 1, and the
 * selected item as "Car{CarNumber}{PrefKey}". Start hides the price and lock of owned items and
 * sends analytics events. ChangeItem selects an owned item and reapplies it to the car model; for
 * any other item it hands over to BuyItem, which takes the price shown on the label, marks the
 * item owned and refreshes the locks.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColourSelect : MonoBehaviour 
{	
	public GameObject cars;
	private GameObject popUp;
	private GameObject manager;
	public GameObject Prices;
	public string PrefKey;
	public GameObject unlockables;
	public int numberOfItemsToUnlock=6;
	public int itemToBuy;
	// Use this for initialization
	void Start () 
	{
		// The pop-up is the first child of the object tagged "Canvas"; BuyItem and exitPopUp hide
		// it.
		popUp = GameObject.FindGameObjectWithTag("Canvas").transform.GetChild(0).gameObject;
		manager = GameObject.FindGameObjectWithTag("GameController");
		removeLocks();
		// The session, total and "entered" events are skipped while the "LoadedFromWheels" key
		// exists.
		if (!PlayerPrefs.HasKey ("LoadedFromWheels")) {
			GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
			GoogleAnalytics.Client.SetEventCategory("upgrade_session");
			GoogleAnalytics.Client.SetEventAction("started");
			GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("TuningDoneThisSession").ToString());
			GoogleAnalytics.Client.Send();
			GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
			GoogleAnalytics.Client.SetEventCategory("upgrade_total");
			GoogleAnalytics.Client.SetEventAction("started");
			GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("TotalTuningDone").ToString());
			GoogleAnalytics.Client.Send();
			GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
			GoogleAnalytics.Client.SetEventCategory("upgrade");
			GoogleAnalytics.Client.SetEventAction("entered");
			GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("CarNumber").ToString());
			GoogleAnalytics.Client.Send();
		}
		// A PrefKey outside these three cases sends no "entered_" event.
		switch (PrefKey) {
		case "spray":
			GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
			GoogleAnalytics.Client.SetEventCategory("upgrade");
			GoogleAnalytics.Client.SetEventAction("entered_color");
			GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("CarNumber").ToString());
			GoogleAnalytics.Client.Send();
			break;
		case "wheel":
			GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
			GoogleAnalytics.Client.SetEventCategory("upgrade");
			GoogleAnalytics.Client.SetEventAction("entered_tires");
			GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("CarNumber").ToString());
			GoogleAnalytics.Client.Send();
			break;
		case "sticker":
			GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
			GoogleAnalytics.Client.SetEventCategory("upgrade");
			GoogleAnalytics.Client.SetEventAction("entered_sticker");
			GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("CarNumber").ToString());
			GoogleAnalytics.Client.Send();
			break;
		default:
			
			break;
		}
	}
	public void removeLocks()
	{
		// Index i addresses the same child in Prices and in unlockables. For example, CarNumber 2,
		// PrefKey "spray" and i 3 read the key "Car2spray3".
		for (int i=0; i<numberOfItemsToUnlock; i++) 
		{
			if(PlayerPrefs.GetInt("Car"+PlayerPrefs.GetInt("CarNumber")+PrefKey+i)==1)
			{
				Prices.transform.GetChild(i).gameObject.SetActive(false);
				// The lock icon is child 0 of each unlockable item.
				unlockables.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
			}
		}
	}
	public void ChangeItem(int nr)
	{
		if (PlayerPrefs.GetInt ("Car" + PlayerPrefs.GetInt ("CarNumber") + PrefKey + nr) == 1) {
			// Stores the item index as this car's current choice for the category.
			PlayerPrefs.SetInt ("Car"+PlayerPrefs.GetInt ("CarNumber")+PrefKey, nr);
			// Child 1 of child 1 of the current car carries TuningParts. Calling Awake again makes
			// it re-read the saved choice.
			cars.transform.GetChild (PlayerPrefs.GetInt ("CarNumber")).GetChild (1).GetChild (1).gameObject.GetComponent<TuningParts> ().Awake ();
			Debug.Log ("Change of colour");
			GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
			GoogleAnalytics.Client.SetEventCategory("upgrade");
			GoogleAnalytics.Client.SetEventAction("changed_"+PrefKey);
			GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("Car"+PlayerPrefs.GetInt ("CarNumber")+PrefKey).ToString());
			GoogleAnalytics.Client.Send();
		}
		else {
			itemToBuy = nr;
			BuyItem();
		}
	}
	public void BuyItem()
	{
		// The price comes from the Text on child 0 of price item itemToBuy. Convert.ToInt32 throws
		// FormatException if that text is not a whole number.
		if (MoneyManager.instance.GetMoney () >= System.Convert.ToInt32 (Prices.transform.GetChild (itemToBuy).GetChild (0).GetComponent<Text> ().text)) {
			MoneyManager.instance.RemoveMoney (System.Convert.ToInt32 (Prices.transform.GetChild (itemToBuy).GetChild (0).GetComponent<Text> ().text));
			// Marks the item owned. removeLocks then hides its price tag and lock icon.
			PlayerPrefs.SetInt ("Car" + PlayerPrefs.GetInt ("CarNumber") + PrefKey + itemToBuy, 1);
			removeLocks ();
			popUp.SetActive (false);
			GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
			GoogleAnalytics.Client.SetEventCategory("upgrade");
			GoogleAnalytics.Client.SetEventAction("bought_"+PrefKey);
			// The label is the saved current choice of the category, because buying does not
			// change the selection.
			GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("Car"+PlayerPrefs.GetInt ("CarNumber")+PrefKey).ToString());
			GoogleAnalytics.Client.Send();
		}
		else {
			GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
			GoogleAnalytics.Client.SetEventCategory("upgrade");
			GoogleAnalytics.Client.SetEventAction("not_bought_"+PrefKey);
			GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("Car"+PlayerPrefs.GetInt ("CarNumber")+PrefKey).ToString());
			GoogleAnalytics.Client.Send();
		}
		// Runs whether or not the purchase went through.
		gameObject.GetComponent<TuningSceneController>().CheckForMoney=true;
	}
	public void exitPopUp()
	{
		popUp.SetActive (false);
	}
}
