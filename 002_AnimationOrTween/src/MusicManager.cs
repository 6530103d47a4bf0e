/*
 * On Awake, finds the object named "Music" and switches its AudioSource to clip ac, then plays it.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

	public AudioClip ac;
	AudioSource source;
	GameObject go;
	void Awake () {
		go = GameObject.Find ("Music");
		source = go.GetComponent<AudioSource> ();
		source.clip = ac;
		source.Play ();
		}
}
