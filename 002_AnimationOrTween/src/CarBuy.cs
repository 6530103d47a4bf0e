/*
 * Sells cars listed under unlockables. Each entry's price is read from its UI text, and each
 * purchase is stored as a PlayerPrefs flag. removeLocks hides the lock visuals of every owned
 * entry. A successful purchase deducts money through MoneyManager, sends two analytics events,
 * records the car as selected and spawns it through LoadCar.
 */
using UnityEngine.UI;
using UnityEngine;

public class CarBuy : MonoBehaviour {

public GameObject popUp;
	GameObject manager;

	public string PrefKey;
	
	void Start() {
		instance = this;
		manager = GameObject.FindGameObjectWithTag("GameController");
		removeLocks();
        
		
	}
		
	/// <summary>
	/// Missing PlayerPrefs keys read as 0, so only entries flagged 1 under "Car{i}{PrefKey}" lose
	/// their second and third children; i runs over the first numberOfItemsToUnlock entries.
	/// </summary>
	public void removeLocks() {
		for (int i = 0; i < numberOfItemsToUnlock; i++) {
			if(PlayerPrefs.GetInt("Car"+i+PrefKey) == 1) {
				unlockables.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
				unlockables.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
				Debug.Log(i);
			}
		}
        }
        public GameObject unlockables;

        public int itemToBuy;
		
	public int numberOfItemsToUnlock = 4;
	public static CarBuy instance;
	public GameObject Arrow;

	public void TryToBuyCar() {
		// The price text sits in the first child of the entry's third child. Non-numeric text
		// makes Convert.ToInt32 throw. If the balance is short, nothing happens.
		int carPrice = System.Convert.ToInt32(unlockables.transform.GetChild(itemToBuy).GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text);	
		if(MoneyManager.instance.GetMoney() >= carPrice) {
			PurchaseCar ();
			}
		
	       }
	
	public void PurchaseCar() {
		
		PlayerPrefs.SetInt("TotalCarsBought", PlayerPrefs.GetInt("TotalCarsBought")+1);
                        PlayerPrefs.SetInt("CarsBoughtThisSession", PlayerPrefs.GetInt("CarsBoughtThisSession")+1);

                        // Two event hits share a category and action: the first is labelled with
                        // this session's purchase count, the second with the all-time count.
                        GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);                                //1
                        GoogleAnalytics.Client.SetEventCategory("car_session");                                     //2
                        GoogleAnalytics.Client.SetEventAction("bought");                                            //3
                        GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("CarsBoughtThisSession").ToString());          //4
                        GoogleAnalytics.Client.Send();  

			GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);                                //1
                        GoogleAnalytics.Client.SetEventCategory("car_session");                                     //2
                        GoogleAnalytics.Client.SetEventAction("bought");                                            //3
                        GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("TotalCarsBought").ToString());          //4
                        GoogleAnalytics.Client.Send();  

			// The price is parsed again here, so calling PurchaseCar directly skips the
			// affordability check.
			int carPrice = System.Convert.ToInt32(unlockables.transform.GetChild(itemToBuy).GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text);

		MoneyManager.instance.RemoveMoney(carPrice);
		
		PlayerPrefs.SetInt("Car"+itemToBuy+PrefKey, 1);
		
		PlayerPrefs.SetInt("CarNumber", itemToBuy);
		PlayerPrefs.SetInt("TimesGamePlayed",0);
		removeLocks();
		popUp.SetActive(false);
		// Stores the first index from 0 to numberOfItemsToUnlock that has no "Car{i}unlocked" key
		// as the next car, priced 50+50*i (i=2 gives 150). If every key exists, nothing is stored.
		for(int i=0;i<numberOfItemsToUnlock+1;i++)
		{
			if(!PlayerPrefs.HasKey ("Car"+i+"unlocked"))
			{
				PlayerPrefs.SetInt("CarToBuyNext",i);
				PlayerPrefs.SetInt("CarPrice",50+50*i);
				PlayerPrefs.Save();
				break;

			}
		}
		
		// CarNumber was just set to itemToBuy, so the bought car is spawned.
		LoadCar.instance.SpawnSelectedCar(PlayerPrefs.GetInt("CarNumber"));
		}
		
		public void ClosePopUp() {
			popUp.SetActive(false);
		}
}
