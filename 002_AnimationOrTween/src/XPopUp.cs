using UnityEngine;
using System.Collections;

/// <summary>
/// The "not enough money" popup of the tuning shop; ShowPopUp activates popUp after a delay.
/// </summary>
public class XPopUp : MonoBehaviour {

	public static XPopUp Instance;
	public GameObject popUp;

	void Awake ()
	{
		Instance = this;
	}

	public void ShowPopUp(float delay)
	{
		StartCoroutine(Show(delay));
	}

	IEnumerator Show(float delay)
	{
		yield return new WaitForSeconds(delay);
		popUp.SetActive(true);
	}
}
