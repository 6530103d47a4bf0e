/*
 * Acts as a clickable sound toggle. It keeps a 0/1 flag in PlayerPrefs under key, where a missing
 * key counts as 1 (on). Each click flips the flag, saves it, enables or disables the listed
 * AudioSources to match, and swaps the icon sprite.
 */
using UnityEngine;
using System.Collections.Generic;


public class EnableAudio : MonoBehaviour
{

    public string key;
    int currentValue;

    public SpriteRenderer icon;
    public Sprite disable;
    public Sprite enable;

    public List<AudioSource> toEnableDisable;


    void Start()
    {
        currentValue = PlayerPrefs.GetInt(key, 1);
        updateStatus();
    }

    void OnMouseDown()
    {
        // Only 1 becomes 0, so any other stored value turns into 1 on the first click.
        currentValue = currentValue == 1 ? 0 : 1;
        PlayerPrefs.SetInt(key, currentValue);
        PlayerPrefs.Save();

        for (int i = 0; i < toEnableDisable.Count; ++i)
        {
            if (toEnableDisable[i] != null)
                toEnableDisable[i].enabled = currentValue == 1 ? true : false;
        }

        updateStatus();
    }

    private void updateStatus()
    {
        if (currentValue == 1)
        {
            icon.sprite = enable;
        }
        else
        {
            icon.sprite = disable;
        }
    }
}
