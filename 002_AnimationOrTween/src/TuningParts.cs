/*
 * Applies a car's saved customisation to its parts, which are found by child position: wheels,
 * rocket, spoiler, flag, sticker, dirt and smoke. Each setting is read from preferences under a
 * key of "Car", the sibling index of this object's grandparent, and the part name, so the
 * grandparent's place among its siblings picks the car. Awake, which also runs again on each
 * enable, rebuilds the colour table and reapplies every setting.
 */
using UnityEngine;
using System.Collections.Generic;

public class TuningParts : MonoBehaviour
{
	private GameObject tuningParts;
	[HideInInspector]
	public GameObject[] wheelOb;
	private GameObject spoilerOb;
	private GameObject stickerOb;
	private GameObject flagOb;
	private GameObject rocketOb;
	[HideInInspector]
	public GameObject dirt;
	private GameObject Smoke;
	/// <summary>
	/// Maps a saved spray index from 0 to 5 to a body colour for ChangeBodyColor.
	/// </summary>
	Dictionary<int,Color> Colors;
	private Color Green = new Color(0, 1, 0.311f);
	private Color Blue = new Color(0, 0, 1);
	private Color Yellow = new Color(1, 1, 0);
	private Color Pink = new Color(1, 0, 0.7843f);
	private Color LtBlue = new Color(0, 0.7843f, 1);
	private Color Red = new Color(0.8f, 0.133f, 0);

	// Use this for initialization
	public void Awake ()
	{
		// A fresh table on each run keeps the Add calls below from failing on duplicate keys when
		// OnEnable calls Awake again.
		Colors = new Dictionary<int, Color> ();

		wheelOb = new GameObject[2];

		// Reordering the children under this object changes which part each field refers to.
		wheelOb [0] = transform.GetChild (0).gameObject;
		wheelOb [1] = transform.GetChild (1).gameObject;

		rocketOb = transform.GetChild (2).gameObject;
		spoilerOb = transform.GetChild (3).gameObject;
		flagOb = transform.GetChild (4).gameObject;
		stickerOb = transform.GetChild (5).gameObject;
		dirt = transform.GetChild (6).gameObject;
		Smoke = transform.GetChild (7).gameObject;
		Colors.Add (0, Green);
		Colors.Add (1, Blue);
		Colors.Add (2, Yellow);
		Colors.Add (3, Pink);
		Colors.Add (4, LtBlue);
		Colors.Add (5, Red);
		ChangeWheelImg ();
		ChangeSpoilerImg ();
		ChangeBodyColor ();
		ChangeStickerImg ();
		ChangeFlagImg ();
		ChangeRocketImg ();
		ChangeDirtLevel ();
		ChangeDamageLevel ();
	}

	void OnEnable(){
		// Unity calls Awake before the first OnEnable, so the first activation applies the
		// settings twice; later enables pick up any values saved while the object was disabled.
		Awake ();
	}

	public void ChangeRocketImg ()
	{
		// For example, if the grandparent is sibling 2 and the key "Car2rocket" holds 4, the
		// sprite "Rockets/rocket4" is loaded from Resources.
		if (rocketOb != null && PlayerPrefs.HasKey ("Car" + transform.parent.parent.GetSiblingIndex () + "rocket")) {
			SpriteRenderer spriteRenderer = rocketOb.GetComponent<SpriteRenderer> ();
			spriteRenderer.sprite = Resources.Load ("Rockets/rocket" + PlayerPrefs.GetInt ("Car" + transform.parent.parent.GetSiblingIndex () + "rocket"), typeof(Sprite)) as Sprite;
		}
	}

	public void ChangeFlagImg ()
	{
		if (flagOb != null && PlayerPrefs.HasKey ("Car" + transform.parent.parent.GetSiblingIndex () + "flag")) {
			SpriteRenderer spriteRenderer = flagOb.GetComponent<SpriteRenderer> ();
			spriteRenderer.sprite = Resources.Load ("Flags/Flag" + PlayerPrefs.GetInt ("Car" + transform.parent.parent.GetSiblingIndex () + "flag"), typeof(Sprite)) as Sprite;
		}
	}

	public void ChangeWheelImg ()
	{
		// Both wheels share one saved wheel value, so they always get the same sprite.
		foreach (GameObject ob in wheelOb) {
			if (ob != null && PlayerPrefs.HasKey ("Car" + transform.parent.parent.GetSiblingIndex () + "wheel")) {
				SpriteRenderer spriteRenderer = ob.GetComponent<SpriteRenderer> ();
				spriteRenderer.sprite = Resources.Load ("Wheels/Wheel" + PlayerPrefs.GetInt ("Car" + transform.parent.parent.GetSiblingIndex () + "wheel"), typeof(Sprite)) as Sprite;       
			}
		}
	}

