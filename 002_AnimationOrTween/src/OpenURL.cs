using UnityEngine;

public class OpenURL : MonoBehaviour {

	public string url;
	// Use this for initialization
	public void GoToUrl () {
		// Opens whatever address is set on the component.
		Application.OpenURL (url);
	}
}
