/*
 * Pools inactive copies of each prefab in popOb and activates them one at a time on a per-prefab
 * timer. Awake builds the pool. Start launches one spawn coroutine per prefab, after that prefab's
 * spawnDelay when it is above 0. SpawnOb hands out the first pooled object with the requested name
 * and removes it from loadedOb, so each pooled object is used once. Every spawn loop stops after
 * ScoreManager reports goalReached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[System.Serializable]
public class SpawnManager : MonoBehaviour {

	public static SpawnManager instance;
	public  List<GameObject> popOb = new List<GameObject>();
	public  List<Sprite> sprites = new List<Sprite>();
	public  List<int> bufferAmount = new List<int>();
	public  List<int> pointsAdd = new List<int>();
	public  List<int> pointsMinus = new List<int>();
	public  List<bool> hasLife = new List<bool>();
	public  List<int> tapsToKill = new List<int>();
	public  List<bool> minusPoints = new List<bool>();
	public  List<float> lifeTime = new List<float>();
	public  List<float> speed = new List<float>();
	public  List<float> timeBetweenSpawn = new List<float>();
	public  List<float> startDelay = new List<float>();
	public  List<bool> childSettings = new List<bool>();

	public  List<bool> showImage = new List<bool>();
	public  List<bool> soundOptions = new List<bool>();
	public  List<bool> animOptions = new List<bool>();
	public  List<bool> particleOptions = new List<bool>();
	public  List<bool> basicOptions = new List<bool>();
	public  List<bool> options = new List<bool>();
	//sub options
	public  List<bool> childSounds = new List<bool>();
	public  List<bool> childAnimations = new List<bool>();
	public  List<bool> childParticles = new List<bool>();

	List<string> loadedObNames;
	public List<GameObject> loadedOb = new List<GameObject>();


	Vector4 screenBounds;

	ScoreManager scoreManager;

	void Awake()
	{
		loadedOb = new List<GameObject>();
		scoreManager = FindObjectOfType<ScoreManager> ();

	 
		foreach (GameObject gO in popOb) 
		{
			if (gO != null) 
			{

				PoppableObject po = gO.GetComponent <PoppableObject> ();

				gO.SetActive (false);
				// The prefab itself joins the pool, so each name has howMuch + 1 entries.
				loadedOb.Add (gO);

				// Sizes the pool to cover objects alive at the same time plus a margin. For
				// example, with lifeTime 3 and timeBetweenSpawn 0.5, (1 + 3) / 0.5 + 1 gives 9
				// copies.
				int howMuch = Mathf.RoundToInt ((1f + po.lifeTime) / po.timeBetweenSpawn + 1f);

				LoadObjects (gO, gO.name, howMuch);
			
			
			}
		}
	}


	void Start()
	{

		foreach (GameObject gO in popOb)

		{
			if (gO != null) 
			{
				PoppableObject po = gO.GetComponent <PoppableObject> ();

				if (po.spawnDelay > 0) {
					StartCoroutine (DelayStart (gO.name, po.timeBetweenSpawn, po.spawnDelay));
				} else {
					StartCoroutine (Spawn (gO.name, po.timeBetweenSpawn));
				}
			}
		}
	}

	public void LoadObjects(GameObject ob, string name, int howMuch)
	{



			for (int i = 0; i < howMuch; i++) 
			{
				GameObject newObject = GameObject.Instantiate(ob, Vector3.zero, Quaternion.identity) as GameObject;
					// Renaming drops the "(Clone)" suffix that Instantiate adds, so the copy
					// matches the name SpawnOb searches for.
					newObject.name = name;
			
					loadedOb.Add (newObject);
					newObject.SetActive(false);

			
			}

	}

	public void SpawnOb(string name)
	{


		// Searches linearly, and the first match by name wins. When no object with that name is
		// left, the call does nothing.
		for (int i = 0; i < loadedOb.Count; i ++) 
		{
			if(loadedOb[i].name == name)
			{
				if(loadedOb[i] != null)
				{
					loadedOb[i].SetActive (true);
					loadedOb.RemoveAt(i);
					break;
				}
				else
				{
					break;
				}
			}
		}

	}

	IEnumerator Spawn( string obName, float interval)
	{
		// One object is spawned at once, then one every interval seconds after that.
		SpawnOb (obName);

		float time = 0;

		bool goalReached = false;

		// goalReached is re-read every frame. If no ScoreManager was found, this loop never ends.
		while (!goalReached) 
		{

			if(scoreManager != null)
			{
				goalReached = scoreManager.goalReached;
			}
			//spawn a game object using a timer
			time += Time.deltaTime;

			if (time >= interval) {

				SpawnOb (obName);


			
				// Resetting to 0 drops the frame time beyond the interval, so spawns can drift
				// slightly later than the exact interval.
				time = 0;
			}
		yield return null;
		}

		
	}

	IEnumerator DelayStart(string obName, float interval, float startDelay)
	{
		// After the delay, Spawn also spawns one object at once.
		yield return new WaitForSeconds (startDelay);

		StartCoroutine (Spawn (obName, interval));
	}
}