	public void ChangeSpoilerImg ()
	{
		if (spoilerOb != null && PlayerPrefs.HasKey ("Car" + transform.parent.parent.GetSiblingIndex () + "spoiler")) {
			SpriteRenderer spriteRenderer = spoilerOb.GetComponent<SpriteRenderer> ();
			spriteRenderer.sprite = Resources.Load ("Spoilers/Spoiler" + PlayerPrefs.GetInt ("Car" + transform.parent.parent.GetSiblingIndex () + "spoiler"), typeof(Sprite)) as Sprite;
		}
	}

	public void ChangeBodyColor ()
	{
		if (PlayerPrefs.HasKey ("Car" + transform.parent.parent.GetSiblingIndex () + "spray")) {
			SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer> ();
			spriteRenderer.color = Colors [PlayerPrefs.GetInt ("Car" + transform.parent.parent.GetSiblingIndex () + "spray")];
		}
	}

	public void ChangeStickerImg ()
	{
		if (stickerOb != null && PlayerPrefs.HasKey ("Car" + transform.parent.parent.GetSiblingIndex () + "sticker")) {
			SpriteRenderer spriteRenderer = stickerOb.GetComponent<SpriteRenderer> ();
			spriteRenderer.sprite = Resources.Load ("Stickers/Sticker" + PlayerPrefs.GetInt ("Car" + transform.parent.parent.GetSiblingIndex () + "sticker"), typeof(Sprite)) as Sprite;
		}
	}

	public void ChangeDirtLevel ()
	{
		if (PlayerPrefs.HasKey ("Car" + transform.parent.parent.GetSiblingIndex () + "dirt")) {
			// Keeps the first dirt child's RGB and replaces only its alpha with the saved level,
			// so 0 hides the dirt; this colour goes to every dirt child and to each wheel's first
			// child.
			Color dirtColor = dirt.transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ().color;
			dirtColor.a = PlayerPrefs.GetFloat ("Car" + transform.parent.parent.GetSiblingIndex () + "dirt");
			for (int i = 0; i < dirt.transform.childCount; i ++) {
				dirt.transform.GetChild (i).gameObject.GetComponent<SpriteRenderer> ().color = dirtColor;
			}
			foreach (GameObject wheel in wheelOb) {
				wheel.transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ().color = dirtColor;
			}
		}
	}

	/// <summary>
	/// Applies a given dirt level, but only after some dirt value has been saved for this car; in
	/// the "Washing" scene it also turns on every dirt collider.
	/// </summary>
	public void ChangeDirtLevel (float dirtLevel)
	{
		if (PlayerPrefs.HasKey ("Car" + transform.parent.parent.GetSiblingIndex () + "dirt")) {
			Color dirtColor = dirt.transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ().color;
			dirtColor.a = dirtLevel;
			for (int i = 0; i < dirt.transform.childCount; i ++) {
				dirt.transform.GetChild (i).gameObject.GetComponent<SpriteRenderer> ().color = dirtColor;
				if (Application.loadedLevelName == "Washing") {
					dirt.transform.GetChild (i).gameObject.GetComponent<Collider2D> ().enabled = true;
				}
			}
			foreach (GameObject wheel in wheelOb) {
				wheel.transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ().color = dirtColor;
				if (Application.loadedLevelName == "Washing") {
					wheel.transform.GetChild (0).gameObject.GetComponent<Collider2D> ().enabled = true;
				}
			}
		}
	}

	public void ChangeDamageLevel ()
	{
		if (PlayerPrefs.HasKey ("Car" + transform.parent.parent.GetSiblingIndex () + "damage")) {
			// EmissionModule is a struct that writes through to its particle system, so setting
			// rateOverTime on this copy changes the smoke.
			ParticleSystem.EmissionModule emission = Smoke.GetComponent<ParticleSystem> ().emission;
			// The saved damage value becomes the smoke emission rate per second.
			emission.rateOverTime = PlayerPrefs.GetFloat ("Car" + transform.parent.parent.GetSiblingIndex () + "damage");
		}
	}

	public void ChangeDamageLevel (float damageLevel)
	{
		ParticleSystem.EmissionModule emission = Smoke.GetComponent<ParticleSystem> ().emission;
		emission.rateOverTime = damageLevel;
	}
}
