/*
 * Runs the accessories screen for spoilers, rockets and flags. Each key ("spoiler", "rocket",
 * "flag") maps to the preview index shown now and to the container of candidate parts. After
 * staggered delays, SpawnFirstParts slides in the first preview of each category. Later calls to
 * newPart step through the candidates in a loop. changePart saves the previewed index as the car's
 * choice and reapplies it to the model, then shows the next candidate and hides the old one.
 * buyPart first charges the price shown on the label for a part that is not yet owned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PartsSceneController : MonoBehaviour {
	int CurrentSpoiler,CurrentRocket,CurrentFlag;
	public GameObject Spoilers,Rockets,Flags;
	public GameObject Cars;
	public GameObject Prices;
	public static PartsSceneController instance;
	public string KeyWord;
	int objectToDisable;
	Dictionary<string,int> CurrentItems = new Dictionary<string,int>();
	Dictionary<string,GameObject> Items = new Dictionary<string,GameObject>();
	Dictionary<string,int> Parts = new Dictionary<string,int>();
	bool FirstSpawn=true;

	// Use this for initialization
	void Start () 
	{
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("upgrade");
		GoogleAnalytics.Client.SetEventAction("entered_accessories");
		GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("CarNumber").ToString());
		GoogleAnalytics.Client.Send();
		// The int fields are copied into the dictionary. From here on only the dictionary entries
		// change; the fields keep 0.
		CurrentItems.Add ("spoiler", CurrentSpoiler);
		CurrentItems.Add ("rocket", CurrentRocket);
		CurrentItems.Add ("flag", CurrentFlag);
		Items.Add ("spoiler", Spoilers);
		Items.Add ("rocket", Rockets);
		Items.Add ("flag", Flags);
		Parts.Add ("spoiler", 3);
		Parts.Add ("rocket", 2);
		Parts.Add ("flag", 4);
		StartCoroutine(SpawnFirstParts());
		instance=this;
	}
	public void newPart(string key)
	{
		// For the first preview, index 1 is used when the saved choice is 0 or missing, and index
		// 0 otherwise. For example, a saved 2 gives index 0.
		if (FirstSpawn) {
				int nr=0;
				if(PlayerPrefs.GetInt("Car"+PlayerPrefs.GetInt("CarNumber")+key)==0)
						nr=1;
				CurrentItems[key]=nr;
				Items[key].transform.GetChild (nr).gameObject.GetComponent<SlideInFromBottom> ().Start();
		
		} 
		else {
			// Remembers the outgoing index, so disable can hide it after the next part has started
			// sliding in.
			objectToDisable = CurrentItems[key];
			// Wraps around. With 3 children, index 2 goes back to 0, and index 1 goes to 2.
			if(CurrentItems[key]==Items[key].transform.childCount-1)
				{CurrentItems[key] = 0;
				Items[key].transform.GetChild (0).gameObject.GetComponent<SlideInFromBottom> ().Start();
				
						}
			else{
			CurrentItems[key] += 1;
			Items[key].transform.GetChild (CurrentItems[key]).gameObject.GetComponent<SlideInFromBottom> ().Start();
		}
		}
	}
	public void disable(string key)
	{
			// Hides the child whose index newPart last saved. It must follow a newPart call for
			// the same key made after FirstSpawn ended.
			Items[key].transform.GetChild(objectToDisable).gameObject.SetActive(false);
	}
	public void changePart(string PrefKey)
	{
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("upgrade");
		GoogleAnalytics.Client.SetEventAction("changed_accessory");
		GoogleAnalytics.Client.SetEventLabel(PrefKey);
		GoogleAnalytics.Client.Send();
		// Saves the previewed index before newPart moves it on; reversing the order would save the
		// next candidate.
		PlayerPrefs.SetInt("Car"+PlayerPrefs.GetInt("CarNumber")+PrefKey,CurrentItems[PrefKey]);
		Cars.transform.GetChild (PlayerPrefs.GetInt ("CarNumber")).GetChild (1).GetChild (1).gameObject.GetComponent<TuningParts>().Awake();
		newPart(PrefKey);
		disable(PrefKey);
	}
	IEnumerator SpawnFirstParts()
	{
		// Delays of 1.2, 0.3 and 0.2 seconds make the three categories slide in one after another.
		yield return new WaitForSeconds(1.2f);
		newPart ("spoiler");
		yield return new WaitForSeconds(0.3f);
		newPart ("rocket");
		yield return new WaitForSeconds(0.2f);
		newPart ("flag");
		// From here on, newPart cycles through the candidates instead of choosing the first
		// preview.
		FirstSpawn = false;
	}
	public void buyPart(string partName, string PrefKey)
	{
		// partName is the full ownership key; PrefKey names both the category and the price label
		// under Prices.
		if (PlayerPrefs.GetInt (partName) == 1) {
						Debug.Log ("atrakintas part");
						changePart (PrefKey);
				
			} 
		else {
			Debug.Log ("uzrakintas part");
			// Convert.ToInt32 throws FormatException if the label text is not a whole number.
			int Price =System.Convert.ToInt32( Prices.transform.Find(PrefKey).GetChild(0).gameObject.GetComponent<Text>().text);
			if (MoneyManager.instance.GetMoney()>=Price)
				{
				Debug.Log("uzteko pinigu atrakinti");
				MoneyManager.instance.RemoveMoney(Price);
				PlayerPrefs.SetInt(partName,1);
				changePart(PrefKey);
				// Only a successful purchase sets CheckForMoney here.
				gameObject.GetComponent<TuningSceneController>().CheckForMoney=true;
				GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
				GoogleAnalytics.Client.SetEventCategory("upgrade");
				GoogleAnalytics.Client.SetEventAction("bought_accessory");
				GoogleAnalytics.Client.SetEventLabel(PrefKey);
				GoogleAnalytics.Client.Send();
				}
			else
			{
				GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
				GoogleAnalytics.Client.SetEventCategory("upgrade");
				GoogleAnalytics.Client.SetEventAction("not_bought_accessory");
				GoogleAnalytics.Client.SetEventLabel(PrefKey);
				GoogleAnalytics.Client.Send();
				// When the money is not enough, the preview still moves on to the next candidate
				// and the shown one is hidden.
				newPart(PrefKey);
				disable(PrefKey);
			}
				}
	}
}
