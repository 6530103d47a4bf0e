/*
 * Tracks a car's damage stage per object name in PlayerPrefs, where -1 means undamaged and each
 * stage shows its own sprite. A flip always adds a stage. A finish adds one only at random, and
 * only if the run took at most one flip. Reaching maxDmgStates totals the car.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarDamageController : MonoBehaviour {

	private int carDmgState;
	private string pprefsKey;
	private CarSceneController carScene;

	public int maxDmgStates;
	public List<Sprite> damageSprites;
	public SpriteRenderer dmgSpriteRenderer;

	private int dmgTakenAmount;
	private bool carTotaled;

	public void Enable(){
		//firstly, attempt to load last state
		pprefsKey = transform.name + "Damage";
		if (PlayerPrefs.HasKey(pprefsKey)){
			carDmgState = PlayerPrefs.GetInt(pprefsKey);

		}
		else {
			carDmgState = -1;
			PlayerPrefs.SetInt(pprefsKey, carDmgState);
		}

		// Stages run from 0 to maxDmgStates, one sprite each.
		if (maxDmgStates >= damageSprites.Count)
		{
			Debug.LogError("There are more damage states than damage sprites.");
			return;
		}

		if (damageSprites == null || damageSprites.Count == 0)
			return;

		carScene = FindObjectOfType<CarSceneController>();

		if (carDmgState >= 0)
			dmgSpriteRenderer.sprite = damageSprites[carDmgState];

		dmgTakenAmount = 0;

	}

	void OnCarFlip(){
		// Example: with maxDmgStates 3 and a stored stage of 2, a flip gives stage 3, shows sprite
		// 3, and totals the car.
		if (carTotaled || carDmgState >= maxDmgStates)
			return;

		++carDmgState;
		++dmgTakenAmount;
		AddDamage();
		if (carDmgState == maxDmgStates){
			carTotaled = true;
		}
	}

	void OnCarFinish(){
		// The stored stage is checked as well, because carTotaled is not restored by Enable.
		if (carTotaled || carDmgState >= maxDmgStates || dmgTakenAmount >1)
			return;

		// Range excludes 100, so 51 to 99 pass, a 49-in-100 chance.
		if (Random.Range(0, 100) > 50){
			++carDmgState;
			AddDamage();
			if (carDmgState == maxDmgStates){
				carTotaled = true;
			}
		}

	}

	void AddDamage(){
		dmgSpriteRenderer.sprite = damageSprites[carDmgState];
		PlayerPrefs.SetInt(pprefsKey, carDmgState);

	}

	public bool CarIsTotaled(){
		return carTotaled;
	}

	public void resetDamage()
	{
        dmgSpriteRenderer.sprite = null;
        // Stores -1, undamaged, so the next Enable shows no damage sprite.
        carDmgState = -1;
        PlayerPrefs.SetInt(pprefsKey, carDmgState);
	}
}
