/*
 * Shows or hides the object named Banner every frame from a saved flag that Start sets to 0 on the
 * first launch and 1 on later ones; holding R erases all saved prefs.
 */
using UnityEngine;

public class BannerController : MonoBehaviour
{
	private GameObject banner;

	private void Start()
	{
		banner = GameObject.Find("Banner");
		if (!PlayerPrefs.HasKey("Banner"))
		{
			PlayerPrefs.SetInt("Banner", 0);
		}
		else
		{
			PlayerPrefs.SetInt("Banner", 1);
		}
	}

	private void Update()
	{
		if (PlayerPrefs.GetInt("Banner") == 1)
		{
			banner.SetActive(true);
		}
		else
		{
			banner.SetActive(false);
		}
		if (Input.GetKey(KeyCode.R))
		{
			PlayerPrefs.DeleteAll();
		}
	}
}
