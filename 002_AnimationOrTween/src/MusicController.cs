/*
 * Keeps one music player across scenes. The first instance plays its clip and survives scene
 * loads. A later instance stops its own source and, if its clip differs, passes its clip and
 * volume to the first one and restarts it; it then destroys itself, so an unchanged track plays on
 * without a break.
 */
using UnityEngine;

public class MusicController : MonoBehaviour 
{
	public static MusicController instance=null;
	AudioSource source;

	
	void Awake () 
	{
		source=GetComponent<AudioSource>();
		if(instance!=null&&instance!=this)
		{
			source.Stop();
			if(instance.source.clip!=source.clip)
			{
				instance.source.clip=source.clip;
				instance.source.volume=source.volume;
				instance.source.Play();
			}
			Destroy(gameObject);
		}
		else
		{
			instance=this;
			source.Play();
			DontDestroyOnLoad(gameObject);
		}
	}
	public static MusicController Instance 
	{
		get{return instance;}
	}
}
