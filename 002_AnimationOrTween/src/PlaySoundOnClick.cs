/*
 * Adds an AudioSource for the configured clip in Start and plays it whenever onClick is called.
 * The "Sound" preference is read only once, so a 0 at Start leaves the source muted.
 */
using UnityEngine;

public class PlaySoundOnClick : MonoBehaviour {

    public SoundInformation onClickSoundInfo;

    AudioSource aSource;

    void Start()
    {
        if (onClickSoundInfo.clip)
        {
            aSource = gameObject.AddComponent<AudioSource>();
            aSource.clip = onClickSoundInfo.clip;
            if (PlayerPrefs.GetInt("Sound", 1) == 1)
            {
                aSource.volume = onClickSoundInfo.volume;
            }
            else
            {
                aSource.volume = 0.0f;
            }
        }
    }

    public void onClick()
    {
        // Nothing plays when no clip was set, because no AudioSource was added.
        if (aSource)
        {
            aSource.Play();
        }
    }
}
