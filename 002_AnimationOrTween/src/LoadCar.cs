/*
 * Shows the player's car in the main menu and seeds the save data on first run. Start registers
 * the singleton and sends an analytics hit. With no saved "CarNumber", it writes default values
 * (car 0 unlocked, next car price 100, a default owned and selected spray for cars 0–3) and spawns
 * car 0; otherwise it spawns the saved car. SpawnSelectedCar moves a child of CarView to
 * SpawnPoint and remembers where it came from, so the next call can put it back; a locked car goes
 * to CarBuy instead.
 */
using UnityEngine;
using DG.Tweening;

public class LoadCar : MonoBehaviour 
{
	public GameObject Canvas;
	public GameObject Buttons;
	public GameObject CarView;
	public GameObject[] Cars;
	private Vector3 ReturnPosition;
	public Vector3 SpawnPoint;
	private int SpawnedCar;
	public static LoadCar instance;
	private bool FirstLaunch=true;
	// Use this for initialization
	void Start () 
	{
		instance=this;
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventLabel("MainMenuLoaded");
		GoogleAnalytics.Client.Send();
		if (Cars!=null) {
			if (PlayerPrefs.HasKey ("CarNumber")) {
					SpawnSelectedCar (PlayerPrefs.GetInt ("CarNumber"));
					Debug.Log ("x");
						}
						else {
						// Each default spray is written twice: "Car0spray2" = 1 marks it owned,
						// and "Car0spray" = 2 selects it.
						PlayerPrefs.SetInt("TimesGamePlayed",3);
						PlayerPrefs.SetInt("Car0unlocked",1);
						PlayerPrefs.SetInt("CarToBuyNext",1);
						PlayerPrefs.SetInt("CarPrice",100);
						PlayerPrefs.SetInt("Car0spray2",1);
						PlayerPrefs.SetInt("Car1spray4",1);
						PlayerPrefs.SetInt("Car2spray0",1);
						PlayerPrefs.SetInt("Car3spray5",1);
						PlayerPrefs.SetInt("Car0spray",2);
						PlayerPrefs.SetInt("Car1spray",4);
						PlayerPrefs.SetInt("Car2spray",0);
						PlayerPrefs.SetInt("Car3spray",5);
						CarView.SetActive(true);
						// CarNumber is still unset here, so this call takes SpawnSelectedCar's
						// first branch, which also stores CarNumber.
						SpawnSelectedCar (0);
						PlayerPrefs.SetInt ("CarNumber", 0);
					}
			if(!PlayerPrefs.HasKey("Car0unlocked"))//visada turi buti neatrakinta antroji masina vos tik sukurus save'a
						{
				PlayerPrefs.SetInt("Car0unlocked",1);
				PlayerPrefs.SetInt("CarToBuyNext",1);
				PlayerPrefs.SetInt("CarPrice",100);
						}
			// Dirt values for cars 0 to 3 are created together the first time "Car0dirt" is
			// missing.
			if(!PlayerPrefs.HasKey("Car0dirt"))
						{
				PlayerPrefs.SetFloat("Car0dirt",0);
				PlayerPrefs.SetFloat("Car1dirt",0);
				PlayerPrefs.SetFloat("Car2dirt",0);
				PlayerPrefs.SetFloat("Car3dirt",0);

						}
		}
	}
	public void SpawnSelectedCar(int numberOfCar)
	{
		// This branch runs on a fresh save, before CarNumber exists.
		if(PlayerPrefs.HasKey("CarNumber")==false&&PlayerPrefs.GetInt("Car"+numberOfCar+"unlocked")==1)
		{
			GameObject go = CarView.transform.GetChild(numberOfCar).gameObject;
			ReturnPosition=go.transform.position;
			go.transform.position=SpawnPoint;
			SpawnedCar=numberOfCar;
			PlayerPrefs.SetInt("CarNumber",numberOfCar);
			Canvas.SetActive(false);
			Buttons.SetActive(true);
			// Also activates child 4 of the Canvas's first child, only on this first-load path.
			Canvas.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
			Debug.Log("FirstLoad");
			FirstLaunch=false;

		}
		else if(PlayerPrefs.GetInt("Car"+numberOfCar+"unlocked")==1)
		{
			// While FirstLaunch is true, no car has been moved yet, so there is nothing to put
			// back. For example, spawning car 1 and then car 2 returns car 1 to its stored
			// ReturnPosition and then stores car 2's position.
			if(!FirstLaunch)
			{
				CarView.transform.GetChild(SpawnedCar).position=ReturnPosition;

			}
			FirstLaunch=false;
			Debug.Log("Return position:"+ReturnPosition);
			GameObject go = CarView.transform.GetChild(numberOfCar).gameObject;
			ReturnPosition=go.transform.position;
			go.transform.position=SpawnPoint;
			SpawnedCar=numberOfCar;
			PlayerPrefs.SetInt("CarNumber",numberOfCar);
			Canvas.SetActive(false);
			Buttons.SetActive(true);
			CarView.SetActive(true);
		}
		else 
		{
			// itemToBuy must be set before TryToBuyCar runs.
			CarBuy.instance.itemToBuy=numberOfCar;
			CarBuy.instance.TryToBuyCar();
		}
	}
	public void exitMenu()
	{
		Canvas.SetActive(false);
		Buttons.SetActive(true);
	}
}
