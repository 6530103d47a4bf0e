/*
 * Tests the menu decorations (MenuButtonSwing, ScaleIn with Pulsate, Pointer, and the Basics and
 * Sequences tweens) by sampling transforms frame by frame and keeping the extremes. Also tests the
 * audio settings: EnableAudio switches, MusicControl, MusicController, MusicManager and
 * PlaySoundOnClick. These are checked through the PlayerPrefs keys "Music" and "Sound" and through
 * AudioSource state. Make builds one component with its fields set before Awake. Switch and Source
 * build the audio pieces on top of it.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

// Jobs 25 (menu animations) and 26 (audio settings).
public class MenuAndAudioTests : StandInTest
{
	public MenuAndAudioTests()
	{
		// xUnit creates a new instance of the class for each test, so the static instance is
		// cleared before every test.
		MusicController.instance = null;	// a fresh start of the player
	}

	// One object as a scene holds it: fields set before Awake.
	internal static T Make<T>(string name, Action<T> set = null) where T : Component
	{
		T c = null;
		// StandIn.Build is used so that set runs before Awake and Start, as it would in a saved
		// scene.
		StandIn.Build(() =>
		{
			c = new GameObject(name).AddComponent<T>();
			set?.Invoke(c);
		});
		return c;
	}

	static float Z(Transform t)
	{
		float z = t.localEulerAngles.z;
		// The angle is mapped from 0..360 to -180..180. For example, 350 becomes -10, so swings to
		// either side compare by sign.
		return z > 180f ? z - 360f : z;
	}

	// ---- job 25: menu animations ----

	[Fact]
	public void MenuButtonSwingSwingsAndPulsesBetweenItsLimits()
	{
		// Both the swing and the pulse run in fixed mode, moving between their limits.
		var button = Make<MenuButtonSwing>("Play", b => { b.swingFixed = true; b.pulsateFixed = true; });
		StandIn.RunSeconds(0.6f);
		Assert.True(Z(button.transform) < -5f, "the first swing heads to -maxAngle");
		Assert.True(button.transform.localScale.x < 0.6f, "the first pulse heads to minPulse");
		float minZ = 0f, maxZ = 0f, minS = 1f, maxS = 1f;
		// The 600 frames are sampled to find the extremes of the angle and the scale.
		for (int i = 0; i < 600; i++)
		{
			StandIn.Frame();
			minZ = Math.Min(minZ, Z(button.transform));
			maxZ = Math.Max(maxZ, Z(button.transform));
			minS = Math.Min(minS, button.transform.localScale.x);
			maxS = Math.Max(maxS, button.transform.localScale.x);
		}
		// The fixed limits are ±15 degrees of swing and a pulse between 0.5 and 1.5, with a small
		// tolerance.
		Assert.InRange(minZ, -15.01f, -14.5f);
		Assert.InRange(maxZ, 14.5f, 15.01f);
		Assert.InRange(minS, 0.49f, 0.51f);
		Assert.InRange(maxS, 1.45f, 1.51f);
	}

	[Fact]
	public void MenuButtonSwingRandomStaysWithinLimitsAndRotateTurnsAboutZ()
	{
		var random = Make<MenuButtonSwing>("Random", b => { b.swingRandom = true; b.pulsateRandom = true; });
		var spinner = Make<MenuButtonSwing>("Spinner", b => b.rotate = true);
		float minZ = 0f, maxZ = 0f, minS = 1f, maxS = 1f, last = 0f;
		for (int i = 0; i < 300; i++)
		{
			StandIn.Frame();
			minZ = Math.Min(minZ, Z(random.transform));
			maxZ = Math.Max(maxZ, Z(random.transform));
			minS = Math.Min(minS, random.transform.localScale.x);
			maxS = Math.Max(maxS, random.transform.localScale.x);
			float turned = spinner.transform.localEulerAngles.z;
			// For the first 50 frames the angle must grow every frame. After that it only has to
			// change, since it wraps from 360 back to 0.
			Assert.True(i < 50 ? turned > last : turned != last, "rotate keeps turning");
			last = turned;
		}
		// The random swing and pulse must stay inside the fixed limits, yet cover more than 3
		// degrees and 0.1 scale.
		Assert.True(minZ >= -15.01f && maxZ <= 15.01f && maxZ - minZ > 3f, minZ + ".." + maxZ);
		Assert.True(minS >= 0.49f && maxS <= 1.51f && maxS - minS > 0.1f, minS + ".." + maxS);
		Assert.Equal(0f, spinner.transform.localEulerAngles.x, 3);
		Assert.Equal(0f, spinner.transform.localEulerAngles.y, 3);
	}

	[Fact]
	public void ScaleInGrowsAfterDelayKeepingAspectThenPulses()
	{
		var logo = Make<ScaleIn>("Logo", s =>
		{
			// The scale set before Awake is the size ScaleIn grows toward. Its 2:1 aspect must
			// hold all the way.
			s.transform.localScale = new Vector3(2f, 1f, 1f);
			s.Delay = 0.5f;
			s.gameObject.AddComponent<Pulsate>();
		});
		StandIn.RunSeconds(0.5f);
		Assert.True(logo.transform.localScale.x < 1e-3f, "nothing to see during Delay");
		StandIn.RunFrames(5);
		Vector3 s = logo.transform.localScale;
		Assert.InRange(s.y, 0.05f, 0.95f);
		Assert.Equal(2f, s.x / s.y, 3);
		float max = 0f, backAfterMax = 2f;
		for (int i = 0; i < 120; i++)
		{
			StandIn.Frame();
			float y = logo.transform.localScale.y;
			max = Math.Max(max, y);
			// The low point is recorded only after the peak has passed 1.09, so it measures the
			// pulse's swing back down to the final scale.
			if (max > 1.09f)
				backAfterMax = Math.Min(backAfterMax, y);
			Assert.Equal(2f, logo.transform.localScale.x / y, 3);
		}
		Assert.InRange(max, 1.09f, 1.1001f);	// Pulsate: strength 1.1 times the final scale
		Assert.InRange(backAfterMax, 0.999f, 1.01f);
	}

	[Fact]
	public void ScaleInWithoutPulsateEndsExactlyAtItsScale()
	{
		var logo = Make<ScaleIn>("Logo", s =>
		{
			s.transform.localScale = new Vector3(1.5f, 3f, 1f);
			// Without Pulsate, the scale must land on its target exactly. Vector3.Equals compares
			// the components exactly.
			s.ScaleSpeed = 0.25f;
		});
		StandIn.RunSeconds(1f);
		Assert.Equal(new Vector3(1.5f, 3f, 1f), logo.transform.localScale);
	}

	[Theory]
	[InlineData(Pointer.dir.Up, 1f)]
	[InlineData(Pointer.dir.Down, -1f)]
	public void PointerMovesByMoveDistanceAndBack(Pointer.dir direction, float sign)
	{
		var pointer = Make<Pointer>("Hand", p =>
		{
			p.transform.position = new Vector3(1f, 3f, 0f);
			p.Direction = direction;
			p.Speed = 0.05f;
		});
		float far = 0f, backAfterFar = float.MaxValue;
		for (int i = 0; i < 120; i++)
		{
			StandIn.Frame();
			// The sign makes movement toward the set direction positive for both Up and Down.
			float off = (pointer.transform.position.y - 3f) * sign;
			Assert.True(off >= 0f, "moves only to its side");
			far = Math.Max(far, off);
			if (far > 2f)
				backAfterFar = Math.Min(backAfterFar, off);
			// Only y moves, so x must stay at 1 throughout.
			Assert.Equal(1f, pointer.transform.position.x);
		}
		Assert.InRange(far, 2f, 2.1f);
		Assert.True(backAfterFar < 0.5f, "comes back to its start (within half a unit)");
	}

	[Fact]
	public void BasicsMovesBothCubesTwoLeftTwoUpAndBackForever()
	{
		Transform a = null, b = null;
		Make<Basics>("Basics", t =>
		{
			a = new GameObject("CubeA").transform;
			b = new GameObject("CubeB").transform;
			a.position = new Vector3(1f, 0f, 0f);
			b.position = new Vector3(0f, 1f, 0f);
			t.cubeA = a;
			t.cubeB = b;
		});
		// After each odd second both cubes are 2 left and 2 up from where they began. After each
		// even second they are back.
		for (int loop = 1; loop <= 3; loop++)
		{
			StandIn.RunSeconds(1f);
			Vector3 d = loop % 2 == 1 ? new Vector3(-2f, 2f, 0f) : Vector3.zero;
			Assert.True((a.position - new Vector3(1f, 0f, 0f) - d).magnitude < 0.01f, "A " + a.position);
			Assert.True((b.position - new Vector3(0f, 1f, 0f) - d).magnitude < 0.01f, "B " + b.position);
		}
	}

	[Fact]
	public void SequencesMovesTurnsThenScalesAndYoyos()
	{
		Transform target = null;
		Make<Sequences>("Sequences", s => s.target = target = new GameObject("Cube").transform);
		StandIn.RunSeconds(1f);
		// At 1 s, y has reached 2, the turn is at 135 degrees about y, and the scale has not
		// changed yet. At 2 s, x is 4 and scale y is 0.2. At 4 s the yoyo has brought everything
		// back.
		Assert.Equal(2f, target.position.y, 2);
		Assert.Equal(3f, target.position.x, 2);	// DOMoveX +4 over the whole 2 s, OutQuad at half
		Assert.True(Quaternion.Angle(target.rotation, Quaternion.Euler(0f, 135f, 0f)) < 1f);
		Assert.Equal(1f, target.localScale.y, 2);
		StandIn.RunSeconds(1f);
		Assert.Equal(4f, target.position.x, 2);
		Assert.Equal(0.2f, target.localScale.y, 2);
		StandIn.RunSeconds(2f);
		Assert.True(target.position.magnitude < 0.01f, "back at the start " + target.position);
		Assert.True(Quaternion.Angle(target.rotation, Quaternion.identity) < 1f);
		Assert.Equal(1f, target.localScale.y, 2);
	}

	// ---- job 26: audio settings ----

	static EnableAudio Switch(string key, params AudioSource[] sources)
	{
		// A switch with no sources gets an empty list.
		return Make<EnableAudio>(key + "Switch", e =>
		{
			e.key = key;
			e.icon = e.gameObject.AddComponent<SpriteRenderer>();
			e.enable = new Sprite { name = "on" };
			e.disable = new Sprite { name = "off" };
			e.toEnableDisable = new System.Collections.Generic.List<AudioSource>(sources);
		});
	}

	static AudioSource Source(string name, AudioClip clip = null, float volume = 1f)
	{
		var s = new GameObject(name).AddComponent<AudioSource>();
		s.clip = clip;
		s.volume = volume;
		return s;
	}

	[Fact]
	public void EnableAudioTogglesSavedKeyIconAndSourcesSkippingDestroyed()
	{
		KeepPrefsInFile();
		// The first source is destroyed after the switch is built, to check that toggling passes
		// over it.
		AudioSource gone = Source("Gone"), music = Source("Music");
		var toggle = Switch("Music", gone, music);
		StandIn.Frame();
		// With no saved key, the switch starts on.
		Assert.Same(toggle.enable, toggle.icon.sprite);
		Object.Destroy(gone.gameObject);
		StandIn.Frame();
		toggle.SendMessage("OnMouseDown");
		Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
		Assert.Same(toggle.disable, toggle.icon.sprite);
		Assert.False(music.enabled);
		toggle.SendMessage("OnMouseDown");
		Assert.True(music.enabled);
		Assert.Same(toggle.enable, toggle.icon.sprite);
		// The third click leaves music off, so the switch built after Restart must read the saved
		// 0.
		toggle.SendMessage("OnMouseDown");

		Restart();
		toggle = Switch("Music");
		StandIn.Frame();
		Assert.Same(toggle.disable, toggle.icon.sprite);
	}

	static void RegisterMusicScene(string name, bool attach)
	{
		// Each scene has both switches and a BackgroundMusic source whose MusicControl may attach
		// to the music switch.
		StandIn.RegisterScene(name, () =>
		{
			Switch("Music");
			Switch("Sound");
			var music = Source("BackgroundMusic", new AudioClip());
			music.gameObject.AddComponent<MusicControl>().attachToMusicSiwth = attach;
		});
	}

	[Theory]
	[InlineData(true, "Menu", true)]
	[InlineData(false, "Menu", false)]
	[InlineData(true, "Garage", false)]
	public void MusicControlJoinsTheMusicSwitchWhenSceneZeroLoads(bool attach, string scene, bool joined)
	{
		// Menu is registered first. A switch joins the music only when attach is on and the loaded
		// scene is Menu.
		RegisterMusicScene("Menu", attach);
		RegisterMusicScene("Garage", attach);
		StandIn.LoadScene(scene);
		StandIn.Frame();
		AudioSource music = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>();
		Assert.True(music.enabled);
		// The Sound switch's list stays empty in every row.
		Assert.Empty(GameObject.Find("SoundSwitch").GetComponent<EnableAudio>().toEnableDisable);
		GameObject.Find("MusicSwitch").SendMessage("OnMouseDown");
		Assert.Equal(!joined, music.enabled);
	}

	[Fact]
	public void MusicControlFollowsSavedMusicKey()
	{
		// The key is saved before the load, so the music must be disabled by the time the load
		// returns.
		PlayerPrefs.SetInt("Music", 0);
		RegisterMusicScene("Menu", true);
		StandIn.LoadScene("Menu");
		Assert.False(GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().enabled);
	}

	[Fact]
	public void MusicControllerKeepsOneSourceAndTakesOverNewClips()
	{
		AudioClip menuClip = new AudioClip(), raceClip = new AudioClip();
		// Each scene holds its own Music source with a MusicController on it.
		void Music(string scene, AudioClip clip, float volume) =>
			StandIn.RegisterScene(scene, () => Source("Music", clip, volume).gameObject.AddComponent<MusicController>());
		Music("Menu", menuClip, 1f);
		Music("Race", raceClip, 0.4f);
		Music("Race2", raceClip, 0.9f);
		StandIn.LoadScene("Menu");
		StandIn.Frame();
		MusicController first = MusicController.Instance;
		AudioSource source = first.GetComponent<AudioSource>();
		Assert.True(source.isPlaying);
		foreach (string scene in new[] { "Race", "Race2" })
		{
			Application.LoadLevel(scene);
			StandIn.RunFrames(2);
			// Only the first controller is kept on each load. It takes over Race's clip at Race's
			// 0.4 volume. On Race2 the clip is the same, so 0.9 is not applied.
			Assert.Single(Object.FindObjectsOfType<MusicController>());
			Assert.Same(first, MusicController.Instance);
			Assert.Same(raceClip, source.clip);
			Assert.Equal(0.4f, source.volume);	// the same clip goes on as it was
			Assert.True(source.isPlaying);
		}
	}

	[Fact]
	public void MusicManagerPlaysItsClipOnTheMusicObject()
	{
		var clip = new AudioClip();
		StandIn.RegisterScene("Menu", () =>
		{
			new GameObject("Manager").AddComponent<MusicManager>().ac = clip;
			// playOnAwake is off, so the clip can only be playing because the manager started it.
			Source("Music").playOnAwake = false;
		});
		StandIn.LoadScene("Menu");
		AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
		Assert.Same(clip, music.clip);
		Assert.True(music.isPlaying);
	}

	[Theory]
	[InlineData(1, 0.7f)]
	[InlineData(0, 0f)]
	public void PlaySoundOnClickPlaysItsClipSilentWhenSoundIsOff(int sound, float volume)
	{
		PlayerPrefs.SetInt("Sound", sound);
		var clip = new AudioClip();
		// The clip plays at 0.7 when sound is on. A saved "Sound" of 0 plays it at volume 0.
		var button = Make<PlaySoundOnClick>("Button", p => p.onClickSoundInfo = new SoundInformation { clip = clip, volume = 0.7f });
		StandIn.Frame();
		AudioSource source = button.GetComponent<AudioSource>();
		// The AudioSource is expected to exist before the click but not to be playing.
		Assert.False(source.isPlaying);
		button.onClick();
		Assert.True(source.isPlaying);
		Assert.Same(clip, source.clip);
		Assert.Equal(volume, source.volume);
	}

	[Fact]
	public void PlaySoundOnClickWithoutClipDoesNothing()
	{
		var button = Make<PlaySoundOnClick>("Button", p => p.onClickSoundInfo = new SoundInformation());
		StandIn.Frame();
		button.onClick();
		// With no clip, no AudioSource is added at all.
		Assert.Null(button.GetComponent<AudioSource>());
	}
}
