/*
 * Runs a race scene. Awake counts the race in PlayerPrefs and analytics, makes every car
 * kinematic, then initCar revives the car chosen by "CarNumber" at spawnPoint after saving its
 * original pose. Button methods set fwd/bckw flags that FixedUpdate turns into setMovement calls
 * on each physics step, and CarGameBoost reaches boost through the static instance. showWin runs
 * once per scene: it records stats, pays the track reward, freezes the car through disableCar,
 * shows one of three win panels (repair, buy or upgrade), and saves the car's dirt and damage.
 * MakeDirty raises Dirt every second until showWin stops it.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CarSceneController : MonoBehaviour
{
    public GameObject[] cars;
    public Transform spawnPoint;
    /// <summary>
    /// Set to spawnPoint in Awake and changed only by UpdateCheckpoint; FixCar puts the car back at
    /// this position.
    /// </summary>
    public Transform lastCheckpoint { get; private set; }
    public BGWrap bgWrap;
    public CameraFollowCar carFollow;
    public GameObject gameRoot;
    /// <summary>
    /// The active car's CarMove, set by initCar. disableCar reassigns it, and when given a
    /// carNumber it points at a different car.
    /// </summary>
    CarMove car;

    public GameObject fade;

    public GameObject controlsRoot;

    public GameObject go;

    public Text coinText;
    public Text time;

    /// <summary>
    /// The button methods keep fwd and bckw from both being true, and FixedUpdate checks bckw
    /// first.
    /// </summary>
    bool bckw;
    bool fwd;

    int coins;
    /// <summary>
    /// Assigned in Awake, so whichever controller wakes last is the one that pickups reach.
    /// </summary>
    public static CarSceneController instance;

    public AudioSource[] coinAudio;
    public AudioSource winAudio;
    /// <summary>
    /// Latches true in showWin so a second finish trigger does nothing.
    /// </summary>
    bool won;

    /// <summary>
    /// These four values record the car's body pose and its wheel positions, captured in initCar
    /// before the body is moved to spawn; disableCar writes them back.
    /// </summary>
    private Vector3 bodyPosition;
    private Vector3 Wheel1;
    private Vector3 Wheel2;
    private Quaternion Rotation;
    
    public GameObject Camera;
    public float boostDuration = 3.0f;

    /// <summary>
    /// Kept so that showWin can stop the MakeDirty loop.
    /// </summary>
    private Coroutine dirtCoroutine;

    /// <summary>
    /// Grows in FixedUpdate, which stops while timeScale is 0, so pausing also stops the race
    /// clock.
    /// </summary>
    float raceTime;
    /// <summary>
    /// Damage and Dirt start at 0 and are loaded per car from the "Car{n}damage" and "Car{n}dirt"
    /// keys when those keys exist.
    /// </summary>
    float Damage;
    float Dirt;

    /// <summary>
    /// Offset from the camera where the car is shown on the win screen, scaled by the aspect ratio.
    /// </summary>
    public Vector3 WinScreenSpawn;

    void Awake()
    {
        #region Incoming Data

        // The counters are incremented before sending, so the first race of a session is labelled
        // "1".
        PlayerPrefs.SetInt("RacesThisSession", PlayerPrefs.GetInt("RacesThisSession") + 1);
        PlayerPrefs.SetInt("TotalRaces", PlayerPrefs.GetInt("TotalRaces") + 1);

        GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
        GoogleAnalytics.Client.SetEventCategory("level_session");
        GoogleAnalytics.Client.SetEventAction("started");
        GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("RacesThisSession").ToString());
        GoogleAnalytics.Client.Send();

        GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
        GoogleAnalytics.Client.SetEventCategory("level_total");
        GoogleAnalytics.Client.SetEventAction("started");
        GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("TotalRaces").ToString());
        GoogleAnalytics.Client.Send();

        #endregion
        
        instance = this;
      
        lastCheckpoint = spawnPoint;

        // Freezing every car here keeps the unselected ones still; initCar then turns physics back
        // on for the chosen one only.
        if (cars != null)
        {
            foreach (GameObject c in cars)
            {
                CarMove carMove = c.GetComponent<CarMove>();
                if (carMove != null)
                {
                    carMove.CarBody.GetComponent<Rigidbody2D>().isKinematic = true;
                    foreach (GameObject Wheel in carMove.Wheels)
                    {
                        Wheel.GetComponent<Rigidbody2D>().isKinematic = true;
                    }
                }
            }
        }

        // "CarNumber" reads as 0 when missing, and it must be a valid index into cars.
        initCar(PlayerPrefs.GetInt("CarNumber"));
    }

    public void exit()
    {
        Application.LoadLevel("StartReworked");
    }

    /// <summary>
    /// Hides the "go" banner 1.5 s after initCar shows it; WaitForSeconds uses scaled time, so a
    /// pause delays it.
    /// </summary>
    IEnumerator endGo()
    {
        yield return new WaitForSeconds(1.5f);
        go.SetActive(false);
    }

    public void moveForward()
    {
        fwd = true;
        bckw = false;
    }

    public void moveBackwards()
    {
        fwd = false;
        bckw = true;
    }

    /// <summary>
    /// Sends setMovement(0) once, which lets CarMove start lowering the engine pitch; while both
    /// flags are false, FixedUpdate sends nothing.
    /// </summary>
    public void carStop()
    {
        bckw = false;
        fwd = false;
        car.setMovement(0);
    }

    /// <summary>
    /// Toggles on fade's state: a hidden fade means time is frozen and the fade is shown, otherwise
    /// time resumes. controlsRoot is flipped as well rather than set to a fixed value.
    /// </summary>
    public void pause()
    {
        Debug.Log("pause");
        if (!fade.activeSelf)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
        fade.SetActive(! fade.activeSelf);
        controlsRoot.SetActive(! controlsRoot.activeSelf);
    }

    void FixedUpdate()
    {
        if (bckw)
        {
            car.setMovement(-1);
        }
        else if (fwd)
        {
            car.setMovement(1);
        }

        raceTime += Time.deltaTime;
    }

	/// <summary>
	/// Нажатие кнопки "назад" (Escape): возврат в меню
	/// </summary>
    private void Update()
	{
		// timeScale is reset first because Escape may be pressed while paused. "LoadingScreen"
		// must be a direct child of this object.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Time.timeScale = 1;
			transform.Find("LoadingScreen").gameObject.SetActive(true);
			gameRoot.SetActive(false);

			LevelManager.Instance.loadMenuLevel ();
		}
	}

    public void showWin()
    {
        if (!won)
        {
            // The stats are counted before the analytics hits, so each label includes this finish.
            PlayerPrefs.SetInt("TotalRacesDone", PlayerPrefs.GetInt("TotalRacesDone") + 1);
            PlayerPrefs.SetInt("RacesDoneThisSession", PlayerPrefs.GetInt("RacesDoneThisSession") + 1);


            GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
            GoogleAnalytics.Client.SetEventCategory("level_session");
            GoogleAnalytics.Client.SetEventAction("ended");
            GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("RacesDoneThisSession").ToString()); // number of races in current session
            GoogleAnalytics.Client.Send();
            //
            GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
            GoogleAnalytics.Client.SetEventCategory("level_total"); 
            GoogleAnalytics.Client.SetEventAction("ended");
            GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("TotalRacesDone").ToString()); // number of races
            GoogleAnalytics.Client.Send();
            //
            GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
            GoogleAnalytics.Client.SetEventCategory("win_screen");
            GoogleAnalytics.Client.SetEventAction("showed");
            GoogleAnalytics.Client.Send();

            
            // Sends the scene name, the constant 3 and the coins collected this race.
            LevelManager.Instance.setLevelComplete(Application.loadedLevelName, 3, coins);

            won = true;
            // DontRequireReceiver means no error is raised if the car has no OnCarFinish handler.
            car.SendMessage("OnCarFinish", SendMessageOptions.DontRequireReceiver);

            // Если не отключены звуки в игре
            if (PlayerPrefs.GetInt("Sound", 1) == 1)
            {
                winAudio.Play();
            }

            // время и деньги
            coinText.text = (coins + MoneyManager.RewardPerTrack).ToString();
            // Collected coins were already added to money one at a time in incrCoins, so only the
            // track reward is added here, while the label shows both together.
            MoneyManager.instance.AddMoney(MoneyManager.RewardPerTrack);
            // Rounds to whole seconds and then splits them, for example 125.6 s becomes 126, shown
            // as "2 : 6" with no zero padding.
            time.text = (Convert.ToInt32(raceTime) / 60) + " : " + (Convert.ToInt32(raceTime) % 60);

            // Child 0 of gameRoot is the win screen and child 2 is hidden when it appears.
            gameRoot.transform.GetChild(0).gameObject.SetActive(true);
            gameRoot.transform.GetChild(2).gameObject.SetActive(false);

            // увеличиваем количество игр
            PlayerPrefs.SetInt("TimesGamePlayed", PlayerPrefs.GetInt("TimesGamePlayed") + 1);
            
            // выключаем машину
            StartCoroutine(disableCar());

            // Repair has priority: it is shown when dirt is at least 1.0 or damage is at least 30.
            // Otherwise buy is shown if money covers CarPrice, CarToBuyNext is 3 or less and
            // TimesGamePlayed is at least 3 (integer division). Otherwise upgrade is shown.
            if (Dirt >= 1.0f || Damage >= 30.0f)
            {
                // Scaled relative to 16:9: at 16:9 the factor is 1.2, and at 4:3 it is 1.2 × 0.75
                // = 0.9.
                car.transform.localScale *= (1.2f * (Camera.GetComponent<Camera>().aspect / 1.7777778f));
                car.transform.position = Camera.transform.position + WinScreenSpawn * (Camera.GetComponent<Camera>().aspect / 1.7777778f); 
                StartCoroutine(ScaleIn(0.4f, car.gameObject, 0.2f));
                // Under the win panel, the children at indexes 0, 1 and 2 are the upgrade, buy and
                // repair panels.
                GameObject fix = gameRoot.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(2).gameObject;
                fix.SetActive(true);
                StartCoroutine(ScaleIn(0.8f, fix, 0.05f));
                GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
                GoogleAnalytics.Client.SetEventCategory("win_screen");
                GoogleAnalytics.Client.SetEventAction("showed_with_repair");
                GoogleAnalytics.Client.Send();
            }
            else if (MoneyManager.instance.GetMoney() >= PlayerPrefs.GetInt("CarPrice") &&
                     PlayerPrefs.GetInt("CarToBuyNext") <= 3 &&
                     PlayerPrefs.GetInt("TimesGamePlayed")/3 >= 1)
            {
                // A coroutine runs up to its first yield right away, so by the next line car
                // already refers to cars[CarToBuyNext], and that car is the one frozen, scaled and
                // placed.
                StartCoroutine(disableCar(PlayerPrefs.GetInt("CarToBuyNext")));
                Debug.Log(Camera.GetComponent<Camera>().aspect / 1.7777778f);
                car.transform.localScale *= (1.2f * (Camera.GetComponent<Camera>().aspect / 1.7777778f)); 
                car.transform.position = Camera.transform.position + WinScreenSpawn * (Camera.GetComponent<Camera>().aspect / 1.7777778f);
                StartCoroutine(ScaleIn(0.4f, car.gameObject, 0.2f));
                GameObject buy = gameRoot.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(1).gameObject;
                buy.SetActive(true);
                StartCoroutine(ScaleIn(0.8f, buy, 0.05f));
                GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
                GoogleAnalytics.Client.SetEventCategory("win_screen");
                GoogleAnalytics.Client.SetEventAction("showed_with_buy");
                GoogleAnalytics.Client.Send();
            }
            else
            {
                car.transform.localScale *= (1.2f * (Camera.GetComponent<Camera>().aspect / 1.7777778f));
                car.transform.position = Camera.transform.position + WinScreenSpawn * (Camera.GetComponent<Camera>().aspect / 1.7777778f); 
                StartCoroutine(ScaleIn(0.4f, car.gameObject, 0.2f));
                GameObject upgrade = gameRoot.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(0).gameObject;
                upgrade.SetActive(true);
                StartCoroutine(ScaleIn(0.8f, upgrade, 0.05f));
                GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
                GoogleAnalytics.Client.SetEventCategory("win_screen");
                GoogleAnalytics.Client.SetEventAction("showed_with_upgrade");
                GoogleAnalytics.Client.Send();
            }

            // сохраняем состояние машины
            if (Dirt < 1.0f)
                PlayerPrefs.SetFloat("Car" + PlayerPrefs.GetInt("CarNumber") + "dirt", Dirt);
            else
                PlayerPrefs.SetFloat("Car" + PlayerPrefs.GetInt("CarNumber") + "dirt", 1.0f);

            // Each finished race adds 5 damage while damage is under 30. Damage started from the
            // stored value for this car, so the result replaces it.
            if (Damage < 30.0f)
                Damage += 5;
            
            // The key uses the current "CarNumber", which matches the car loaded in initCar.
            PlayerPrefs.SetFloat("Car" + PlayerPrefs.GetInt("CarNumber") + "damage", Damage);
            // Stops dirt from rising after it has been saved.
            StopCoroutine(dirtCoroutine);
        }
    }

    // Отключаем машину и возвращаем её части на место
    public IEnumerator disableCar(int carNumber = -1)
    {
        //Убираем машину из фокуса камеры
        Camera.GetComponent<CameraFollowCar>().target = null;

        // -1 means the current "CarNumber" car.
        if (carNumber == -1)
            car = cars[PlayerPrefs.GetInt("CarNumber")].GetComponent<CarMove>();
        else
            car = cars[carNumber].GetComponent<CarMove>();

        //Отключаем у пользователя возможность управлять машиной
        car.UserControlled = false;

        //Останавливаем физику машины и отключаем WheelJoint2D
        car.CarBody.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        // The wheel rigidbodies are destroyed, not disabled, so later code cannot read them from
        // these wheels.
        foreach (GameObject Wheel in car.Wheels)
        {
            Destroy(Wheel.GetComponent<Rigidbody2D>());
        }
        // The joints sit on the body (child 1); they are disabled and disconnected so they stop
        // pulling the wheels.
        foreach (WheelJoint2D Wheel_Joint in car.transform.GetChild(1).GetComponents<WheelJoint2D>())
        {
            Wheel_Joint.enabled = false;
            Wheel_Joint.connectedBody = null;
        }

        //Возвращаем позиции объектов машины на место
        cars[PlayerPrefs.GetInt("CarNumber")].transform.GetChild(1).transform.position = bodyPosition;
        cars[PlayerPrefs.GetInt("CarNumber")].transform.GetChild(1).transform.rotation = Rotation;
        cars[PlayerPrefs.GetInt("CarNumber")].transform.GetChild(1).GetChild(0).position = Wheel1;

        cars[PlayerPrefs.GetInt("CarNumber")].transform.GetChild(1).GetChild(1).position = Wheel2;

        // Nothing follows the wait, so the only effect of the wait is a later end for the
        // coroutine.
        yield return new WaitForSeconds(1);
    }

    public void incrCoins()
    {
        // Если не отключены звуки в игре
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            // The integer Range excludes its maximum, so any index from 0 to Length-1 can be
            // picked.
            int rndCoin = UnityEngine.Random.Range(0, coinAudio.Length);
            coinAudio[rndCoin].Play();
        }
        coins++;

        // Each coin pays 1 money immediately, so leaving a race early keeps the coins already
        // collected.
        MoneyManager.instance.AddMoney (1);
    }

    /// <summary>
    /// Each call starts its own endBoost. Boost(true) multiplies MaxSpeed and Acceleration and
    /// Boost(false) divides them, so overlapping pickups stack and each is undone after
    /// boostDuration.
    /// </summary>
    public void boost()
    {
        car.Boost(true);
        StartCoroutine(endBoost());
    }

    IEnumerator endBoost()
    {
        yield return new WaitForSeconds(boostDuration);
        car.Boost(false);
    }

    public void initCar(int index)
    {
        GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
        GoogleAnalytics.Client.SetEventCategory("level");
        GoogleAnalytics.Client.SetEventAction("car_select");
        GoogleAnalytics.Client.SetEventLabel(cars[index].name);
        GoogleAnalytics.Client.Send();
   
        GameObject carObject = cars[index];
        carObject.SetActive(true);

        // The pose is saved before the body moves. The wheels are children of the body, so moving
        // it at spawn carries them along.
        bodyPosition = cars[index].transform.GetChild(1).position;
        Rotation = cars[index].transform.GetChild(1).rotation;
        Wheel1 = cars[index].transform.GetChild(1).GetChild(0).position;
        Wheel2 = cars[index].transform.GetChild(1).GetChild(1).position;

        cars[index].transform.GetChild(1).position = spawnPoint.position;
        // Car audio follows the "Sound" setting, which defaults to on.
        carObject.GetComponent<AudioSource>().enabled = (PlayerPrefs.GetInt("Sound", 1) == 1) ? true : false;

        car = carObject.GetComponent<CarMove>();
        car.CarBody.GetComponent<Rigidbody2D>().isKinematic = false;
        foreach (GameObject Wheel in car.Wheels)
        {
            Wheel.GetComponent<Rigidbody2D>().isKinematic = false;
        }

        // The camera follows followTarget, and the parallax layers below track the car body.
        carFollow.target = car.followTarget;

        for (int i = 0; i < bgWrap.parallaxInfo.Length; i++)
        {
            bgWrap.parallaxInfo[i].car = car.CarBody.transform;
        }

        carObject.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
        // Загружаем уровень повреждения машины
        if (PlayerPrefs.HasKey("Car" + PlayerPrefs.GetInt("CarNumber") + "damage"))
        {
            // The key uses "CarNumber", not index, so the two must match for the right car's state
            // to load.
            Damage = PlayerPrefs.GetFloat("Car" + PlayerPrefs.GetInt("CarNumber") + "damage");
        }
        // Загружаем уровень грязи машины
        if (PlayerPrefs.HasKey("Car" + PlayerPrefs.GetInt("CarNumber") + "dirt"))
        {
            Dirt = PlayerPrefs.GetFloat("Car" + PlayerPrefs.GetInt("CarNumber") + "dirt");
        }

        go.SetActive(true);
        gameRoot.SetActive(true);

        StartCoroutine(endGo());

        Resources.UnloadUnusedAssets();

        // The handle is kept for showWin to stop.
        dirtCoroutine = StartCoroutine(MakeDirty());
    }

    /// <summary>
    /// A null checkpoint leaves the previous one in place.
    /// </summary>
    public void UpdateCheckpoint(Transform checkpoint)
    {
        if (checkpoint == null)
        {
            return;
        }

        lastCheckpoint = checkpoint;
    }

    /// <summary>
    /// Each respawn adds 10 damage, updates the visuals through TuningParts, then puts the car
    /// upright at lastCheckpoint.
    /// </summary>
    public void FixCar()
    {
        Damage += 10;
        car.transform.GetChild(1).GetComponent<TuningParts>().ChangeDamageLevel(Damage);
        car.SendMessage("OnCarFlip", SendMessageOptions.DontRequireReceiver);
        car.FlipCar(lastCheckpoint.position);
    }

    /// <summary>
    /// Turns the body upside down (z = 180), unlike CarMove.FlipCar, which sets it level.
    /// </summary>
    public void FlipCar()
    {
        car.CarBody.transform.localEulerAngles = new Vector3(0, 0, 180);
    }

    public void Tuning()
    {
        GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
        GoogleAnalytics.Client.SetEventCategory("win_screen");
        GoogleAnalytics.Client.SetEventAction("clicked_upgrade");
        GoogleAnalytics.Client.Send();

        Application.LoadLevel("TuningSpray");
    }

    public void Repair()
    {
        GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
        GoogleAnalytics.Client.SetEventCategory("win_screen");
        GoogleAnalytics.Client.SetEventAction("clicked_repair");
        GoogleAnalytics.Client.Send();

        Application.LoadLevel("Washing");
    }

    public void ClosePopUp()
    {
        gameRoot.transform.GetChild(3).gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing if money is below CarPrice. Otherwise it unlocks CarToBuyNext, makes that car
    /// current, resets TimesGamePlayed and charges the price.
    /// </summary>
    public void BuyCar()
    {
        if (MoneyManager.instance.GetMoney() >= PlayerPrefs.GetInt("CarPrice"))
        {
            GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
            GoogleAnalytics.Client.SetEventCategory("win_screen");
            GoogleAnalytics.Client.SetEventAction("clicked_buy");
            GoogleAnalytics.Client.Send();
            
            PlayerPrefs.SetInt("Car" + PlayerPrefs.GetInt("CarToBuyNext") + "unlocked", 1);
            PlayerPrefs.SetInt("CarNumber", PlayerPrefs.GetInt("CarToBuyNext"));
            PlayerPrefs.SetInt("TimesGamePlayed", 0);
            MoneyManager.instance.RemoveMoney(PlayerPrefs.GetInt("CarPrice"));

            // Picks the first of cars 0–4 with no "unlocked" key; for example, i = 2 gives a price
            // of 50 + 100 = 150. If all five are unlocked, CarToBuyNext and CarPrice keep their
            // old values.
            for (int i = 0; i < 5; i++)
            {
                if (!PlayerPrefs.HasKey("Car" + i + "unlocked"))
                {
                    PlayerPrefs.SetInt("CarToBuyNext", i);
                    PlayerPrefs.SetInt("CarPrice", (50 + (50 * i)));
                    PlayerPrefs.Save();
                    break;
                }
            }

            Debug.Log("CarToBuy" + PlayerPrefs.GetInt("CarToBuyNext"));

            // The next level is loaded after the new current car has been saved.
            gameRoot.GetComponent<LevelLoader>().loadNext();
        }
    }

    public void OpenPopUp()
    {
        gameRoot.transform.GetChild(3).gameObject.SetActive(true);
    }

    public void ResetCarRotation()
    {
        car.CarBody.transform.localEulerAngles = Vector3.zero;
    }

    public void ResetCarSpeed()
    {
        car.StopCar();
    }

    public void TurnOffCar()
    {
        car.rigidbody.bodyType = RigidbodyType2D.Static;
        foreach (GameObject Wheel in car.Wheels)
        {
            Wheel.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }
    }


    /// <summary>
    /// Grows an object from almost nothing back to its starting scale after delay seconds, then
    /// pulses it if it has a Pulsate component.
    /// </summary>
    IEnumerator ScaleIn(float delay, GameObject objectToScale, float scaleSpeed)
    {

        Vector3 maxScale = objectToScale.transform.localScale;
        objectToScale.transform.localScale = new Vector3(float.Epsilon, float.Epsilon, float.Epsilon);
        // Each frame x grows by scaleSpeed × ratio and y by scaleSpeed, which keeps the shape; for
        // example, a target of (2,1) at 0.05 grows x by 0.1 per frame and finishes in about 20
        // frames.
        float ratio = maxScale.x / maxScale.y;
        Vector3 currentScale = Vector3.zero;

        yield return new WaitForSeconds(delay);
        while (objectToScale.transform.localScale.x <= maxScale.x)
        {
            currentScale.x += scaleSpeed * ratio;
            currentScale.y += scaleSpeed;
            // Snaps to the exact target once either axis passes it, so overshoot is never shown.
            if (currentScale.x > maxScale.x || currentScale.y > maxScale.y)
            {
                objectToScale.transform.localScale = maxScale;
                break;
            }
            objectToScale.transform.localScale = currentScale;
            yield return null;
        }

        if (objectToScale.GetComponent<Pulsate>() != null)
        {
            objectToScale.GetComponent<Pulsate>().Pulse();
        }
        yield return null;
    }
    
    /// <summary>
    /// Each second it applies the current Dirt to TuningParts and then adds 0.01, so from 0 the
    /// loop ends after roughly 100 seconds, once Dirt exceeds 1.0.
    /// </summary>
    IEnumerator MakeDirty()
    {
        while (Dirt <= 1.0f)
        {
            yield return new WaitForSeconds(1.0f);
            car.gameObject.transform.GetChild(1).GetComponent<TuningParts>().ChangeDirtLevel(Dirt);
            Dirt += 0.01f;
        }
    }
}
