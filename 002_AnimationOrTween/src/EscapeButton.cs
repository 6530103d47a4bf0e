using UnityEngine;

public class EscapeButton : MonoBehaviour {

	public string levelName;
	
	// Update is called once per frame
	void Update () 
	{	
		if (Input.GetKeyDown(KeyCode.Escape)) {
			
			// Scene "0" is the main menu, where Escape quits.
			if(levelName == "0")//for main menu case
			{
				Application.Quit();
				Application.LoadLevel(levelName);
			}
			else{
				Application.LoadLevel(levelName);
			}
		}
	}

}
