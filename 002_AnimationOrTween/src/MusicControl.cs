/*
 * Turns this object's music AudioSource on or off from the "Music" preference, default on. When
 * attachToMusicSiwth is set and build index 0 loads, it adds the source to each EnableAudio toggle
 * keyed "Music", so those toggles also switch it.
 */
using UnityEngine;

public class MusicControl : MonoBehaviour {

    public bool attachToMusicSiwth = false;

    AudioSource aSource;

	void Awake () {
        aSource = GetComponent<AudioSource>();
        aSource.enabled = PlayerPrefs.GetInt("Music", 1) == 1 ? true : false;
	}

    void OnLevelWasLoaded(int level)
    {
        if (level == 0 && attachToMusicSiwth)
        {
            EnableAudio[] ea = FindObjectsOfType<EnableAudio>();
            for (int i = 0; i < ea.Length; ++i)
            {
                if (ea[i].key.Equals("Music"))
                {
                    ea[i].toEnableDisable.Add(aSource);
                }
            }
        }
    }
}
